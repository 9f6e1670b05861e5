using UnityEngine;

/// <summary>
/// A challenge: counts one of the run's statistics over runs until it reaches nextCounter.
/// </summary>
[System.Serializable]
public class TG_Challenge {
	public enum ChallengeType { Distance, Coins, Kills, Jumps, PowerUps }

	public string id;
	public string description;
	public ChallengeType type;
	public int currentCounter;
	public int nextCounter;
	public bool completed;
	public int bonusCoin;

	/// <summary>
	/// What this run added to the counted statistic.
	/// </summary>
	public int CounterThisRun() {
		TG_Statistic stat = TG_Statistic.instance;
		switch (type) {
			case ChallengeType.Distance:
				return Mathf.FloorToInt(stat.distanceCurrent);
			case ChallengeType.Coins:
				return stat.coinCurrent;
			case ChallengeType.Kills:
				return stat.enemyKilledCurrent;
			case ChallengeType.Jumps:
				return stat.jumpTimesCurrent;
			default:
				return stat.getPowerUpCurrent;
		}
	}

	public void SubmitAchievementComplete() {
		UM_GameServices.ReportAchievement(id);
	}
}
