using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Small helpers the scene builders make their objects with, as a Unity scene would hold them.
	/// </summary>
	public static class Build
	{
		public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject g = new GameObject(name);
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = new Vector3(x, y, z);
			return g;
		}

		public static GameObject Ui(string name, Transform parent = null, float x = 0, float y = 0)
		{
			GameObject g = new GameObject(name, typeof(RectTransform));
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = new Vector3(x, y, 0);
			return g;
		}

		public static T Add<T>(GameObject g, Action<T> set = null) where T : Component
		{
			T c = g.AddComponent<T>();
			set?.Invoke(c);
			return c;
		}

		/// <summary>An asset made in code: outside the scene, no messages until instantiated.</summary>
		public static GameObject Prefab(string name) => Engine.AsPrefab(new GameObject(name));

		public static Sprite Sprite(string name, float width = 1, float height = 1) => UnityEngine.Sprite.Placeholder(name, width, height);

		public static SpriteRenderer SpriteObj(string name, Transform parent, float x, float y, float width = 1, float height = 1)
		{
			GameObject g = Obj(name, parent, x, y);
			return Add<SpriteRenderer>(g, r => r.sprite = Sprite(name, width, height));
		}

		public static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false, float offsetX = 0, float offsetY = 0) =>
			Add<BoxCollider2D>(g, c => { c.size = new Vector2(width, height); c.isTrigger = trigger; c.offset = new Vector2(offsetX, offsetY); });

		public static ParticleSystem Particles(string name, Transform parent, float duration = 1, bool loop = false, float x = 0, float y = 0) =>
			Add<ParticleSystem>(Obj(name, parent, x, y), p => { p.duration = duration; p.loop = loop; });

		public static Text Label(string name, Transform parent, string text, string key = null)
		{
			GameObject g = Ui(name, parent);
			Text t = Add<Text>(g, x => x.text = text);
			if (key != null) Add<UITextLocalization>(g, l => l.localization_key = key);
			return t;
		}

		/// <summary>A button whose click runs the action, as its On Click list would.</summary>
		public static Button Button(string name, Transform parent, Action onClick)
		{
			Button b = Add<UnityEngine.UI.Button>(Ui(name, parent));
			Add<Image>(b.gameObject);
			b.onClick.AddListener(() => onClick());
			return b;
		}

		/// <summary>Every scene's start-up objects: the camera, Initialiser, SceneLoader with its
		/// loading screen, LeanTouch and KeyListener.</summary>
		public static Camera Basics()
		{
			Camera cam = Add<Camera>(Obj("Main Camera", null, 0, 0, -10), c => c.orthographicSize = 6.45f);
			cam.gameObject.tag = "MainCamera";
			Add<Initialiser>(Obj("Initialiser"));
			GameObject loading = Ui("Loading");
			Loading screen = Add<Loading>(loading, l =>
			{
				l.Gr = Add<GraphicRaycaster>(loading, r => r.enabled = false);
				l.Panel = Add<Image>(Ui("Panel", loading.transform), i => i.color = Color.clear);
				l.LoadingTxt = Label("LoadingTxt", loading.transform, "Loading...", "loading");
				l.LoadingTxt.color = Color.clear;
			});
			Add<SceneLoader>(Obj("SceneLoader"), s => s.LoadingScreen = screen);
			Add<Lean.LeanTouch>(Obj("LeanTouch"));
			Add<KeyListener>(Obj("KeyListener"));
			return cam;
		}

		/// <summary>Made last in every scene: the texts enabled before it still read the strings the
		/// previous scene's manager holds, and Initialiser.Start has it read the CSV afterwards.</summary>
		public static void Localization()
		{
			Add<LocalizationManager>(Obj("LocalizationManager"), m => m.strings = Resources.Load<TextAsset>("Localization/strings"));
		}
	}
}
