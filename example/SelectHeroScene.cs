// The host's part: the "SelectHeroScene" scene: a camera and the hero carousel with its texts and
// buttons (the transition and managers come from Boot).
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	static class SelectHeroScene
	{
		public const float Spacing = 300f;

		public static void Build()
		{
			GameObject cam = Go("Main Camera", null, 0, 0, -10);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();

			Transform canvas = Ui("Canvas", null).transform;
			GameObject carousel = Ui("Carousel", canvas);
			ScrollRect scroll = carousel.AddComponent<ScrollRect>();
			GameObject content = Ui("Content", carousel.transform);
			scroll.content = (RectTransform)content.transform;
			content.AddComponent<HorizontalLayoutGroup>().spacing = Spacing;
			TG_ContentScroll cards = content.AddComponent<TG_ContentScroll>();
			cards.scrollRect = scroll;
			cards.unlockedMaterial = new Material("Unlocked");
			cards.lockedMaterial = new Material("Locked");
			cards.heroNameText = Label(canvas, "HeroName", "", 0, 220);
			cards.heroDescText = Label(canvas, "HeroDesc", "", 0, 180);
			cards.pageNumberText = Label(canvas, "Page", "", 0, -180);
			cards.unlockText = Label(canvas, "UnlockText", "UNLOCK", 0, -220);
			cards.unlockPriceText = Label(canvas, "UnlockPrice", "", 100, -220);
			cards.unlockButton = Btn(canvas, "Unlock", null, 0, -260);
			cards.restoreButton = Btn(canvas, "Restore", null, -300, -260);
			cards.playButton = Btn(canvas, "Play", null, 0, -260);
		}
	}
}
