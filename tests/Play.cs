using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The engine is one set of statics, as Unity's player is one process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the example's scenes as the program does, with a settings file and a resources
	/// folder of the tests' own, and keeps what is printed.
	/// </summary>
	public static class Play
	{
		public static readonly string Dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		public static readonly List<string> Lines = new List<string>();

		static Play()
		{
			Directory.CreateDirectory(Path.Combine(Dir, "Sounds"));
			Resources.Roots.Insert(0, Dir);
			Engine.Output += Lines.Add;
			AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(Dir, true);
		}

		/// <summary>Starts a scene; keepSettings plays a restart of the program.</summary>
		public static void Start(string scene = "Intro", bool keepSettings = false, int seed = 1)
		{
			PlayerPrefs.FilePath = Path.Combine(Dir, "prefs.txt");
			if (!keepSettings) PlayerPrefs.DeleteAll();
			UnityEngine.Random.InitState(seed);
			// What a new process would start with.
			LocalizationManager.is_ready = false;
			Lines.Clear();
			Host.Start(scene);
		}

		public static void Do(params string[] commands)
		{
			foreach (string c in commands) Host.Execute(c);
		}

		/// <summary>A finger down and up at a world point.</summary>
		public static void Tap(Vector3 at) => Host.Tap(at, at);

		/// <summary>The level's score as its text shows it.</summary>
		public static string Score => Get<UnityEngine.UI.Text>("ScoreTxt").text;

		public static void Click(string name) => Host.Execute("click " + name);

		public static bool Printed(string text) => Lines.Any(l => l.Contains(text));

		public static GameObject Find(string name) => Host.Find(name);

		public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();

		/// <summary>A silent clip of that length (8 kHz, mono, 16 bit) under Sounds/.</summary>
		public static void Clip(string name, float seconds)
		{
			int data = (int)(seconds * 8000) * 2;
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(Dir, "Sounds", name + ".wav"))))
			{
				w.Write("RIFF".ToCharArray());
				w.Write(36 + data);
				w.Write("WAVEfmt ".ToCharArray());
				w.Write(16);
				w.Write((short)1);
				w.Write((short)1);
				w.Write(8000);
				w.Write(16000);
				w.Write((short)2);
				w.Write((short)16);
				w.Write("data".ToCharArray());
				w.Write(data);
				w.Write(new byte[data]);
			}
		}

		public static void RemoveClips(params string[] names)
		{
			foreach (string name in names) File.Delete(Path.Combine(Dir, "Sounds", name + ".wav"));
		}

		public static void NoErrors() => Assert.Empty(Engine.Errors);
	}
}
