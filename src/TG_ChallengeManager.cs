using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All challenges and the three current ones. Slots hold challenges from allChallenges, open ones
/// only while any are left.
/// </summary>
public class TG_ChallengeManager : MonoBehaviour {
	public static TG_ChallengeManager instance;
	public List<TG_Challenge> allChallenges;
	[HideInInspector]
	public TG_Challenge[] currentChallenges;

	void Awake() {
		if (instance != null) {
			Destroy(instance);
		}
		instance = this;

		// Filled now, so the save (TG_DataFunction.Start) has slots to load over.
		currentChallenges = new TG_Challenge[3];
		for (int i = 0; i < currentChallenges.Length; i++) {
			GetChallenge(i);
		}
	}

	/// <summary>
	/// Puts the first challenge that is neither completed nor current into slot i; with none left the
	/// slot stays as it is.
	/// </summary>
	public void GetChallenge(int i) {
		for (int j = 0; j < allChallenges.Count; j++) {
			TG_Challenge c = allChallenges[j];
			if (!c.completed && System.Array.IndexOf(currentChallenges, c) < 0) {
				currentChallenges[i] = c;
				return;
			}
		}
	}

	public TG_Challenge GetChallengeInfo(int i) {
		return currentChallenges[i];
	}

	/// <summary>
	/// Adds this run to slot i's challenge. The counter stops at nextCounter, which completes it.
	/// </summary>
	public TG_Challenge CheckChallengeCompleted(int i) {
		TG_Challenge c = currentChallenges[i];
		if (!c.completed) {
			c.currentCounter += c.CounterThisRun();
			if (c.currentCounter >= c.nextCounter) {
				c.currentCounter = c.nextCounter;
				c.completed = true;
			}
		}
		return c;
	}

	public TG_Challenge FindChallengeByID(string id) {
		for (int i = 0; i < allChallenges.Count; i++) {
			if (allChallenges[i].id == id) {
				return allChallenges[i];
			}
		}
		return null;
	}

	/// <summary>
	/// For a challenge restored from the save: a completed one leaves its slot for a fresh one.
	/// </summary>
	public void ReassignCounter(TG_Challenge c) {
		int slot = System.Array.IndexOf(currentChallenges, c);
		if (c.completed && slot >= 0) {
			GetChallenge(slot);
		}
	}
}
