// Stand-in for Unity's UnityEngine.UI graphics (Graphic, Image, Text): they hold their colour,
// sprite or text for the host to print; nothing is drawn. CrossFadeAlpha fades color.a over time.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Material material;

		// Running CrossFadeAlpha, advanced in Update (so it pauses while the object is inactive).
		[System.NonSerialized] private bool fading;
		[System.NonSerialized] private float fadeFrom, fadeTo, fadeDuration, fadeTime;
		[System.NonSerialized] private bool fadeIgnoreTimeScale;

		/// <summary>Fades color.a from its current value to alpha over duration seconds.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			if (duration <= 0f)
			{
				fading = false;
				SetAlpha(alpha);
				return;
			}
			fading = true;
			fadeFrom = color.a;
			fadeTo = alpha;
			fadeDuration = duration;
			fadeTime = 0f;
			fadeIgnoreTimeScale = ignoreTimeScale;
		}

		protected virtual void Update()
		{
			if (!fading) return;
			fadeTime += fadeIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			float f = fadeTime >= fadeDuration ? 1f : fadeTime / fadeDuration;
			SetAlpha(fadeFrom + (fadeTo - fadeFrom) * f);
			if (f >= 1f) fading = false;
		}

		private void SetAlpha(float a)
		{
			Color c = color;
			c.a = a;
			color = c;
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}
}
