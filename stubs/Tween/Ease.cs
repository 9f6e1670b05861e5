// Stand-in for DOTween's Ease enum and the easing curves the game uses (textbook formulas).
namespace DG.Tweening
{
	public enum Ease { Unset, Linear, OutQuad, OutBack, OutBounce }

	internal static class Eases
	{
		private const float Back = 1.70158f;

		/// <summary>Eased value at time fraction t (0..1); 0 at 0 and 1 at 1. Unset is OutQuad.</summary>
		internal static float Evaluate(Ease e, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (e)
			{
				case Ease.Linear: return t;
				case Ease.OutBack: { float u = t - 1f; return 1f + (Back + 1f) * u * u * u + Back * u * u; }
				case Ease.OutBounce: return OutBounce(t);
				default: return 1f - (1f - t) * (1f - t);
			}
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
