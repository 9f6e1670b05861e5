/*
 * StartFlicker arms a timer that Update advances each frame, toggling every child SpriteRenderer,
 * inactive ones included, whenever it reaches interval; StopFlicker ends the blinking and leaves
 * them all shown.
 */
using UnityEngine;

/// <summary>
/// Blinks the hero's sprites every interval seconds while it is invincible.
/// </summary>
public class TG_SpriteFlickers : MonoBehaviour {
	public float interval = 0.1f;
	bool flickering;
	bool shown = true;
	float counter;

	public void StartFlicker() {
		flickering = true;
		counter = 0f;
	}

	public void StopFlicker() {
		flickering = false;
		Show(true);
	}

	void Update() {
		if (flickering) {
			counter += Time.deltaTime;
			if (counter >= interval) {
				counter = 0f;
				Show(!shown);
			}
		}
	}

	void Show(bool on) {
		shown = on;
		SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>(true);
		for (int i = 0; i < sprites.Length; i++) {
			sprites[i].enabled = on;
		}
	}
}
