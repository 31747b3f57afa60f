/*
 * Drives the game end to end through Host, sending UI messages, key presses, collisions and frame
 * steps as text commands, then reading labels, active flags and singleton state. Each test calls
 * Start to launch on a save folder. Calling Start again on the same folder restarts the game and
 * shows what was saved. Static singletons such as UserManager and GameManager are read directly
 * between commands. The constructor and Dispose bracket every test with a check that the engine
 * logged no exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Seltaria;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game, played through the host's levels and commands.
/// </summary>
public class GameTests : IDisposable {
	/// <summary>
	/// xUnit builds a new instance for each test, so the exception counter restarts at zero before
	/// every test.
	/// </summary>
	public GameTests() {
		UnityEngine.Debug.s_exceptionCount = 0;
	}

	/// <summary>
	/// Fails the test if any exception reached UnityEngine.Debug while it ran, even when all of its
	/// own assertions passed.
	/// </summary>
	public void Dispose() {
		Assert.Equal(0, UnityEngine.Debug.s_exceptionCount);
	}

	/// <summary>
	/// With no folder, a fresh temporary directory is used. SELTARIA_STATE is pointed at
	/// Seltaria.json inside the folder before Host.Start, so the SDK state sits next to the game's
	/// saves. Returning the folder lets a later Start(folder) reload the same files.
	/// </summary>
	static string Start(string folder = null) {
		folder = folder ?? Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("SELTARIA_STATE", Path.Combine(folder, "Seltaria.json"));
		Host.Start(folder);
		return folder;
	}

	/// <summary>
	/// string.Join enumerates the lazy Select, so the commands run one at a time in the order
	/// given, and their replies come back joined by newlines.
	/// </summary>
	static string Run(params string[] commands) {
		return string.Join("\n", commands.Select(Host.Run));
	}

	/// <summary>
	/// Host.Find gives null for a path that does not exist, as the gift test shows, so Label and
	/// Active throw rather than return a default.
	/// </summary>
	static string Label(string path) {
		return Host.Find(path).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// activeInHierarchy is false when any parent is hidden, not only when the object itself is
	/// switched off.
	/// </summary>
	static bool Active(string path) {
		return Host.Find(path).activeInHierarchy;
	}

	/// <summary>
	/// Characters 2 to 10 are bought and character 1 is selected, and then the same folder is
	/// started again. All ten animations must be loaded once GameScene exists, not only the
	/// selected one.
	/// </summary>
	[Fact]
	public void LoadingPreloadsEveryOwnedCharacterThenOpensTheGame() {
		string folder = Start();
		for (int id = 2; id <= 10; id++) {
			UserManager.Instance.AddNinja(id);
		}
		UserManager.Instance.ChangeNinja(1);
		Start(folder);
		Assert.NotNull(GameObject.Find("GameScene"));
		// The "00" format pads the id, so id 1 checks Animation/Charactor/01/Cha_01 and id 10
		// checks Animation/Charactor/10/Cha_10.
		for (int id = 1; id <= 10; id++) {
			Assert.True(ResourceManager.Instance.IsLoaded("Animation/Charactor/" + id.ToString("00") + "/Cha_" + id.ToString("00")));
		}
	}

	[Fact]
	public void TheTitleShowsTheTutorialOnceAndThePickedLanguageIsKept() {
		// A first start follows the device's language.
		CultureInfo.CurrentCulture = new CultureInfo("ko-KR");
		Start();
		// The culture is reset once the first start has read it, so the second start in a fresh
		// folder comes up in English.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Assert.Equal("닫기", Label("PopUpOption/BtClose/Close"));
		string folder = Start();
		Assert.True(Active("UIHowTo"));
		Assert.Equal("Close", Label("PopUpOption/BtClose/Close"));
		Run("send GameScene OnClickBtLanguage", "send Language1 OnClick", "send GameScene OnClickBtLanguageClose");
		Assert.Equal("닫기", Label("PopUpOption/BtClose/Close"));
		Assert.Equal("선택됨", Label("Language1/BtSelect/Select"));
		Assert.Equal("선택", Label("Language0/BtSelect/Select"));
		// Same folder again: the tutorial was already seen and is not shown, and the saved Korean
		// choice reaches the exit popup's Yes label too.
		Start(folder);
		Assert.False(Active("UIHowTo"));
		Assert.Equal("예", Label("PopUpExit/BtYes/Yes"));
	}

	[Fact]
	public void ARunScoresFloorsComboAndFollowersAndKeepsTheBest() {
		string folder = Start();
		UserManager.Instance.AddNinja(2);
		// Two jump presses make a double jump. Then four score zones and three items are hit,
		// giving one follower.
		Run("send GameScene OnClickCloseHowToPlay", "send GameScene OnPlay", "frames 120",
			"send BtJump OnPress true", "send BtJump OnPress true", "rest", "frames 2",
			"hit ScoreZone", "hit ScoreZone", "hit ScoreZone", "hit ScoreZone", "hit Item", "hit Item", "hit Item");
		Assert.Equal("5", Label("UIScore/LbScore"));
		Assert.Equal(1, GameManager.Instance.minion.FollowerCount);
		// Hitting the deadline and then the floor ends the run. The result adds the bonuses to the
		// score shown during play: 5 + 2 (double jump) + 10 (rescue) = 17. As the first run it is
		// also the best, so the best icon shows.
		Run("hit Deadline", "frames 2", "hit Floor", "frames 2");
		Assert.True(Active("UIResult"));
		Assert.Equal("17", Label("UIResult/Score"));
		Assert.Equal("+2", Label("UIResult/DoubleJumpBonus"));
		Assert.Equal("+10", Label("UIResult/RescueBonus"));
		Assert.Equal("17", Label("UIResult/Best"));
		Assert.True(Active("UIResult/BestIcon"));
		// Jewel1 on floor 3, then Jewel2 or Jewel3 on floor 4.
		Assert.Contains(UserManager.Instance.Choco, new[] { 6, 21 });
		// The score is posted with >= 17 because the board may hold a higher score.
		Assert.True(UM_GameServiceManager.Instance.Scores["leaderboard_score"] >= 17);
		Assert.Equal(100f, UM_GameServiceManager.Instance.Achievements["score_reach_10"]);
		Assert.Equal(100f, UM_GameServiceManager.Instance.Achievements["2_own_minions"]);
		// Picking a map leaves the engine's generator as it was.
		UnityEngine.Random.seed = 1000;
		// The number drawn right after seeding 1000 is what the engine's generator should give
		// again after a reseed, unless ChangeMap draws from it.
		int draw = UnityEngine.Random.Range(0, 1000000);
		UnityEngine.Random.seed = 1000;
		GameManager.Instance.ChangeMap();
		Assert.Equal(draw, UnityEngine.Random.Range(0, 1000000));
		// Restarting on the folder shows that the best score of 17 was saved.
		Start(folder);
		Assert.Equal(17, UserManager.Instance.BestScore);
	}

	[Fact]
	public void TheShopBuysWhatIsAffordableAndSelectsWhatIsOwned() {
		Start();
		// With 40 added, the shop shows its notice badge and a tap hint on Item3.
		UserManager.Instance.IncreaseCoin(40);
		Run("frames 1", "open UIShop", "send GameScene OnBtShopCallback");
		Assert.True(Active("BtShop/Notice"));
		Assert.True(Active("Item3/BtSelect/TapHere"));
		// After both taps only 10 remain and only character 2 was added, so 30 went to Item2 and
		// the Item3 tap bought nothing. Buying Item2 also selects it, and the badge and hint go
		// away.
		Run("send Item2 OnClick", "send Item3 OnClick", "frames 1");
		Assert.Equal(10, UserManager.Instance.Choco);
		Assert.Equal(new List<int> { 1, 2 }, UserManager.Instance.NinjaList);
		Assert.Equal("Selected", Label("Item2/BtSelect/Price"));
		Assert.Equal("Select", Label("Item1/BtSelect/Price"));
		Assert.False(Active("Item3/BtSelect/TapHere"));
		Assert.False(Active("BtShop/Notice"));
		// Item1 is owned from the start, so tapping it selects it without any cost.
		Run("send Item1 OnClick");
		Assert.Equal(1, UserManager.Instance.CurrentNinja);
		Assert.Equal("Selected", Label("Item1/BtSelect/Price"));
	}

	[Fact]
	public void TheGiftInboxListsCandyAndCreditsOnlyAClaimThatSucceeds() {
		string folder = Directory.CreateTempSubdirectory().FullName;
		// The seeded inbox has two candy gifts (5 and 3) and one gem gift. Only candy gets a row,
		// so there is no item02.
		File.WriteAllText(Path.Combine(folder, "Seltaria.json"), "{\"gifts\":[{\"serialNumber\":7,\"name\":\"candy\",\"message\":\"hi\",\"count\":5}," +
			"{\"serialNumber\":8,\"name\":\"candy\",\"message\":\"\",\"count\":3},{\"serialNumber\":9,\"name\":\"gem\",\"message\":\"\",\"count\":1}]}");
		Start(folder);
		Run("send GameScene OnClickBtGift", "frames 2");
		Assert.Equal("x5", Label("item00/BtCoin/Count"));
		Assert.Equal("x3", Label("item01/BtCoin/Count"));
		Assert.Null(Host.Find("item02"));
		// Claiming the first row credits 5 and shows the notice. The list is rebuilt, so the gift
		// of 3 moves up to item00.
		Run("send item00 OnClick", "frames 2");
		Assert.Equal(5, UserManager.Instance.Choco);
		Assert.Equal("Choco x5", Label("LbGetGiftNotice"));
		Assert.Equal("x3", Label("item00/BtCoin/Count"));
		Assert.True(Active("BtGift/Notice"));
		// Gift 8 is claimed elsewhere first, so the tap fails.
		SeltariaSDK.Instance.ConsumeGift(8, null, null);
		// The tap fails because the gift is already used. Choco stays at 5, an error notice shows,
		// the inbox shows its empty message and the gift badge is cleared.
		Run("send item00 OnClick", "frames 2");
		Assert.Equal(5, UserManager.Instance.Choco);
		Assert.StartsWith("Error!!", Label("LbGetGiftNotice"));
		Assert.True(Active("NoMessage"));
		Assert.False(Active("BtGift/Notice"));
	}

	[Fact]
	public void SoundStaysOffAcrossStartsAndHowToPlayTurnsPages() {
		string folder = Start();
		// Sound is switched off from the options popup, and a restart on the same folder must keep
		// all three sound sources off.
		Run("send GameScene OnClickBtOption", "send GameScene OnClickBtSound");
		Assert.Equal("Off", Label("Sound/BtSound/Label"));
		Start(folder);
		Assert.False(Active("SoundBox/BgmSound"));
		Assert.False(Active("SoundBox/EffectSound"));
		Assert.False(Active("SoundBox/PlayerSound"));
		Run("send GameScene OnClickBtSound");
		Assert.True(Active("SoundBox/BgmSound"));

		// How-to-play starts on its first page, so the left button is disabled. Two right taps
		// reach the third page, where right is disabled and the sprite shown is ExplainList[2].
		Run("send GameScene OnClickBtHowToPlay");
		UIButton left = Host.Find("UIHowTo/BtLeft").GetComponent<UIButton>();
		UIButton right = Host.Find("UIHowTo/BtRight").GetComponent<UIButton>();
		Assert.False(left.isEnabled);
		Run("send UIHowTo OnClickBtRight", "send UIHowTo OnClickBtRight");
		Assert.True(left.isEnabled);
		Assert.False(right.isEnabled);
		Assert.Same(Host.Find("UIHowTo").GetComponent<UIHowToPlay>().ExplainList[2], Host.Find("UIHowTo/Explain").GetComponent<UI2DSprite>().sprite2D);
	}

	[Fact]
	public void TheBackKeyClosesWhatIsOpenPausesARunAndAsksBeforeLeaving() {
		string folder = Start();
		// On the menu the back key opens the exit popup and freezes time (timeScale 0). Pressing
		// it again closes the popup and sets timeScale back to 1.
		Run("send GameScene OnClickCloseHowToPlay", "key Escape", "frames 1");
		Assert.True(Active("PopUpExit"));
		Assert.Equal(0, Time.timeScale);
		Run("key Escape", "frames 1");
		Assert.False(Active("PopUpExit"));
		Assert.Equal(1, Time.timeScale);

		// The back key closes each screen.
		foreach (string screen in new[] { "UIHowTo OnClickBtHowToPlay", "UILanguage OnClickBtLanguage", "PopUpGift OnClickBtGift",
			"PopUpOption OnClickBtOption", "PopUpGooglePlay OnBtGooglePlayCallback", "UIShop OnBtShopCallback" }) {
			// Each entry holds the panel name and the GameScene message that opens it, separated
			// by one space. After each one the back key must hide the panel again.
			string[] words = screen.Split(' ');
			Run("open " + words[0], "send GameScene " + words[1], "key Escape", "frames 1");
			Assert.False(Active(words[0]));
		}
		Assert.False(Active("UIChoco"));
		Assert.True(Active("UIMenu"));

		Minion minion = GameManager.Instance.minion;
		// The back key pauses a running game. The jump press sent while paused is ignored, so the
		// minion stays in kRun.
		Run("send GameScene OnPlay", "key Escape", "frames 1", "send BtJump OnPress true");
		Assert.True(Active("PopUpPause"));
		Assert.Equal(Minion.State.kRun, minion.CurrentState);
		Run("key Escape", "frames 1");
		Assert.False(Active("PopUpPause"));
		// Closing the pause starts a countdown from 3. Frames are stepped until the timer hides,
		// but for at most ten seconds of real time, so a timer that never ends fails the
		// assertions instead of hanging.
		Assert.Equal("3", Label("PauseTimer/Label"));
		DateTime end = DateTime.UtcNow.AddSeconds(10);
		while (Active("PauseTimer") && DateTime.UtcNow < end) {
			Run("frames 1");
		}
		Assert.Equal(1, Time.timeScale);
		Run("send BtJump OnPress true");
		Assert.Equal(Minion.State.kJumping, minion.CurrentState);

		// The OS pause event must bring up the same pause popup as the back key.
		Run("send SystemManager OnApplicationPause true");
		Assert.True(Active("PopUpPause"));

		// The exit popup's Yes ends the program: no command after it is read.
		StringReader input = new StringReader("send GameScene OnPopUpExitYes\nrest\n");
		// Console output is silenced while Program.Main runs and then restored. Main reads its
		// commands from the StringReader and is run from the test's folder.
		TextWriter console = Console.Out;
		Console.SetIn(input);
		Console.SetOut(TextWriter.Null);
		Environment.CurrentDirectory = folder;
		Program.Main();
		Console.SetOut(console);
		Assert.Null(GameObject.Find("GameScene"));
		// The second line is still unread, which shows Main stopped after the Yes message.
		Assert.Equal("rest", input.ReadLine());
	}

	[Fact]
	public void GooglePlayOpensTheBoardsAndMoreAppsShowsWhileItsPageIsOpen() {
		Start();
		// Ending a run with 10 gives leaderboard and achievement values to print. Console output
		// is captured so the leaderboard and achievement screens can be checked by text.
		GameManager.Instance.GameOver(10, 0, 0, 0);
		Run("send GameScene OnBtGooglePlayCallback");
		Assert.True(Active("PopUpGooglePlay"));
		TextWriter console = Console.Out;
		StringWriter screen = new StringWriter();
		Console.SetOut(screen);
		Run("send GameScene OnBtLeaderCallback", "send GameScene OnBtAchivementCallback");
		Console.SetOut(console);
		Assert.Contains("leaderboard leaderboard_floor: ", screen.ToString());
		Assert.Contains("achievement score_reach_10: 100%", screen.ToString());

		// More Apps stays visible only while its page is open. The close command hides it.
		Run("send GameScene OnBtMoreCallback");
		Assert.True(Active("UIMoreApps"));
		Run("close MoreAppsPage");
		Assert.False(Active("UIMoreApps"));
	}

	[Fact]
	public void DropItemFollowsTheFloorRules() {
		Start();
		// The floor number picks the item: 3 gives Jewel1, 4 gives one of two jewels, and 1 gives
		// nothing.
		Assert.Equal("Jewel1", GameLevelManager.Instance.DropItem(3).name);
		Assert.Contains(GameLevelManager.Instance.DropItem(4).name, new[] { "Jewel2", "Jewel3" });
		Assert.Null(GameLevelManager.Instance.DropItem(1));
		// No follower is left to give before a run.
		Assert.Null(GameLevelManager.Instance.DropItem(5));
	}

	[Fact]
	public void TheMinionChangesStateOnlyAsTheRulesAllow() {
		Start();
		Minion minion = GameManager.Instance.minion;
		// A jump before play starts leaves the minion in kDoNothing.
		minion.OnBtJumpCallback(TouchPhase.Began, new Vector3());
		Assert.Equal(Minion.State.kDoNothing, minion.CurrentState);
		Run("send GameScene OnClickCloseHowToPlay", "send GameScene OnPlay", "send BtJump OnPress true", "rest", "frames 1", "hit Floor");
		Assert.Equal(Minion.State.kRun, minion.CurrentState);
		// Walking off a ledge is a fall, and a fall that stops is a death.
		minion.transform.position = minion.transform.position - new Vector3(0, 1);
		Run("frames 2");
		Assert.Equal(Minion.State.kDying, minion.CurrentState);
		// The death keeps an upward speed of 5. The single jump press in this run gives a
		// double-jump bonus of +0 on the result.
		Assert.Equal(5f, minion.rigidbody2D.velocity.y);
		Run("hit Floor", "frames 1");
		Assert.Equal("+0", Label("UIResult/DoubleJumpBonus"));
	}

	[Fact]
	public void OwnershipRulesHoldAndAnUnreadableSaveBecomesDefaults() {
		// A save that is not JSON, a sound value that is not a number, a record that is not base64.
		foreach (string save in new[] { "not json", "{\"Sound\":\"loud\"}", "{\"UserProperty\":\"AAEC%\"}" }) {
			string damaged = Directory.CreateTempSubdirectory().FullName;
			File.WriteAllText(Path.Combine(damaged, "PlayerPrefs.json"), save);
			Start(damaged);
			Assert.Equal(0, UserManager.Instance.Choco);
			Assert.True(OptionManager.Instance.SoundEnable);
			Assert.Equal(1, UserManager.Instance.CurrentNinja);
			Run("send GameScene OnClickCloseHowToPlay", "key Escape", "frames 1");
			Assert.True(Active("PopUpExit"));
		}

		string folder = Directory.CreateTempSubdirectory().FullName;
		// PlayerPrefs is opened on the file and the record is written before Start, so the game
		// reads it on its first load.
		PlayerPrefs.Open(Path.Combine(folder, "PlayerPrefs.json"));
		PlayerPrefs.SetString("UserProperty", Convert.ToBase64String(new byte[] { 1, 2, 3 }));
		Start(folder);
		Assert.Equal(new List<int> { 1 }, UserManager.Instance.NinjaList);
		// ChangeNinja refuses a character that is not owned. AddNinja succeeds once and returns
		// false for a duplicate, and id 0 is never owned.
		Assert.False(UserManager.Instance.ChangeNinja(5));
		Assert.True(UserManager.Instance.AddNinja(5));
		Assert.False(UserManager.Instance.AddNinja(5));
		Assert.False(UserManager.Instance.IsHaveNinja(0));
		// After the restart the list is 1 and 5 and 5 is current with no ChangeNinja call, so
		// adding a character also selects it, and both are saved.
		Start(folder);
		Assert.Equal(new List<int> { 1, 5 }, UserManager.Instance.NinjaList);
		Assert.Equal(5, UserManager.Instance.CurrentNinja);
	}
}
