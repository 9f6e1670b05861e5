/*
 * Exposes the most recently awoken instance through a static field, keeps its object across scene
 * loads, and forwards scores under leaderboardId and achievement requests to UM_GameServices.
 */
using UnityEngine;

/// <summary>
/// Leaderboard and achievements through the game services.
/// </summary>
public class TG_MobileManager : MonoBehaviour {
	public static TG_MobileManager instance;
	public string leaderboardId;

	void Awake() {
		if (instance != null) {
			Destroy(instance);
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void SubmitScore(int score) {
		UM_GameServices.SubmitScore(leaderboardId, score);
	}

	public void ShowAchievements() {
		UM_GameServices.ShowAchievements();
	}
}
