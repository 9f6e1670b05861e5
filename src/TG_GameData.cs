/*
 * Serializable container for saved progress: unlocked costume ids, per-challenge progress and the
 * ids of the active challenge slots.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TG_GameData {

	public static TG_GameData instance;

	public string id;
	public List<string> unlockedCustomIds;
	public List<ChallengeData> challenges;
	public List<string> currentChallengesID;

	public TG_GameData()
	{
		unlockedCustomIds = new List<string>();
		challenges = new List<ChallengeData>();
		currentChallengesID = new List<string>();
	}

	/// <summary>
	/// Replaces any null list with an empty one, so callers can use the lists even when the fields
	/// were filled without the constructor running.
	/// </summary>
	public void Init()
	{
		if (unlockedCustomIds == null) {
			unlockedCustomIds = new List<string>();
		}

		if (challenges == null) {
			challenges = new List<ChallengeData>();
		}

		if (currentChallengesID == null) {
			currentChallengesID = new List<string>();
		}
	}

	[System.Serializable]
	public struct ChallengeData{
		public string id;
		public bool completed;
		public int counter;

		public ChallengeData (string paramId = "", bool paramCompleted = false, int paramCounter = 0)
		{
			id = paramId;
			completed = paramCompleted;
			counter = paramCounter;
		}
	}
}
