/*
 * Coordinates a run. Initialize finds the scene and player objects and indexes the score
 * achievements. StartGame picks a random map and starts the player running. GameOver turns the
 * run's totals into a score, records the best score, best floor and coins, submits three
 * leaderboard values and the reached achievements, and then hands the result to the scene.
 */
using UnityEngine;
using PelbeLor.Library.Unity;
using PelbeLor;
using System;
using System.Collections.Generic;

public class GameManager : TMonoSingleton<GameManager>
{
	public GameScene m_scene;

	Minion m_minion;

	int m_MapNum;

	SpriteRenderer m_ninjaColor;

	public Minion minion { get { return m_minion; } }
	public int MapNum { get { return m_MapNum; } }

	/// <summary>
	/// Maps a score threshold to its achievement. Only achievement ids whose first
	/// underscore-separated token is "score" are included.
	/// </summary>
	Dictionary<int, UM_Achievement> m_achievementScore;

	public override void Initialize ()
	{
		m_scene = GameObject.Find ("GameScene").GetComponent<GameScene> ();
		m_minion = GameObject.Find ("Minion").GetComponent<Minion> ();
		m_ninjaColor = m_minion.GetComponent<SpriteRenderer> ();
		m_MapNum = 0;

		m_achievementScore = new Dictionary<int, UM_Achievement> ();
		foreach (var achievement in UltimateMobileSettings.Instance.Achievements) {
			var strTokens = achievement.id.Split ('_');
			if (strTokens [0] == "score") {
				// The last token must parse as an int, so "score_100" maps 100. A non-numeric tail
				// throws, and two ids ending in the same number throw on Add.
				var score = Int32.Parse (strTokens [strTokens.Length - 1]);
				m_achievementScore.Add (score, achievement);
			}
		}
	}

	public void Ready ()
	{
		m_scene.OnFloor ();
	}

	public void StartGame ()
	{
		ChangeMap ();

		UserManager.Instance.IncreaseGamePlayed ();
		GameManager.Instance.GetUIScore ().SetScore (1);
		m_minion.StartRun ();
	}

	public void GameOver (int floor, int jumpBonus, int coin, int follower)
	{
		GameResult gameResult = new GameResult ();
		gameResult.floor = floor;
		gameResult.jumpBonus = jumpBonus;
		gameResult.coin = coin;
		gameResult.follower = follower;
		// For example, floor 12, a jump bonus of 5 and 3 followers give 12 + 5 + 30 = 47. Coins do
		// not count toward the score.
		gameResult.score = floor + jumpBonus + follower * 10;
		GameOver (gameResult);
	}

	public void GameOver (GameResult result)
	{
		// The new-best flag is set before ApplyBestScore, so the comparison uses the best score as
		// it stood before this run.
		if (UserManager.Instance.BestScore < result.score) {
			result.isNewBest = true;
		}

		UserManager.Instance.ApplyBestScore (result.score);
		UserManager.Instance.ApplyBestFloor (result.floor);
		UserManager.Instance.IncreaseCoin (result.coin);

		GameServiceManager.Instance.SubmitScore (	UltimateMobileSettings.Instance.Leaderboards[0], result.score);
		GameServiceManager.Instance.SubmitScore (UltimateMobileSettings.Instance.Leaderboards[1], result.floor);
		GameServiceManager.Instance.SubmitScore (UltimateMobileSettings.Instance.Leaderboards[2], UserManager.Instance.Choco);

		// Every threshold at or below the score is sent at 100 on each game over. A score of 250
		// sends both the 100 and 200 achievements.
		foreach (var achievementPair in m_achievementScore) {
			if (achievementPair.Key <= result.score) {
				GameServiceManager.Instance.IncrementAchievement (achievementPair.Value, 100f);
			}
		}

		m_scene.ApplyResult (result);
	}

	public UIScore GetUIScore ()
	{
		return m_scene.uiScore;
	}

	public int GetRandomNum (int start = 0, int length = 4)
	{
		int sec = DateTime.Now.Millisecond;
		// Draws from a generator of its own, seeded from the current millisecond and the character
		// id, so the global generator is left alone.
		return new System.Random (sec * (UserManager.Instance.CurrentNinja + 1)).Next (start, length);
	}

	public void ChangeMap ()
	{
		// Returns a map index in the range 0 to 3, because the upper bound passed to Next is
		// exclusive.
		m_MapNum = GetRandomNum (0, 4);
		m_scene.SetMap (m_MapNum);
	}

	public void AppearCharactor ()
	{
		m_ninjaColor.color = new Color (m_ninjaColor.color.r, m_ninjaColor.color.g, m_ninjaColor.color.b, 1);
	}

	public void DisappearCharactor ()
	{		
		m_ninjaColor.color = new Color (m_ninjaColor.color.r, m_ninjaColor.color.g, m_ninjaColor.color.b, 0);
	}

}

public class GameResult
{
	public int floor;
	public int jumpBonus;
	public int coin;
	public int score;
	public bool isNewBest;
	public int follower;
}
