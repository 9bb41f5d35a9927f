// The host's commands: touches, keys and frames on the engine stand-in, and what the screen shows.
// The start and the tests drive the game through them.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	// Plays one command line; see README.md.
	public static void Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		float F(int i) => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
		switch (w[0])
		{
			case "tap" when w.Length == 2: Tap(w[1]); break;
			case "tap": Tap(F(1), F(2)); break;
			case "drag": Drag(F(1), F(2), F(3), F(4), w.Length > 5 ? int.Parse(w[5]) : 1); break;
			case "key": Key(w[1]); break;
			case "wait": Wait(F(1)); break;
			case "show": Console.Write(Show()); break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60) && !Engine.quit; i++)
			Engine.Frame();
	}

	// Touches the active object of that name where the camera sees it.
	public static void Tap(string name)
	{
		GameObject go = Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Collider>());
		if (go == null)
		{
			Console.WriteLine("nothing to tap named " + name);
			return;
		}
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		Tap(p.x, p.y);
	}

	public static void Tap(float x, float y)
	{
		Engine.Touch(new Vector2(x, y));
		Engine.Frame();
		Engine.Touch();
		Engine.Frame();
	}

	// Slides one or more fingers, side by side, over a few frames, then lifts them.
	public static void Drag(float x1, float y1, float x2, float y2, int fingers = 1)
	{
		for (int i = 0; i <= 6; i++)
		{
			float t = i / 6f;
			Engine.Touch(Enumerable.Range(0, fingers).Select(f => new Vector2(x1 + (x2 - x1) * t + 40 * f, y1 + (y2 - y1) * t)).ToArray());
			Engine.Frame();
		}
		Engine.Touch();
		Engine.Frame();
	}

	public static void Key(string name)
	{
		Engine.Key(Enum.Parse<KeyCode>(name, true));
		Engine.Frame();
	}

	// Each active object that renders: its path, its texture's name in [ ] and its text in " ".
	public static string Show()
	{
		var text = new StringBuilder();
		foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null && o.activeInHierarchy).ToList())
			Show(root.transform, root.name, text);
		return text.ToString();
	}

	static void Show(Transform t, string path, StringBuilder text)
	{
		Renderer r = t.GetComponent<Renderer>();
		if (r && r.enabled)
		{
			text.Append(path);
			if (r.material.mainTexture) text.Append(" [" + r.material.mainTexture.name + "]");
			string words = t.GetComponent<TextMesh>()?.text ?? t.GetComponent<EasyFontTextMesh>()?.Text;
			if (words != null) text.Append(" \"" + words + "\"");
			text.AppendLine();
		}
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				Show(t.GetChild(i), path + "/" + t.GetChild(i).name, text);
	}
}
