// Stand-in for DOTween's Ease enum and its easing curves (the usual textbook easing formulas).
using System;

namespace DG.Tweening
{
	public enum Ease
	{
		Unset, Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	internal static class Eases
	{
		private const float Back = 1.70158f;

		/// <summary>Eased value at time fraction t (0..1); 0 at 0 and 1 at 1.</summary>
		internal static float Evaluate(Ease e, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
				case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
				case Ease.InQuad: return In(t, 2);
				case Ease.InOutQuad: return InOut(t, 2);
				case Ease.InCubic: return In(t, 3);
				case Ease.OutCubic: return Out(t, 3);
				case Ease.InOutCubic: return InOut(t, 3);
				case Ease.InQuart: return In(t, 4);
				case Ease.OutQuart: return Out(t, 4);
				case Ease.InOutQuart: return InOut(t, 4);
				case Ease.InQuint: return In(t, 5);
				case Ease.OutQuint: return Out(t, 5);
				case Ease.InOutQuint: return InOut(t, 5);
				case Ease.InExpo: return MathF.Pow(2f, 10f * t - 10f);
				case Ease.OutExpo: return 1f - MathF.Pow(2f, -10f * t);
				case Ease.InOutExpo:
					return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
				case Ease.InCirc: return 1f - MathF.Sqrt(1f - t * t);
				case Ease.OutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
				case Ease.InOutCirc:
					return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f
						: (MathF.Sqrt(1f - (-2f * t + 2f) * (-2f * t + 2f)) + 1f) / 2f;
				case Ease.InElastic: return 1f - OutElastic(1f - t);
				case Ease.OutElastic: return OutElastic(t);
				case Ease.InOutElastic:
					return t < 0.5f ? (1f - OutElastic(1f - 2f * t)) / 2f : (1f + OutElastic(2f * t - 1f)) / 2f;
				case Ease.InBack: return (Back + 1f) * t * t * t - Back * t * t;
				case Ease.OutBack: return 1f - ((Back + 1f) * (1f - t) * (1f - t) * (1f - t) - Back * (1f - t) * (1f - t));
				case Ease.InOutBack:
				{
					float c = Back * 1.525f;
					return t < 0.5f
						? (4f * t * t * ((c + 1f) * 2f * t - c)) / 2f
						: ((2f * t - 2f) * (2f * t - 2f) * ((c + 1f) * (2f * t - 2f) + c) + 2f) / 2f;
				}
				case Ease.InBounce: return 1f - OutBounce(1f - t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutBounce:
					return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
				default: return Out(t, 2); // OutQuad, also the default for Unset
			}
		}

		private static float In(float t, int n) { return MathF.Pow(t, n); }
		private static float Out(float t, int n) { return 1f - MathF.Pow(1f - t, n); }
		private static float InOut(float t, int n)
		{
			return t < 0.5f ? MathF.Pow(2f, n - 1) * MathF.Pow(t, n) : 1f - MathF.Pow(-2f * t + 2f, n) / 2f;
		}

		private static float OutElastic(float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			return MathF.Pow(2f, -10f * t) * MathF.Sin((t * 10f - 0.75f) * (2f * MathF.PI / 3f)) + 1f;
		}

		private static float OutBounce(float t)
		{
			const float n = 7.5625f, d = 2.75f;
			if (t < 1f / d) return n * t * t;
			if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
			if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
			t -= 2.625f / d;
			return n * t * t + 0.984375f;
		}
	}
}
