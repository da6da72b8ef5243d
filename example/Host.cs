using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Plays Unity's part: registers a builder for each scene, starts in InitScene and goes on to
	/// Intro, runs the frames at a fixed step and turns typed commands into input.
	/// </summary>
	public static class Host
	{
		public const float Frame = 0.02f;

		static void Main()
		{
			// The build's first scene holds the start-up objects; the splash after it loads Intro.
			Start("InitScene");
			Execute("scene Intro");
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
				Execute(line);
			PlayerPrefs.Save();
		}

		public static void Start(string scene = "Intro")
		{
			Engine.Reset();
			Scenes.Register();
			Engine.Build(scene);
			Engine.Step(Frame);
		}

		static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		public static void Execute(string line)
		{
			int hash = line.IndexOf('#');
			string[] a = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return;
			try
			{
				switch (a[0])
				{
					case "scene":
						SceneManager.LoadScene(Enum.Parse<FenveFen.Scenes>(a[1]).ToString());
						// The load comes at the end of a frame; the new scene's first frame follows.
						Engine.Step(Frame);
						Engine.Step(Frame);
						break;
					case "wait":
						Engine.Run(F(a[1]), Frame);
						break;
					case "tap":
						Tap(new Vector3(F(a[1]), F(a[2])), a.Length > 4 ? new Vector3(F(a[3]), F(a[4])) : new Vector3(F(a[1]), F(a[2])));
						break;
					case "tapobj":
						GameObject target = Find(a[1]);
						if (target != null) Tap(target.transform.position, target.transform.position);
						break;
					case "key":
						Input.PressKey(Enum.Parse<KeyCode>(a[1], true));
						Engine.Step(Frame);
						break;
					case "click":
						Button button = Find(a[1])?.GetComponent<Button>();
						if (button != null) button.onClick.Invoke();
						else Console.WriteLine("no button " + a[1]);
						Engine.Step(Frame);
						break;
					case "call":
						Find(a[1])?.SendMessage(a[2], a.Length > 3 ? a[3] : null);
						Engine.Step(Frame);
						break;
					case "toggle":
						Toggle toggle = Find(a[1])?.GetComponent<Toggle>();
						if (toggle != null) toggle.isOn = a[2] == "on";
						else Console.WriteLine("no toggle " + a[1]);
						Engine.Step(Frame);
						break;
					case "show":
						Show(a.Length > 1 ? a[1] : null);
						break;
					case "quit":
						Application.Quit();
						break;
					default:
						Console.WriteLine("unknown command: " + a[0]);
						break;
				}
			}
			catch (Exception ex) when (ex is IndexOutOfRangeException || ex is FormatException || ex is ArgumentException)
			{
				Console.WriteLine("bad command: " + line.Trim());
			}
		}

		/// <summary>A finger down at one world point and up at another (the same for a plain tap).</summary>
		public static void Tap(Vector3 down, Vector3 up)
		{
			Camera cam = Camera.main;
			Input.SetMouse(cam.WorldToScreenPoint(down), true);
			Engine.Step(Frame);
			Input.SetMouse(cam.WorldToScreenPoint(up), false);
			Engine.Step(Frame);
		}

		/// <summary>An active object of that name, else an inactive one in the scene.</summary>
		public static GameObject Find(string name)
		{
			GameObject g = GameObject.Find(name) ?? Engine.SceneObjects().FirstOrDefault(o => o.name == name);
			if (g == null) Console.WriteLine("no object " + name);
			return g;
		}

		static void Show(string name)
		{
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				GameObject g = t.gameObject;
				if (name != null && !g.name.StartsWith(name, StringComparison.Ordinal)) continue;
				string text = g.GetComponent<Text>()?.text;
				Sprite sprite = g.GetComponent<SpriteRenderer>()?.sprite ?? g.GetComponent<Image>()?.sprite;
				Console.WriteLine("  " + g.name + " " + t.position + (text != null ? " \"" + text + "\"" : "") + (sprite != null ? " [" + sprite.name + "]" : ""));
			}
		}
	}
}
