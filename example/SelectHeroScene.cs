// The host's part: the "SelectHeroScene" scene: a camera and the hero carousel with its texts and
// buttons (the transition and managers come from Boot).
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	static class SelectHeroScene
	{
		/// <summary>
		/// This is the gap the layout group leaves between neighbouring hero cards.
		/// </summary>
		public const float Spacing = 300f;

		public static void Build()
		{
			// The camera is placed 10 units back, at z -10.
			GameObject cam = Go("Main Camera", null, 0, 0, -10);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();

			Transform canvas = Ui("Canvas", null).transform;
			GameObject carousel = Ui("Carousel", canvas);
			Transform panel = Ui("HeroSelection", canvas).transform;
			ScrollRect scroll = carousel.AddComponent<ScrollRect>();
			GameObject content = Ui("Content", carousel.transform);
			// The ScrollRect moves Content, while the HorizontalLayoutGroup lines the cards up
			// inside it.
			scroll.content = (RectTransform)content.transform;
			content.AddComponent<HorizontalLayoutGroup>().spacing = Spacing;
			TG_ContentScroll cards = content.AddComponent<TG_ContentScroll>();
			cards.scrollRect = scroll;
			cards.unlockedMaterial = new Material("Unlocked");
			cards.lockedMaterial = new Material("Locked");
			// The texts are stacked on the panel: name and description above, page number and
			// unlock text below.
			cards.heroNameText = Label(panel, "HeroName", "", 0, 220);
			cards.heroDescText = Label(panel, "HeroDesc", "", 0, 180);
			cards.pageNumberText = Label(panel, "Page", "", 0, -180);
			cards.unlockText = Label(panel, "UnlockText", "UNLOCK", 0, -220);
			cards.unlockPriceText = Label(panel, "UnlockPrice", "", 100, -220);
			cards.unlockButton = Btn(panel, "Unlock", null, 0, -260);
			cards.restoreButton = Btn(panel, "Restore", null, -300, -260);
			cards.playButton = Btn(panel, "Play", null, 0, -260);
		}
	}
}
