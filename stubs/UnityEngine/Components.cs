// Stand-in for the Unity engine (UnityEngine), written for this project: the camera
// (orthographic, screen and world conversions), renderers and placeholder sprites, lights,
// particle systems, line renderers, a small Animator state machine, and audio (clips read from
// .wav headers, sources that play for the clip's length and print what starts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;
		public Matrix4x4 projectionMatrix;
		public float aspect => (float)Screen.width / Screen.height;

		public static Camera main => allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? allCameras.FirstOrDefault();
		public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
		public static int allCamerasCount => allCameras.Length;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * h * aspect, c.y + (p.y / Screen.height - 0.5f) * 2 * h, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float h = orthographicSize;
			return new Vector3(((p.x - c.x) / (2 * h * aspect) + 0.5f) * Screen.width, ((p.y - c.y) / (2 * h) + 0.5f) * Screen.height, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward);
	}

	/// <summary>Sprites are blank placeholders of a size, in world units.</summary>
	public class Sprite : Object
	{
		public Bounds bounds { get; private set; }
		public static Sprite Placeholder(string name, float width, float height) =>
			new Sprite { name = name, bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0)) };
	}

	public class Renderer : Behaviour
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds => sprite == null ? base.bounds
			: new Bounds(transform.position, Vector3.Scale(sprite.bounds.size, transform.lossyScale));
	}

	public class ParticleSystemRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public float startWidth, endWidth;
		Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 p)
		{
			if (index >= positions.Length) Array.Resize(ref positions, index + 1);
			positions[index] = p;
		}
		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	/// <summary>Plays for duration seconds of game time, or until stopped when it loops.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		[NonSerialized] bool playing;
		[NonSerialized] float started;

		public bool isPlaying => playing && gameObject.activeInHierarchy && (loop || Time.time - started < duration);
		public void Play()
		{
			playing = true;
			started = Time.time;
		}
		public void Stop() => playing = false;
	}

	/// <summary>The old particle component; only carried by objects.</summary>
	public class ParticleEmitter : Component { }

	/// <summary>Keeps triggers and bools. The host may give it the states of its asset: clip
	/// lengths, a message sent when a state is entered, and transitions by trigger, by bool or at
	/// the end of the clip.</summary>
	public class Animator : Behaviour
	{
		class State { public string name, enterMessage; public float length; }
		class Transition { public string from, to, trigger, boolName; public bool boolValue, atEnd; }

		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] HashSet<string> triggers = new HashSet<string>();
		List<State> states = new List<State>();
		List<Transition> transitions = new List<Transition>();
		[NonSerialized] State current;
		[NonSerialized] float inState;

		public void AddState(string name, float length = 0, string enterMessage = null) =>
			states.Add(new State { name = name, length = length, enterMessage = enterMessage });

		/// <summary>from "Any" fires from every state; with atEnd it waits for the clip's end.</summary>
		public void AddTransition(string from, string to, string trigger = null, string boolName = null, bool boolValue = false, bool atEnd = false) =>
			transitions.Add(new Transition { from = from, to = to, trigger = trigger, boolName = boolName, boolValue = boolValue, atEnd = atEnd });

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			Evaluate();
		}
		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			Evaluate();
		}
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

		internal void Tick(float dt)
		{
			inState += dt;
			Evaluate();
		}

		void Evaluate()
		{
			if (states.Count == 0 || !gameObject.activeInHierarchy) return;
			if (current == null) Enter(states[0]);
			for (int guard = 0; guard < 8; guard++)
			{
				Transition t = transitions.FirstOrDefault(x => (x.from == "Any" || x.from == current.name)
					&& (x.trigger == null || triggers.Contains(x.trigger))
					&& (x.boolName == null || GetBool(x.boolName) == x.boolValue)
					&& (!x.atEnd || inState >= current.length)
					&& !(x.trigger == null && x.from == "Any" && x.to == current.name));
				if (t == null) return;
				if (t.trigger != null) triggers.Remove(t.trigger);
				Enter(states.First(s => s.name == t.to));
			}
		}

		void Enter(State s)
		{
			current = s;
			inState = 0;
			if (s.enterMessage != null) gameObject.SendMessage(s.enterMessage, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>Reads the RIFF header: the length is the data size over the byte rate.</summary>
		internal static AudioClip FromWav(string file)
		{
			AudioClip clip = new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
			using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
			{
				r.ReadBytes(12);
				int byteRate = 0;
				while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
				{
					string id = new string(r.ReadChars(4));
					int size = r.ReadInt32();
					long next = r.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						r.ReadBytes(8);
						byteRate = r.ReadInt32();
					}
					else if (id == "data" && byteRate > 0)
					{
						clip.length = (float)size / byteRate;
						break;
					}
					r.BaseStream.Position = next;
				}
			}
			return clip;
		}
	}

	/// <summary>Plays for the clip's length in real time (loops until stopped) and prints
	/// "[audio] clip" when an unmuted clip starts.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1;
		[NonSerialized] bool playing;
		[NonSerialized] float started;
		// Seconds played when paused; -1 when not paused.
		[NonSerialized] float pausedAt = -1;

		public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - started < clip.length);

		public void Play()
		{
			playing = true;
			pausedAt = -1;
			started = Time.unscaledTime;
			if (clip != null && !mute) Engine.Print("[audio] " + clip.name);
		}
		public void Stop()
		{
			playing = false;
			pausedAt = -1;
		}
		public void Pause()
		{
			if (isPlaying) pausedAt = Time.unscaledTime - started;
			playing = false;
		}
		/// <summary>Resumes a paused clip where it stopped; a stopped or finished one stays silent.</summary>
		public void UnPause()
		{
			if (pausedAt < 0) return;
			playing = true;
			started = Time.unscaledTime - pausedAt;
			pausedAt = -1;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			if (clip != null) Engine.Print("[audio] " + clip.name);
		}
	}
}
