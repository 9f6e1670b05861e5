// The host's part: small helpers that build scene objects in code with blank placeholder art
// (what the Unity editor's scenes and prefabs would hold).
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	static class Build
	{
		public const int GroundLayer = 8;

		public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, z);
			return go;
		}

		/// <summary>A UI object; canvas units are screen pixels from the screen's centre.</summary>
		public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
		{
			GameObject go = new GameObject(name, typeof(RectTransform));
			if (parent != null) go.transform.SetParent(parent, false);
			((RectTransform)go.transform).anchoredPosition = new Vector2(x, y);
			return go;
		}

		/// <summary>A blank sprite of the given size in world units.</summary>
		public static Sprite Blank(string name, float width, float height)
		{
			Texture2D texture = new Texture2D(Mathf.CeilToInt(width * 100), Mathf.CeilToInt(height * 100)) { name = name };
			return Sprite.Create(texture, new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f), 100f);
		}

		public static SpriteRenderer SpriteObject(string name, Transform parent, float width, float height, float x = 0, float y = 0, float z = 0)
		{
			SpriteRenderer sr = Go(name, parent, x, y, z).AddComponent<SpriteRenderer>();
			sr.sprite = Blank(name, width, height);
			return sr;
		}

		public static BoxCollider Box(GameObject go, float width, float height, bool trigger, float cx = 0, float cy = 0, float depth = 1)
		{
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(width, height, depth);
			box.center = new Vector3(cx, cy, 0);
			box.isTrigger = trigger;
			return box;
		}

		public static Text Label(Transform parent, string name, string text, float x = 0, float y = 0)
		{
			Text t = Ui(name, parent, x, y).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Picture(Transform parent, string name, float alpha = 1f, float x = 0, float y = 0)
		{
			Image image = Ui(name, parent, x, y).AddComponent<Image>();
			image.color = new Color(1, 1, 1, alpha);
			return image;
		}

		/// <summary>A button named as a player types it in "click NAME".</summary>
		public static Button Btn(Transform parent, string name, UnityAction click = null, float x = 0, float y = 0)
		{
			GameObject go = Ui(name, parent, x, y);
			go.AddComponent<Image>();
			Button button = go.AddComponent<Button>();
			if (click != null) button.onClick.AddListener(click);
			return button;
		}

		public static ParticleSystem Particles(string name, Transform parent)
		{
			return Go(name, parent).AddComponent<ParticleSystem>();
		}

		public static DOTweenAnimation Anim(GameObject go, string id, DOTweenAnimationType type, float duration,
			float endFloat = 0, Vector3 endV3 = default, bool independent = false, UnityAction done = null)
		{
			DOTweenAnimation anim = go.AddComponent<DOTweenAnimation>();
			anim.id = id;
			anim.animationType = type;
			anim.duration = duration;
			anim.endValueFloat = endFloat;
			anim.endValueV3 = endV3;
			anim.isIndependentUpdate = independent;
			anim.easeType = Ease.Linear;
			if (done != null) anim.onComplete.AddListener(done);
			return anim;
		}

		/// <summary>
		/// A screen that fades: a backdrop Image (alpha 0), "fadeIn"/"fadeOut" tweens listed in a
		/// TG_UIAnimations, and "fadeOut" complete -> DisableGameObject, as the scenes wire it.
		/// </summary>
		public static TG_UIAnimations FadingScreen(string name, Transform parent, bool independent = false)
		{
			GameObject go = Ui(name, parent);
			go.AddComponent<Image>().color = new Color(0, 0, 0, 0f);
			TG_UIAnimations ui = go.AddComponent<TG_UIAnimations>();
			ui.tweens = new System.Collections.Generic.List<DOTweenAnimation> { Anim(go, "fadeIn", DOTweenAnimationType.Fade, 0.3f, 1f, default, independent) };
			Anim(go, "fadeOut", DOTweenAnimationType.Fade, 0.3f, 0f, default, independent, ui.DisableGameObject);
			ui.tweens2 = new System.Collections.Generic.List<DOTweenAnimation>();
			return ui;
		}

		public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
	}
}
