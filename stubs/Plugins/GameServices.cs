// Stand-in for the game-services plug-in (leaderboards and achievements) that TG_MobileManager
// and TG_Challenge talk to: keeps what it was sent and prints one "[services]" line per call.
using System.Collections.Generic;
using UnityEngine;

public static class UM_GameServices
{
	private static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
	private static readonly List<string> achievements = new List<string>();

	/// <summary>Last submitted score per leaderboard id.</summary>
	public static IReadOnlyDictionary<string, long> LastScores { get { return scores; } }
	/// <summary>Reported achievement ids, in order, each once.</summary>
	public static IReadOnlyList<string> ReportedAchievements { get { return achievements; } }

	public static void SubmitScore(string leaderboardId, long score)
	{
		scores[leaderboardId ?? ""] = score;
		Host.Print("[services] SubmitScore " + leaderboardId + " " + score + ": accepted");
	}

	public static void ReportAchievement(string id)
	{
		bool isNew = !achievements.Contains(id);
		if (isNew) achievements.Add(id);
		Host.Print("[services] ReportAchievement " + id + ": " + (isNew ? "unlocked" : "already unlocked"));
	}

	public static void ShowAchievements()
	{
		Host.Print("[services] ShowAchievements: "
			+ (achievements.Count == 0 ? "none unlocked" : string.Join(", ", achievements)));
	}

	public static void Reset()
	{
		scores.Clear();
		achievements.Clear();
	}
}
