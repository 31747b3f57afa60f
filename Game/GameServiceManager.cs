/*
 * Forwards score submissions, achievement progress and the requests for the two native screens to
 * UM_GameServiceManager.Instance, passing only the id of each leaderboard or achievement.
 */
using PelbeLor.Library.Unity;

/// <summary>
/// Leaderboards and achievements, handed on to the game-services plug-in.
/// </summary>
public class GameServiceManager : TMonoSingleton<GameServiceManager> {
	/// <summary>
	/// There is nothing to set up; TMonoSingleton.Create calls this once, right after the component
	/// is added.
	/// </summary>
	public override void Initialize() {
	}

	public void SubmitScore(UM_Leaderboard leaderboard, int score) {
		UM_GameServiceManager.Instance.SubmitScore(leaderboard.id, score);
	}

	public void IncrementAchievement(UM_Achievement achievement, float percentages) {
		UM_GameServiceManager.Instance.IncrementAchievement(achievement.id, percentages);
	}

	public void ShowLeaderBoardsUI() {
		UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
	}

	public void ShowAchivmentsUI() {
		UM_GameServiceManager.Instance.ShowAchievementsUI();
	}
}
