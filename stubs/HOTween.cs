// Stand-in for HOTween (Holoville.HOTween), the tweening library: To moves a Vector3 member of its
// target (here a field, as the engine stand-in's localScale is) to the given value over the duration, frame by frame on the engine's time; a Yoyo loop
// comes back again. Own plain code written from the scripts' calls.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum LoopType { Yoyo }

	public class TweenParms
	{
		internal string property;
		internal Vector3 to;
		internal int loops = 1;

		public TweenParms Prop(string name, Vector3 value)
		{
			property = name;
			to = value;
			return this;
		}

		public TweenParms Loops(int count, LoopType type)
		{
			loops = count;
			return this;
		}
	}

	public static class HOTween
	{
		static TweenUpdater updater;

		public static void To(object target, float duration, TweenParms parms)
		{
			if (!updater) updater = new GameObject("HOTween").AddComponent<TweenUpdater>();
			FieldInfo field = target.GetType().GetField(parms.property);
			updater.tweens.Add(new Tween
			{
				target = target, field = field, duration = duration, loops = parms.loops, to = parms.to, from = (Vector3)field.GetValue(target)
			});
		}
	}

	class Tween
	{
		public object target;
		public FieldInfo field;
		public Vector3 from, to;
		public float duration, elapsed;
		public int loops;

		// Moves one frame on; false once every loop has run.
		public bool Advance(float dt)
		{
			elapsed += dt;
			int loop = (int)(elapsed / duration);
			float t = loop >= loops ? 1 : elapsed / duration - loop;
			if (loop >= loops) loop = loops - 1;
			field.SetValue(target, Vector3.Lerp(from, to, loop % 2 == 1 ? 1 - t : t));
			return elapsed < duration * loops;
		}
	}

	class TweenUpdater : MonoBehaviour
	{
		public List<Tween> tweens = new List<Tween>();

		void Update() => tweens.RemoveAll(t => !t.Advance(Time.deltaTime));
	}
}
