using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The dark backdrop behind the snapshot: fades in to the Image's own alpha, fades out and hides.
/// </summary>
public class TG_Blinds : MonoBehaviour {
	public float duration = 0.3f;
	Image image;
	float alpha;

	// Read on first use, before any fade has changed the alpha.
	Image GetImage() {
		if (image == null) {
			image = GetComponent<Image>();
			alpha = image.color.a;
		}
		return image;
	}

	public void FadeIn() {
		gameObject.SetActive(true);
		Image img = GetImage();
		img.DOKill(false);
		Color c = img.color;
		c.a = 0f;
		img.color = c;
		img.DOFade(alpha, duration);
	}

	public void FadeOut() {
		Image img = GetImage();
		img.DOKill(false);
		img.DOFade(0f, duration).OnComplete(Hide);
	}

	void Hide() {
		gameObject.SetActive(false);
	}
}
