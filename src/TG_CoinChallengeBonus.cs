using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "+coins" a completed challenge shows over its row.
/// </summary>
public class TG_CoinChallengeBonus : MonoBehaviour {
	float timeLeft;

	public void Appear(Vector3 position, float duration, int coins) {
		gameObject.SetActive(true);
		transform.position = position;
		GetComponentInChildren<Text>().text = "+" + coins;
		timeLeft = duration;
		TG_Statistic.instance.coinTotal += coins;
	}

	// Unscaled time, like TG_UIAnimations, so it also hides while the game is paused.
	void Update() {
		timeLeft -= Time.unscaledDeltaTime;
		if (timeLeft <= 0f) {
			gameObject.SetActive(false);
		}
	}
}
