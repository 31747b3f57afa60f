// Stand-in for the Ultimate Mobile game-services plug-in: the settings come from the game's Resources; the service keeps scores and achievement progress in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class UM_Leaderboard {
	public string id;
}

public class UM_Achievement {
	public string id;
}

public class UltimateMobileSettings {
	static UltimateMobileSettings s_instance;

	public List<UM_Leaderboard> Leaderboards;
	public List<UM_Achievement> Achievements;

	public static UltimateMobileSettings Instance {
		get {
			if (s_instance == null) {
				var ids = JsonSerializer.Deserialize<Dictionary<string, List<string>>>(Resources.Load<TextAsset>("UltimateMobileSettings").bytes);
				s_instance = new UltimateMobileSettings {
					Leaderboards = ids["Leaderboards"].Select(id => new UM_Leaderboard { id = id }).ToList(),
					Achievements = ids["Achievements"].Select(id => new UM_Achievement { id = id }).ToList()
				};
			}
			return s_instance;
		}
	}
}

public class UM_GameServiceManager {
	public static readonly UM_GameServiceManager Instance = new UM_GameServiceManager();

	/// <summary>
	/// A leaderboard keeps each player's best score.
	/// </summary>
	public readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
	/// <summary>
	/// Progress in percent, at most 100.
	/// </summary>
	public readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();

	public void SubmitScore(string leaderboardId, long score) {
		Scores[leaderboardId] = Math.Max(score, Scores.GetValueOrDefault(leaderboardId));
	}

	public void IncrementAchievement(string achievementId, float percentages) {
		Achievements[achievementId] = Math.Min(100, percentages + Achievements.GetValueOrDefault(achievementId));
	}

	/// <summary>
	/// Prints each stored best score to standard output, where the plug-in opens the platform's
	/// leaderboard screen.
	/// </summary>
	public void ShowLeaderBoardsUI() {
		foreach (var score in Scores) {
			Console.WriteLine("leaderboard " + score.Key + ": " + score.Value);
		}
	}

	/// <summary>
	/// Prints each progress value to standard output instead of opening an achievements screen.
	/// </summary>
	public void ShowAchievementsUI() {
		foreach (var achievement in Achievements) {
			Console.WriteLine("achievement " + achievement.Key + ": " + achievement.Value + "%");
		}
	}
}
