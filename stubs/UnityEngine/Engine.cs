// Stand-in for the Unity engine's player loop (UnityEngine): the host side that the example and
// the tests drive. Load wakes the built scene; Frame runs one frame of 1/60 s: input, Start,
// FixedUpdate with a physics step, Update, coroutines, LateUpdate. Own plain code, not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator it;
			public int frame;
			public float until;
		}

		public static List<GameObject> objects = new List<GameObject>();
		// Exceptions the scripts threw; like Unity's console, the host logs them and goes on.
		public static List<Exception> errors = new List<Exception>();
		public static bool quit;
		static bool loaded;
		static float fixedTime;
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Wakes every behaviour of the objects active at load: Awake, then OnEnable.
		public static void Load()
		{
			loaded = true;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList())
				Refresh(go);
		}

		// The next frames' touches, in screen pixels; none lifts them.
		public static void Touch(params Vector2[] touches) => Input.pending = touches;

		// A key pressed for the next frame.
		public static void Key(KeyCode key) => Input.next.Add(key);

		public static void Frame()
		{
			Time.frameCount++;
			Time.frameDelta = Time.timeScale / 60f;
			Time.time += Time.frameDelta;
			Input.NextFrame();
			Send(null);
			fixedTime += Time.frameDelta;
			while (Time.fixedDeltaTime > 0 && fixedTime >= Time.fixedDeltaTime)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.inFixed = true;
				Send("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Send("Update");
			foreach (Routine r in routines.ToList())
				if (routines.Contains(r) && r.frame < Time.frameCount && Time.time >= r.until - 1e-5f && (r.it.Current is not WWW w || w.isDone))
				{
					routines.Remove(r);
					Step(r);
				}
			Send("LateUpdate");
		}

		// Forgets the scene and every engine setting, for the next test.
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			routines.Clear();
			errors.Clear();
			loaded = quit = false;
			fixedTime = Time.time = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Input.pending = Input.touches = new Vector2[0];
			Input.next.Clear();
			Input.NextFrame();
			PlayerPrefs.file = null;
			PlayerPrefs.values.Clear();
			AudioListener.pause = false;
			QualitySettings.antiAliasing = QualitySettings.vSyncCount = 0;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			Physics.pairs.Clear();
			Random.rng = new System.Random(0);
		}

		internal static IEnumerable<T> Live<T>() where T : Component =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		// Calls a method on each enabled behaviour of the active objects, Start first where due.
		static void Send(string method)
		{
			foreach (MonoBehaviour m in Live<MonoBehaviour>())
			{
				if (!m.enabled || !m.gameObject.activeInHierarchy) continue;
				if (!m.started)
				{
					m.started = true;
					Call(m, "Start");
					if (!m.enabled || !m.gameObject.activeInHierarchy) continue;
				}
				if (method != null) Call(m, method);
			}
		}

		// Sends a message with one argument to every script on the object.
		internal static void SendTo(GameObject go, string method, object arg)
		{
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
				Call(m, method, arg);
		}

		// Calls the named method if the script has it; one that returns IEnumerator starts as a coroutine.
		internal static void Call(MonoBehaviour m, string name, params object[] args)
		{
			var key = (m.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo mi))
				methods[key] = mi = m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			if (mi == null) return;
			try
			{
				if (mi.Invoke(m, args) is IEnumerator routine) m.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Log(e.InnerException);
			}
		}

		static void Log(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		// Wakes or puts to sleep the behaviours below the object as their activity now stands.
		internal static void Refresh(GameObject root)
		{
			if (!loaded) return;
			foreach (MonoBehaviour m in root.components.OfType<MonoBehaviour>().ToList())
				Refresh(m);
			foreach (Transform child in root.transform.children.ToList())
				Refresh(child.gameObject);
		}

		internal static void Refresh(MonoBehaviour m)
		{
			if (!loaded) return;
			if (m.gameObject.activeInHierarchy)
			{
				if (!m.awoken)
				{
					m.awoken = true;
					Call(m, "Awake");
				}
				if (m.enabled && !m.live && m.gameObject.activeInHierarchy)
				{
					m.live = true;
					Call(m, "OnEnable");
				}
			}
			if (m.live && (!m.enabled || !m.gameObject.activeInHierarchy))
			{
				m.live = false;
				Call(m, "OnDisable");
			}
			if (!m.gameObject.activeInHierarchy)
				routines.RemoveAll(r => r.owner == m);
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator it)
		{
			if (owner.gameObject.activeInHierarchy)
				Step(new Routine { owner = owner, it = it });
		}

		static void Step(Routine r)
		{
			try
			{
				if (!r.it.MoveNext()) return;
			}
			catch (Exception e)
			{
				Log(e);
				return;
			}
			r.frame = Time.frameCount;
			r.until = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			routines.Add(r);
		}
	}
}
