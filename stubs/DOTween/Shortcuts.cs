// Stand-in for the DOTween tween library (DG.Tweening), written for this project: the shortcut tweens on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// Transform

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return V(t, () => t.localScale, v => t.localScale = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return DOScale(t, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return F(t, () => t.position.x, x => { Vector3 p = t.position; p.x = Snap(x, snapping); t.position = p; }, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
		{
			return V(t, () => t.localPosition, v => t.localPosition = Snap(v, snapping), endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return F(t, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = Snap(x, snapping); t.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
		{
			return F(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = Snap(y, snapping); t.localPosition = p; }, endValue, duration);
		}

		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration, mode);
		}

		// Swings the scale around its start: +punch, then back past the start by elasticity, vibrato swings
		// shrinking to nothing at the end.
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			int n = Math.Max(1, vibrato);
			elasticity = Math.Clamp(elasticity, 0f, 1f);
			return Make(t, () => t.localScale, v => t.localScale = v, s => s, (s, unused, e) =>
			{
				if (e <= 0 || e >= 1) return s;
				float x = e * n;
				int k = Math.Min((int)x, n - 1);
				float swing = (float)Math.Sin(Math.PI * (x - k)) * (n - k) / n;
				return s + punch * (k % 2 == 0 ? swing : -swing * elasticity);
			}, duration);
		}

		public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90)
		{
			return Shake(t, () => t.localScale, v => t.localScale = v, duration, strength, vibrato, randomness, false);
		}

		// Position shakes stay in the x/y plane, as this is a 2D game.
		public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false)
		{
			return Shake(t, () => t.position, v => t.position = Snap(v, snapping), duration, strength, vibrato, randomness, true);
		}

		// Colours, volume, light

		public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
		{
			return F(r, () => r.color.a, a => { Color c = r.color; c.a = a; r.color = c; }, endValue, duration);
		}

		public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration)
		{
			return Make(r, () => r.color, c => r.color = c, s => endValue, (a, b, e) =>
				new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e), duration);
		}

		public static Tweener DOFade(this Image g, float endValue, float duration)
		{
			return F(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this Text g, float endValue, float duration)
		{
			return F(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration);
		}

		public static Tweener DOFade(this AudioSource a, float endValue, float duration)
		{
			return F(a, () => a.volume, v => a.volume = v, endValue, duration);
		}

		public static Tweener DOIntensity(this Light l, float endValue, float duration)
		{
			return F(l, () => l.intensity, v => l.intensity = v, endValue, duration);
		}

		// Plays the paused tweens whose target is this component; returns how many.
		public static int DOPlay(this Component target)
		{
			return DOTween.PlayByTarget(target);
		}

		// Kills the tweens whose target is this component; returns how many.
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.KillByTarget(target, complete);
		}

		// Builders

		static Tweener Make<T>(object target, Func<T> get, Action<T> set, Func<T, T> endFrom, Func<T, T, float, T> eval, float duration)
		{
			return DOTween.Add(new TweenerCore<T>(target, get, set, endFrom, eval, duration));
		}

		static Tweener F(object target, Func<float> get, Action<float> set, float endValue, float duration)
		{
			return Make(target, get, set, s => endValue, (a, b, e) => a + (b - a) * e, duration);
		}

		static Tweener V(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
		{
			return Make(target, get, set, s => endValue, (a, b, e) => a + (b - a) * e, duration);
		}

		// Fast takes the shortest way per axis and lands exactly on the target; FastBeyond360 goes to the
		// target angles as given; the Add modes add the vector to the start angles.
		static Tweener Rotate(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 v, float duration, RotateMode mode)
		{
			// WorldAxisAdd and LocalAxisAdd are treated alike in this stub, since both add the
			// vector to the Euler angles, unlike DOTween, which applies the added rotation about
			// the world axes or the local axes respectively.
			Func<Vector3, Vector3> endFrom;
			if (mode == RotateMode.Fast)
				endFrom = s => new Vector3(s.x + DeltaAngle(s.x, v.x), s.y + DeltaAngle(s.y, v.y), s.z + DeltaAngle(s.z, v.z));
			else if (mode == RotateMode.FastBeyond360)
				endFrom = s => v;
			else
				endFrom = s => s + v;
			return Make(t, get, set, endFrom, (a, b, e) => mode == RotateMode.Fast && e == 1 ? v : a + (b - a) * e, duration);
		}

		static float DeltaAngle(float from, float to)
		{
			float d = (to - from) % 360;
			if (d > 180) d -= 360;
			if (d <= -180) d += 360;
			return d;
		}

		// Random offsets of shrinking size, each turned from the opposite of the last by up to randomness
		// degrees (roughly), then back to the start.
		static Tweener Shake(Transform t, Func<Vector3> get, Action<Vector3> set, float duration, float strength, int vibrato, float randomness, bool flat)
		{
			int n = Math.Max(2, (int)(vibrato * duration));
			Vector3[] points = new Vector3[n + 2];
			Func<Vector3, Vector3> endFrom = s =>
			{
				Vector3 dir = RandomDir(flat);
				float spread = Math.Clamp(randomness, 0f, 180f) / 90f;
				for (int i = 1; i <= n; i++)
				{
					if (i > 1) dir = Normalize(dir * -1f + RandomDir(flat) * spread, flat);
					points[i] = dir * (strength * (n - i + 1) / n);
				}
				return s;
			};
			return Make(t, get, set, endFrom, (s, unused, e) =>
			{
				if (e <= 0 || e >= 1) return s;
				float x = e * (n + 1);
				int i = Math.Min((int)x, n);
				return s + points[i] + (points[i + 1] - points[i]) * (x - i);
			}, duration);
		}

		static Vector3 RandomDir(bool flat)
		{
			Vector3 v = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), flat ? 0 : UnityEngine.Random.Range(-1f, 1f));
			return Normalize(v, flat);
		}

		static Vector3 Normalize(Vector3 v, bool flat)
		{
			float len = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
			if (len < 1e-4f) return new Vector3(1, 0, 0);
			return new Vector3(v.x / len, v.y / len, v.z / len);
		}

		static float Snap(float v, bool snapping)
		{
			return snapping ? (float)Math.Round(v) : v;
		}

		static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
		}
	}
}
