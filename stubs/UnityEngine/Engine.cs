// Stand-in for the Unity engine (UnityEngine), written for this project: the player loop that
// Unity runs (messages, Start/Update/FixedUpdate/LateUpdate, coroutines, Destroy at the end of
// the frame, Instantiate, scene loading through builders the host registers), plus Time, Input,
// Debug, Application, Screen, PlayerPrefs, Resources and WWW. Engine is not Unity API: it is the
// handle the host (the example) drives the frames with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static bool building;
		static string pendingScene;
		static float fixedTime;

		/// <summary>Exceptions thrown by the game's messages: reported and gone past, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static event Action<string> Output;
		public static string ActiveScene { get; private set; }
		public static bool QuitRequested { get; internal set; }

		public static void Print(string line)
		{
			Console.WriteLine(line);
			Output?.Invoke(line);
		}

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		/// <summary>Marks an object built in code as an asset: it is outside the scene and gets no messages.</summary>
		public static GameObject AsPrefab(GameObject go)
		{
			MarkAsset(go.transform);
			return go;
		}

		static void MarkAsset(Transform t)
		{
			t.gameObject.isAsset = true;
			objects.Remove(t.gameObject);
			foreach (Transform c in t.children) MarkAsset(c);
		}

		internal static void Register(GameObject g) => objects.Add(g);
		public static List<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();
		static bool Live(GameObject g) => !building && !g.isAsset && !g.destroyed;

		/// <summary>Runs one frame of dt seconds.</summary>
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			Broadcast("Start");
			// No cap like Unity's Time.maximumDeltaTime applies to deltaTime or to this loop, so
			// Step(1) runs about 50 FixedUpdate and physics steps at the default 0.02.
			for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
			{
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
			}
			Broadcast("Update");
			RunCoroutines();
			DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime);
			foreach (Animator a in Object.FindObjectsOfType<Animator>()) if (a.enabled) a.Tick(Time.deltaTime);
			Broadcast("LateUpdate");
			Input.EndFrame();
			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingScene != null) LoadPending();
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			for (float t = 0; t < seconds - 1e-4f && !QuitRequested; t += dt) Step(dt);
		}

		static void Broadcast(string message)
		{
			foreach (GameObject g in SceneObjects())
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed || !mb.awoken || !mb.enabled || !g.activeInHierarchy) continue;
					if (message == "Start")
					{
						if (mb.started) continue;
						mb.started = true;
					}
					else if (!mb.started) continue;
					Send(mb, message);
				}
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>Calls a message by name, private ones included; false when the behaviour has none.</summary>
		internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				Type pt = ps[i].ParameterType;
				args[i] = i == 0 && hasArg ? Convert(arg, pt) : ps[i].HasDefaultValue ? ps[i].DefaultValue : pt.IsValueType ? Activator.CreateInstance(pt) : null;
			}
			try
			{
				if (m.Invoke(mb, args) is IEnumerator routine) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException ex)
			{
				Report(ex.InnerException, mb.GetType().Name + "." + name);
			}
			return true;
		}

		static object Convert(object arg, Type t)
		{
			if (arg == null || t.IsInstanceOfType(arg)) return arg;
			if (arg is string s)
				return t.IsEnum ? Enum.Parse(t, s, true) : System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
		}

		internal static void Report(Exception ex, string where)
		{
			Errors.Add(ex);
			string frame = ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
			Print("[exception] " + where + ": " + ex.GetType().Name + ": " + ex.Message + " " + frame);
		}

		// ---- activation ----

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableSent = true;
				Send(mb, "OnEnable");
			}
		}

		static void Activate(Transform t)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
			foreach (Transform c in t.children.ToList()) Activate(c);
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.enableSent) return;
			mb.enableSent = false;
			Send(mb, "OnDisable");
		}

		static void Deactivate(Transform t)
		{
			foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Disable(mb);
			foreach (Transform c in t.children.ToList()) Deactivate(c);
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (!Live(g)) return;
			bool now = g.activeInHierarchy;
			if (now && !was) Activate(g.transform);
			else if (was && !now) Deactivate(g.transform);
		}

		internal static void Reparented(GameObject g, bool was)
		{
			if (!g.isAsset && g.transform.parent != null && g.transform.parent.gameObject.isAsset) MarkAsset(g.transform);
			else ActiveChanged(g, was);
		}

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && Live(c.gameObject) && c.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !Live(b.gameObject) || !b.gameObject.activeInHierarchy) return;
			if (mb.enabled) Wake(mb);
			else Disable(mb);
		}

		// ---- destroy ----

		internal static void Destroy(Object o, float delay)
		{
			// A Transform is queued here, but DestroyNow then skips it without any message,
			// whereas Unity refuses to destroy a Transform and logs an error.
			if (o is null || o.destroyed) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				if (Live(g) && g.activeInHierarchy) Deactivate(g.transform);
				g.transform.parentValue?.children.Remove(g.transform);
				Kill(g.transform);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					Disable(mb);
					if (mb.awoken) Send(mb, "OnDestroy");
				}
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		static void Kill(Transform t)
		{
			foreach (Transform c in t.children.ToList()) Kill(c);
			foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
				if (mb.awoken) Send(mb, "OnDestroy");
			foreach (Component c in t.gameObject.components) c.destroyed = true;
			t.gameObject.destroyed = true;
			objects.Remove(t.gameObject);
		}

		// ---- instantiate ----

		internal static T Instantiate<T>(T original, bool activate = true) where T : Object
		{
			GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CloneTree(src.transform, null, map).gameObject;
				copy.name = src.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
			}
			finally
			{
				building = wasBuilding;
			}
			if (activate) ActivateClone(copy);
			return original is GameObject ? (T)(Object)copy : (T)map[original];
		}

		public static void ActivateClone(GameObject g)
		{
			if (Live(g) && g.activeInHierarchy) Activate(g.transform);
		}

		static Transform CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.gameObject.name, src is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			g.tag = src.gameObject.tag;
			g.layer = src.gameObject.layer;
			g.activeSelfValue = src.gameObject.activeSelfValue;
			Transform t = g.transform;
			map[src.gameObject] = g;
			map[src] = t;
			if (src is RectTransform rs) ((RectTransform)t).sizeDelta = rs.sizeDelta;
			t.parentValue = parent;
			parent?.children.Add(t);
			t.localPositionValue = src.localPositionValue;
			t.localRotationValue = src.localRotationValue;
			t.localScaleValue = src.localScaleValue;
			foreach (Component sc in src.gameObject.components.Where(c => !(c is Transform)))
			{
				Component c = (Component)Activator.CreateInstance(sc.GetType(), true);
				c.gameObject = g;
				g.components.Add(c);
				map[sc] = c;
			}
			foreach (Transform child in src.children) CloneTree(child, t, map);
			return t;
		}

		/// <summary>Copies what Unity serialises: for the game's types public and [SerializeField]
		/// fields, for the stand-ins' own components every field not marked [NonSerialized].
		/// References into the copied hierarchy are pointed at the copy.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					if (t.Assembly != engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					// Values other than engine objects, arrays and generic lists are copied by
					// reference, so a field holding a [Serializable] class instance is shared by
					// the original and the clone, whereas Unity's copy gets its own instance.
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			if (src is Behaviour b) ((Behaviour)dst).enabledValue = b.enabledValue;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list) copy.Add(Remap(x, map));
				return copy;
			}
			return v;
		}

		// ---- scenes ----

		internal static void RequestScene(string name)
		{
			if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder for it");
			else pendingScene = name;
		}

		static void LoadPending()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(g);
			destroyQueue.RemoveAll(d => d.Key.destroyed);
			Build(name);
		}

		/// <summary>Builds a scene now: the builder runs first, then every object gets Awake and OnEnable.</summary>
		public static void Build(string name)
		{
			Print("[scene] " + name);
			ActiveScene = name;
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null)) Activate(g.transform);
		}

		/// <summary>Destroys everything, kept objects included, and sets the clock back (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(g);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			Errors.Clear();
			pendingScene = null;
			QuitRequested = false;
			fixedTime = 0;
			Time.Reset();
			Input.Reset();
			Physics2D.Reset();
			DG.Tweening.DOTween.KillAll();
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				if (c.routine.MoveNext()) c.waitFor = c.routine.Current;
				else c.done = true;
			}
			catch (Exception ex)
			{
				c.done = true;
				Report(ex, c.owner.GetType().Name + " coroutine");
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				// Only an unfinished WWW holds a routine back; any other yielded value, such as a
				// wait for seconds or another coroutine, resumes it on the next frame, where Unity
				// would wait.
				if (c.waitFor is WWW www && !www.isDone) continue;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			unscaledTime += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}

	/// <summary>Input state, set by the host (SetMouse, PressKey) before a frame.</summary>
	public static class Input
	{
		static bool pressed, wasPressed, down, up;
		static HashSet<KeyCode> queued = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static LocationService location { get; } = new LocationService();

		public static void SetMouse(Vector3 screenPosition, bool buttonHeld)
		{
			mousePosition = screenPosition;
			pressed = buttonHeld;
		}
		public static void PressKey(KeyCode key) => queued.Add(key);

		internal static void BeginFrame()
		{
			down = pressed && !wasPressed;
			up = !pressed && wasPressed;
			keys = queued;
			queued = new HashSet<KeyCode>();
		}
		internal static void EndFrame() => wasPressed = pressed;
		internal static void Reset()
		{
			pressed = wasPressed = down = up = false;
			queued.Clear();
			keys.Clear();
		}

		/// <summary>
		/// Only the left button is tracked, so buttons 1 and 2 always read as up here, while Unity
		/// reports them.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && pressed;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
	public struct LocationInfo { public float latitude, longitude; }

	/// <summary>The device's location fix comes from the GAME_LOCATION setting ("lat,lon");
	/// without it the service fails, as on a device with location off.</summary>
	public class LocationService
	{
		public LocationServiceStatus status { get; private set; }
		public LocationInfo lastData { get; private set; }

		public void Start()
		{
			// The fix is read synchronously, so status goes straight to Running or Failed, without
			// Unity's Initializing phase.
			string[] fix = (Environment.GetEnvironmentVariable("GAME_LOCATION") ?? "").Split(',');
			if (fix.Length == 2 && float.TryParse(fix[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float lat)
				&& float.TryParse(fix[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float lon))
			{
				lastData = new LocationInfo { latitude = lat, longitude = lon };
				status = LocationServiceStatus.Running;
			}
			else status = LocationServiceStatus.Failed;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain fields with fixed defaults; in Unity they are read-only and follow the
		/// actual window size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		/// <summary>
		/// Setting it has no effect here; Unity uses it to keep the device screen awake or let it
		/// dim.
		/// </summary>
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString());
		public static void LogWarning(object message) => Engine.Print("warning: " + message);
		public static void LogError(object message) => Engine.Print("error: " + message);
		public static void LogException(Exception ex) => Engine.Report(ex, "game");
		/// <summary>
		/// Empty here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0) { }
	}

	public enum SystemLanguage { English, French, German, Portuguese, Russian, Spanish, Unknown }

	public static class Application
	{
		/// <summary>
		/// Only prints the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) => Engine.Print("[url] " + url);
		/// <summary>
		/// Only sets the flag that Engine.Run checks, and the process keeps running until the host
		/// stops stepping, whereas Unity shuts the player down.
		/// </summary>
		public static void Quit()
		{
			Engine.Print("[quit]");
			Engine.QuitRequested = true;
		}
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					// Every other culture, Italian or Japanese for example, gives English here,
					// whereas Unity names the actual language or returns Unknown.
					default: return SystemLanguage.English;
				}
			}
		}
	}

	public static class Handheld
	{
		/// <summary>
		/// Only prints; Unity vibrates the handheld device.
		/// </summary>
		public static void Vibrate() => Engine.Print("[vibrate]");
	}

	/// <summary>Kept in a text file (GAME_PREFS, else playerprefs.txt beside the program) so
	/// settings survive a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string path = Environment.GetEnvironmentVariable("GAME_PREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");

		public static string FilePath { get => path; set { path = value; values = null; } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : def;
		public static string GetString(string key, string def = "") => Values.TryGetValue(key, out string v) ? v : def;
		public static void SetInt(string key, int v) => Set(key, v.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string v) => Set(key, v);
		public static void DeleteAll() { Values.Clear(); Save(); }

		static void Set(string key, string v)
		{
			// Newlines become spaces so each pair stays on one line of the file, whereas Unity
			// keeps the string unchanged; every Set also rewrites the whole file at once rather
			// than waiting for Save or quit.
			Values[key] = v.Replace('\n', ' ');
			Save();
		}

		public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Loads from the Resources folders in Roots: the program's own Resources folder,
	/// and before it any folders named in the GAME_RESOURCES setting. Clips are .wav files, text
	/// assets .csv, .txt or .json files.</summary>
	public static class Resources
	{
		public static readonly List<string> Roots = (Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? "")
			.Split(Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries)
			.Append(Path.Combine(AppContext.BaseDirectory, "Resources")).ToList();

		static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

		public static T Load<T>(string path) where T : Object
		{
			foreach (string root in Roots)
			{
				string file = Path.Combine(root, path);
				if (typeof(T).IsAssignableFrom(typeof(AudioClip)) && File.Exists(file + ".wav"))
				{
					if (!clips.TryGetValue(file, out AudioClip clip)) clips[file] = clip = AudioClip.FromWav(file + ".wav");
					return (T)(Object)clip;
				}
				if (typeof(T).IsAssignableFrom(typeof(TextAsset)))
					foreach (string ext in new[] { ".csv", ".txt", ".json" })
						if (File.Exists(file + ext)) return (T)(Object)new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	/// <summary>A real HTTP GET. The GAME_WWW_HOST setting (e.g. http://127.0.0.1:8080) sends the
	/// request to that server, with the same path and query, instead of the host the URL names.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> task;
		public string url { get; private set; }

		public WWW(string url)
		{
			string host = Environment.GetEnvironmentVariable("GAME_WWW_HOST");
			this.url = string.IsNullOrEmpty(host) ? url : host.TrimEnd('/') + new Uri(url).PathAndQuery;
			task = Task.Run(() => client.GetStringAsync(this.url));
		}

		public bool isDone => task.IsCompleted;
		public string text => task.IsCompletedSuccessfully ? task.Result : string.Empty;
		public string error => !task.IsCompleted || task.IsCompletedSuccessfully ? null : task.Exception.GetBaseException().Message;
		/// <summary>
		/// Does nothing, so a request still in flight runs to its end, whereas disposing Unity's
		/// WWW aborts it.
		/// </summary>
		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
	}
}
