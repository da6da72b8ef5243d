// Stand-in for the DOTween tween library (DG.Tweening), written for this project: tweens, sequences, eases, loops, callbacks and the frame update.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LogBehaviour { Default, Verbose, ErrorsOnly }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	// The eases the game uses, and OutQuad, the default.
	public enum Ease { Unset, Linear, OutSine, OutQuad, InCubic, OutElastic, OutBounce, InOutBounce }

	public interface IDOTweenInit
	{
		IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
	}

	// Every live root tween; ManualUpdate advances them once per frame.
	public static class DOTween
	{
		static readonly List<Tween> active = new List<Tween>();
		internal static bool safeMode = true;
		internal static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
		// Float sums of frame times fall a hair short of round numbers; ends and callbacks this close count as reached.
		internal const float Eps = 1e-4f;

		sealed class Settings : IDOTweenInit
		{
			public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
			{
				active.Capacity = Math.Max(active.Capacity, tweenersCapacity + sequencesCapacity);
				return this;
			}
		}

		// Recycling is not done here: the game keeps references to killed tweens and kills them again.
		public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			if (useSafeMode.HasValue) safeMode = useSafeMode.Value;
			if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
			return new Settings();
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		// Normal tweens advance by deltaTime (already time-scaled), independent ones by unscaledDeltaTime.
		// Tweens created while this runs are not in the snapshot, so they start on the next call.
		public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
		{
			if (active.Count == 0) return;
			Tween[] now = active.ToArray();
			foreach (Tween t in now)
			{
				if (t.killed || t.parent != null) continue;
				try { t.Tick(t.independent ? unscaledDeltaTime : deltaTime); }
				catch (Exception e) { Report(e); t.MarkKilled(); }
			}
			active.RemoveAll(t => t.killed || t.parent != null);
		}

		public static int KillAll(bool complete = false)
		{
			int n = 0;
			foreach (Tween t in active.ToArray())
			{
				if (t.killed || t.parent != null) continue;
				n++;
				try { t.Kill(complete); }
				catch (Exception e) { Report(e); t.MarkKilled(); }
			}
			active.RemoveAll(t => t.killed || t.parent != null);
			return n;
		}

		internal static T Add<T>(T t) where T : Tween
		{
			active.Add(t);
			return t;
		}

		internal static int PlayByTarget(object target)
		{
			int n = 0;
			foreach (Tween t in active)
			{
				if (t.killed || t.parent != null || t.playing || !ReferenceEquals(t.target, target)) continue;
				t.playing = true;
				n++;
			}
			return n;
		}

		internal static int KillByTarget(object target, bool complete)
		{
			int n = 0;
			foreach (Tween t in active.ToArray())
			{
				if (t.killed || t.parent != null || !ReferenceEquals(t.target, target)) continue;
				t.Kill(complete);
				n++;
			}
			return n;
		}

		internal static void Call(TweenCallback cb)
		{
			if (cb == null) return;
			try { cb(); }
			catch (Exception e) { Report(e); }
		}

		internal static void Report(Exception e)
		{
			UnityEngine.Debug.LogException(e);
		}
	}

	public static class DOVirtual
	{
		// An empty sequence that waits delay seconds and then completes.
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Sequence s = DOTween.Sequence();
			s.delay = delay;
			s.onComplete = callback;
			s.independent = ignoreTimeScale;
			return s;
		}
	}

	public abstract class Tween
	{
		internal object target;
		internal float delay, waited, elapsed;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease;
		internal bool independent, killed, playing = true, delayDone, startedUp, started, completed;
		internal TweenCallback onStart, onComplete;
		internal Sequence parent;

		// Length of one loop, and of all loops (infinite for -1).
		internal abstract float Cycle { get; }
		internal float Full
		{
			get
			{
				float c = Cycle;
				return c <= 0 ? 0 : loops < 0 ? float.PositiveInfinity : c * loops;
			}
		}

		internal virtual void Startup() { }
		// Shows the state at position "to" (over all loops); "from" is where it was.
		internal abstract void Apply(float from, float to);
		// Back to the start without callbacks (a parent sequence restarting a loop).
		internal abstract void Reset();

		internal virtual void MarkKilled()
		{
			killed = true;
		}

		// With complete, jumps to the end first and fires OnComplete.
		public void Kill(bool complete = false)
		{
			if (killed) return;
			if (complete)
			{
				float to = Full;
				if (float.IsPositiveInfinity(to))
				{
					float c = Cycle;
					to = ((float)Math.Floor(elapsed / c) + 1) * c;
				}
				Goto(to);
				if (!killed && !completed)
				{
					completed = true;
					DOTween.Call(onComplete);
				}
			}
			MarkKilled();
		}

		// Safe mode: a destroyed Unity object target kills the tween silently.
		internal bool TargetGone()
		{
			return DOTween.safeMode && target is UnityEngine.Object && (UnityEngine.Object)target == null;
		}

		internal void Tick(float dt)
		{
			if (killed || parent != null || !playing) return;
			if (TargetGone()) { MarkKilled(); return; } // before the delay runs out too
			if (!delayDone)
			{
				waited += dt;
				if (waited < delay - DOTween.Eps) return;
				dt = Math.Max(0, waited - delay);
				delayDone = true;
			}
			Goto(elapsed + dt);
			if (completed) MarkKilled();
		}

		internal void Goto(float to)
		{
			if (killed) return;
			if (TargetGone()) { MarkKilled(); return; }
			if (!startedUp)
			{
				startedUp = true;
				Startup();
			}
			if (!started)
			{
				started = true;
				DOTween.Call(onStart);
				if (killed) return;
			}
			float full = Full;
			if (to > full - DOTween.Eps) to = full;
			if (to < 0) to = 0;
			float from = elapsed;
			elapsed = to;
			Apply(from, to);
			if (!killed && to >= full && !completed)
			{
				completed = true;
				DOTween.Call(onComplete);
			}
		}

		// Which loop a position falls in and the time within that loop; the end of the last loop stays in it.
		internal void Split(float pos, out int loop, out float time)
		{
			float c = Cycle;
			if (c <= 0) { loop = 0; time = 0; return; }
			loop = (int)Math.Floor(pos / c);
			if (loops > 0 && loop >= loops) { loop = loops - 1; time = c; }
			else time = pos - loop * c;
		}
	}

	public abstract class Tweener : Tween
	{
		internal float duration;

		internal Tweener()
		{
			ease = Ease.Unset;
		}

		internal override float Cycle { get { return duration; } }

		// e is the eased progress: 0 = start, 1 = end (more for Incremental loops, out of 0..1 for Elastic/Back).
		internal abstract void SetValue(float e);

		internal override void Apply(float from, float to)
		{
			if (TargetGone()) { MarkKilled(); return; }
			int loop; float time;
			Split(to, out loop, out time);
			float n = duration > 0 ? time / duration : 1;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) n = 1 - n;
			float e = Eases.Eval(ease, n);
			if (loopType == LoopType.Incremental) e += loop;
			SetValue(e);
		}

		internal override void Reset()
		{
			if (startedUp && !TargetGone()) SetValue(0);
			elapsed = 0;
			completed = false;
		}
	}

	// A tweener over one value read by get and written by set; the end is worked out from the start at startup.
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly Func<T> get;
		readonly Action<T> set;
		readonly Func<T, T> endFrom;
		readonly Func<T, T, float, T> eval;
		T start, end;

		internal TweenerCore(object target, Func<T> get, Action<T> set, Func<T, T> endFrom, Func<T, T, float, T> eval, float duration)
		{
			this.target = target;
			this.get = get;
			this.set = set;
			this.endFrom = endFrom;
			this.eval = eval;
			this.duration = Math.Max(0, duration);
		}

		internal override void Startup()
		{
			start = get();
			end = endFrom(start);
		}

		internal override void SetValue(float e)
		{
			set(eval(start, end, e));
		}
	}

	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			public float pos;
			public Tween tween;
			public TweenCallback callback;
		}

		readonly List<Item> items = new List<Item>();
		float length, lastInsert, cursor = -1;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		internal override float Cycle { get { return length; } }

		public Sequence Append(Tween t) { return Insert(length, t); }

		// Starts together with the tween added last.
		public Sequence Join(Tween t) { return Insert(lastInsert, t); }

		public Sequence Insert(float atPosition, Tween t)
		{
			if (t == null || t.killed || t.parent != null || t == this) return this;
			t.parent = this;
			if (t.loops < 0) t.loops = 1;
			lastInsert = atPosition;
			float at = atPosition + t.delay;
			Add(new Item { pos = at, tween = t }, at + t.Full);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			length += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(length, callback); }

		public Sequence InsertCallback(float atPosition, TweenCallback callback)
		{
			Add(new Item { pos = atPosition, callback = callback }, atPosition);
			return this;
		}

		// Kept sorted by position; equal positions keep the order they were added in.
		void Add(Item item, float end)
		{
			int i = items.Count;
			while (i > 0 && items[i - 1].pos > item.pos) i--;
			items.Insert(i, item);
			if (end > length) length = end;
		}

		internal override void MarkKilled()
		{
			killed = true;
			foreach (Item it in items)
				if (it.tween != null) it.tween.MarkKilled();
		}

		internal override void Apply(float from, float to)
		{
			if (length <= 0) { Run(0); return; }
			int fl, tl; float ft, tt;
			Split(from, out fl, out ft);
			Split(to, out tl, out tt);
			for (int l = fl; l <= tl && !killed; l++)
			{
				if (l > fl && loopType != LoopType.Yoyo) Rewind();
				float time = l == tl ? tt : length;
				if (loopType == LoopType.Yoyo && l % 2 == 1) time = length - time;
				Run(length * Eases.Eval(ease, time / length));
			}
		}

		internal override void Reset()
		{
			Rewind();
			elapsed = 0;
			completed = false;
		}

		void Rewind()
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				Tween t = items[i].tween;
				if (t != null && !t.killed) t.Reset();
			}
			cursor = -1;
		}

		// Moves the sequence's own playhead to "to": callbacks passed fire, tweens overlapping the move go to their time.
		void Run(float to)
		{
			float from = cursor;
			cursor = to;
			if (to >= from)
			{
				for (int i = 0; i < items.Count && !killed; i++)
				{
					Item it = items[i];
					if (it.callback != null)
					{
						if (it.pos > from + DOTween.Eps && it.pos <= to + DOTween.Eps) DOTween.Call(it.callback);
					}
					else if (!it.tween.killed && to + DOTween.Eps >= it.pos && from + DOTween.Eps < it.pos + it.tween.Full)
						it.tween.Goto(to - it.pos);
				}
			}
			else
			{
				for (int i = items.Count - 1; i >= 0 && !killed; i--)
				{
					Item it = items[i];
					if (it.callback != null)
					{
						if (it.pos >= to - DOTween.Eps && it.pos < from - DOTween.Eps) DOTween.Call(it.callback);
					}
					else if (!it.tween.killed && from - DOTween.Eps > it.pos && to - DOTween.Eps < it.pos + it.tween.Full)
						it.tween.Goto(to - it.pos);
				}
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null) t.ease = ease;
			return t;
		}

		// loops -1 repeats forever; 0 counts as 1.
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			if (t == null || t.startedUp || t.parent != null) return t;
			t.loops = loops == 0 ? 1 : loops < 0 ? -1 : loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && !t.startedUp && t.parent == null) t.delay = Math.Max(0, delay);
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null) t.independent = isIndependentUpdate;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onStart = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}
	}

	// Ease curves: progress 0..1 in, eased progress out (0 at 0 and 1 at 1).
	internal static class Eases
	{
		const float PI = (float)Math.PI;

		internal static float Eval(Ease ease, float t)
		{
			if (ease == Ease.Linear) return t;
			if (t <= 0) return 0;
			if (t >= 1) return 1;
			switch (ease)
			{
				case Ease.OutSine: return Sin(t * PI / 2);
				case Ease.InCubic: return Pow(t, 3);
				case Ease.OutElastic: return Pow(2, -10 * t) * Sin((10 * t - 0.75f) * 2 * PI / 3) + 1;
				case Ease.OutBounce: return Bounce(t);
				case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
				default: return Out(t, 2); // Unset and OutQuad: the default ease
			}
		}

		static float Out(float t, int p) { return 1 - Pow(1 - t, p); }

		static float Bounce(float t)
		{
			const float k = 7.5625f, d = 2.75f;
			if (t < 1 / d) return k * t * t;
			if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
			t -= 2.625f / d;
			return k * t * t + 0.984375f;
		}

		static float Sin(float x) { return (float)Math.Sin(x); }
		static float Pow(float x, float y) { return (float)Math.Pow(x, y); }
	}
}
