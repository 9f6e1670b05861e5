/*
 * A singleton bar that deactivates itself on Awake. FadeIn later shows it and fades the first
 * Image on it or its children to full opacity over 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ResetMenuBar : MonoBehaviour {
	public static TG_ResetMenuBar instance;

	void Awake () {
		if (instance != null) {
			Destroy(instance);
		}
		instance = this;
		gameObject.SetActive(false);
	}
	
	void Update () {
	}

	public void RestartGame() {
		Application.LoadLevel("InGame");
	}

	public void FadeIn() {
		gameObject.SetActive(true);

		Image t = GetComponentInChildren<Image>();
		t.CrossFadeAlpha(1, 0.5f, true);
	}
}
