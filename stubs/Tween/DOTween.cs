// Stand-in for DOTween's entry points: DOTween.To and the shortcut extensions the game calls
// (DOScale, DOMoveX, DORotate, DOFade, DOColor, DOKill).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return TweenRunner.Add(new ValueTweener<int>(getter, setter, endValue, duration, Lerps.Int));
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return TweenRunner.Add(new ValueTweener<float>(getter, setter, endValue, duration, Lerps.Float));
		}
	}

	/// <summary>Unclamped interpolations (overshooting eases go past 0..1).</summary>
	internal static class Lerps
	{
		internal static int Int(int a, int b, float f)
		{
			return (int)Math.Round(a + (double)(b - a) * f, MidpointRounding.AwayFromZero);
		}
		internal static float Float(float a, float b, float f) { return a + (b - a) * f; }
		internal static Vector3 V3(Vector3 a, Vector3 b, float f)
		{
			return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
		}
		internal static Color Col(Color a, Color b, float f)
		{
			return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
		}
		/// <summary>End angles moved by whole turns so each axis takes the short way from start.</summary>
		internal static Vector3 ShortestEuler(Vector3 s, Vector3 e)
		{
			return new Vector3(Near(s.x, e.x), Near(s.y, e.y), Near(s.z, e.z));
		}
		private static float Near(float s, float e)
		{
			float d = (e - s) % 360f;
			if (d > 180f) d -= 360f;
			else if (d < -180f) d += 360f;
			return s + d;
		}
	}

	public static class ShortcutExtensions
	{
		internal static Tweener Make<T>(UnityEngine.Object target, DOGetter<T> getter, DOSetter<T> setter, T end,
			float duration, Func<T, T, float, T> lerp, Func<T, T, T> fixEnd = null)
		{
			ValueTweener<T> tw = new ValueTweener<T>(getter, setter, end, duration, lerp, fixEnd);
			tw.target = target;
			tw.hasTarget = target is not null;
			return TweenRunner.Add(tw);
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, Lerps.V3);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOMoveX(this Transform t, float endValue, float duration)
		{
			return Make(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; },
				endValue, duration, Lerps.Float);
		}

		/// <summary>Turns to the world euler angles the short way round.</summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
		{
			return Make(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, Lerps.V3, Lerps.ShortestEuler);
		}

		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			return Make(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; },
				endValue, duration, Lerps.Float);
		}

		public static Tweener DOColor(this Graphic g, Color endValue, float duration)
		{
			return Make(g, () => g.color, c => g.color = c, endValue, duration, Lerps.Col);
		}

		/// <summary>Kills the tweens whose target is this component (for a DOTweenAnimation, also the
		/// tweens it created); complete=true jumps them to their end and fires OnComplete.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenRunner.Kill(target, complete);
		}
	}
}
