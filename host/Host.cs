/*
 * Builds in code the object trees of the Loading and GameScene2 levels and the prefabs they load,
 * registering each level with Application and each prefab with Resources. It then loads Loading
 * and runs frames until a GameScene object exists. Make creates objects from slash-separated paths
 * and reuses any made since the last level build. Run parses text commands that run frames, press
 * keys, list labels, send messages, toggle objects or fake a Minion collision. Find resolves a
 * path suffix over all objects, so commands can name objects briefly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: builds the two levels and the prefabs that the scene and prefab
/// assets would hold, runs frames, and carries out one command a line.
/// </summary>
public static class Host {
	/// <summary>
	/// Holds the objects made during the current level build, keyed by full path; each build clears
	/// it, so the other level's paths are made anew.
	/// </summary>
	static Dictionary<string, GameObject> s_made = new Dictionary<string, GameObject>();

	/// <summary>
	/// PlayerPrefs.json, and Seltaria.json unless SELTARIA_STATE names another file, sit in the folder.
	/// </summary>
	public static void Start(string folder) {
		// hasQuit is cleared right after Quit, so Program's input loop, which stops once hasQuit
		// is true, starts out running.
		Application.Quit();
		Application.hasQuit = false;
		PlayerPrefs.Open(Path.Combine(folder, "PlayerPrefs.json"));
		// A SELTARIA_STATE that is already set is kept; it is pointed at Seltaria.json in the
		// folder only when it is unset.
		Environment.SetEnvironmentVariable("SELTARIA_STATE", Environment.GetEnvironmentVariable("SELTARIA_STATE") ?? Path.Combine(folder, "Seltaria.json"));
		Application.AddLevel("Loading", BuildLoading);
		Application.AddLevel("GameScene2", BuildGameScene);
		Application.LoadLevel("Loading");
		// Waits at most 1000 frames for the object named GameScene, which BuildGameScene makes; if
		// it never appears, Start returns anyway.
		for (int frame = 0; frame < 1000 && GameObject.Find("GameScene") == null; frame++) {
			Application.RunFrame();
		}
	}

	/// <summary>
	/// Missing parents are built first by recursion: Make("A/B/C") makes A, then B under A, then C
	/// under A/B, each named by its last segment. Components are added on every call, even when the
	/// object already exists, so a second call with the same type adds that type again.
	/// </summary>
	static GameObject Make(string path, params Type[] components) {
		GameObject made;
		if (!s_made.TryGetValue(path, out made)) {
			// A path with no slash gives -1, so Substring(0) keeps the whole path as the name and
			// the object stays at the root.
			int slash = path.LastIndexOf('/');
			made = s_made[path] = new GameObject(path.Substring(slash + 1));
			if (slash >= 0) {
				made.transform.parent = Make(path.Substring(0, slash)).transform;
			}
		}
		foreach (Type component in components) {
			made.AddComponent(component);
		}
		return made;
	}

	/// <summary>
	/// The tag is set after the components, on the object shared with every other Make of the same
	/// path.
	/// </summary>
	static GameObject Make(string path, string tag, params Type[] components) {
		GameObject made = Make(path, components);
		made.tag = tag;
		return made;
	}

	/// <summary>
	/// Adds a UILabel at each parent/name path. For example, parent "Anchor/PopUpExit" and name
	/// "BtNo/No" give Anchor/PopUpExit/BtNo/No, and BtNo is made bare if it is new.
	/// </summary>
	static void Labels(string parent, params string[] names) {
		foreach (string name in names) {
			Make(parent + "/" + name, typeof(UILabel));
		}
	}

	/// <summary>
	/// The screen's back button, whose tween ends in the GameScene method that closes the screen.
	/// </summary>
	static void Back(string screen, string method) {
		UIPlayTween tween = Make(screen + "/BtBack", typeof(UIPlayTween)).GetComponent<UIPlayTween>();
		// Make("GameScene") returns the GameScene object already built in this build, so Back must
		// run after that object is made; called earlier, it would create a bare object with no
		// GameScene component.
		tween.eventReceiver = Make("GameScene");
		tween.callWhenFinished = method;
	}

	/// <summary>
	/// Each call makes new Sprite objects named blank; for example, Blank(4) gives an array of
	/// four.
	/// </summary>
	static Sprite[] Blank(int count) {
		return Enumerable.Range(0, count).Select(i => new Sprite { name = "blank" }).ToArray();
	}

	static void BuildLoading() {
		// Clearing lets this level's paths make new objects instead of reusing ones from an
		// earlier load.
		s_made.Clear();
		Make("LoadingScene", typeof(LoadingScene));
		Make("UICenter/ProgressBar/Box");
		Make("UICenter/Loading/0");
	}

	static void BuildGameScene() {
		s_made.Clear();
		// GameScene is made first, because Back reads it from s_made.
		Make("GameScene", typeof(GameScene)).GetComponent<GameScene>().FloorSet = Blank(4);
		Make("SoundBox/BgmSound", typeof(AudioSource), typeof(BgmSound));
		Make("SoundBox/EffectSound", typeof(AudioSource), typeof(EffectSound));
		Make("SoundBox/PlayerSound", typeof(AudioSource), typeof(PlayerSound));

		Make("Wall", typeof(Wall));
		Make("Wall/Guide");
		Make("Wall/Cloud_Left/bg_object00", typeof(SpriteRenderer));
		Make("Wall/Cloud_Right/bg_object00", typeof(SpriteRenderer));
		Make("Wall/BackgroundObj", typeof(SpriteRenderer));
		Make("Wall/ScoreZone", "ScoreZone", typeof(Collider2D));
		Walls walls = Make("GameLayer/Walls", typeof(Walls)).GetComponent<Walls>();
		// The Wall tree built above is registered as the Prefabs/Wall prefab, and Walls.Wall holds
		// what AddPrefab returns for it.
		walls.Wall = Resources.AddPrefab("Prefabs/Wall", Make("Wall"));
		walls.CloudSet = Blank(4);
		// The chained assignment gives all four background sets one shared two-sprite array.
		walls.BackgroundObjSet0 = walls.BackgroundObjSet1 = walls.BackgroundObjSet2 = walls.BackgroundObjSet3 = Blank(2);
		int[] coins = { 1, 5, 20 };
		for (int jewel = 1; jewel <= 3; jewel++) {
			// coins[jewel - 1] gives Jewel1 a coin value of 1, Jewel2 a value of 5 and Jewel3 a
			// value of 20.
			Make("Jewel" + jewel, "Coin", typeof(Jewel), typeof(Animator), typeof(Collider2D)).GetComponent<Jewel>().coin = coins[jewel - 1];
			// Make returns the cached object just built, so the registered prefab keeps its tag
			// and components.
			Resources.AddPrefab("Prefabs/Jewel" + jewel, Make("Jewel" + jewel));
		}
		Resources.AddPrefab("Prefabs/MinionWood", Make("MinionWood", typeof(MinionEgg), typeof(Animator), typeof(Collider2D)));
		for (int id = 1; id <= 42; id++) {
			// Ids are zero-padded to two digits; for example, id 7 gives "Altas/07_Dance".
			Resources.AddPrefab("Altas/" + id.ToString("00") + "_Dance", Make(id.ToString("00") + "_Dance", typeof(UIAtlas)));
		}

		// Tagged Minion; Run looks this object up by the name "Minion" on every command.
		Minion minion = Make("Minion", "Minion", typeof(Animator), typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Collider2D), typeof(Minion)).GetComponent<Minion>();
		Make("Minion/Dust");
		minion.m_explosion = Resources.AddPrefab("Prefabs/Explosion", Make("Explosion", typeof(Explosion), typeof(AnimationFunction), typeof(Animator)));
		minion.Follower = Resources.AddPrefab("Prefabs/Follower", Make("Follower", typeof(FollowerMinion), typeof(Animator), typeof(SpriteRenderer)));

		Make("Main Camera", "MainCamera", typeof(Camera), typeof(GameSceneCamera)).GetComponent<GameSceneCamera>().BackgroundSet = Blank(4);
		Make("Main Camera/Deadline", "Deadline", typeof(Collider2D));
		Make("Floor", "Floor", typeof(Collider2D));
		Make("Floor/Main", typeof(GameBackground));
		Make("Floor/Game");
		for (int i = 0; i < 3; i++) {
			Make("Main Camera/Background/bg" + i, typeof(SpriteRenderer));
			// Only the Main floor backgrounds get a sprite; the camera's and the Game floor's
			// start with none.
			Make("Floor/Main/bg" + i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = Blank(1)[0];
			Make("Floor/Game/bg" + i, typeof(SpriteRenderer));
		}

		Make("Anchor/UITitle");
		Make("Anchor/BtJump");
		Make("Anchor/UIMenu/UITop", typeof(UITweener));
		Make("Anchor/UIMenu/UITop/UITopRight/BtOption", typeof(BoxCollider));
		Make("Anchor/UIMenu/UITop/UITopLeft/BtGooglePlay", typeof(BoxCollider), typeof(UI2DSprite), typeof(BtGooglePlay));
		Make("Anchor/UIMenu/UIBottom", typeof(UITweener));
		Make("Anchor/UIMenu/UIBottom/Book/Minion", typeof(UISprite), typeof(UISpriteAnimation), typeof(UIMinion));
		Make("Anchor/UIMenu/UIBottom/Book/BtMore", typeof(BoxCollider));
		Make("Anchor/UIMenu/UIBottom/Book/BtStart", typeof(BoxCollider));
		Make("Anchor/UIMenu/UIBottom/Book/BtShop/Notice", typeof(NoticeAnim));
		Make("Anchor/UIMenu/UIBottom/Book/BtShop/Label", typeof(UILabel));
		// The Label and Notice children are made before BtShop gets its components, so they
		// already exist when those components are added.
		Make("Anchor/UIMenu/UIBottom/Book/BtShop", typeof(BoxCollider), typeof(BtShopNotice), typeof(UIBtLabel));
		Make("Anchor/UIMenu/UIBottom/UIBottomRight/BtGift/Notice", typeof(NoticeAnim));
		Make("Anchor/UIMenu/UIBottom/UIBottomRight/BtGift", typeof(BoxCollider));

		// The same order holds here: the result labels exist before UIResult gets its UITweener.
		Labels("Anchor/UIResult", "Score", "FloorScore", "DoubleJumpBonus", "RescueBonus", "Best", "ScoreText", "FloorScoreText", "DoubleJumpBonusText", "RescueBonusText", "BestText", "BtRetry/LabelRetry");
		Make("Anchor/UIResult", typeof(UITweener));
		Make("Anchor/UIResult/BestIcon");
		Make("Anchor/UIResult/BtRetry", typeof(UIRetry));
		Make("Anchor/UIChoco/Candy", typeof(UILabel), typeof(UICandy));
		Make("Anchor/UIScore/LbScore", typeof(UILabel));
		Make("Anchor/UIScore", typeof(UIScore));
		Make("Anchor/UIBtGamePause");
		Make("Anchor/UINoticeTop/GetGiftNotice", typeof(UITweener));
		Make("Anchor/UINoticeTop/GetGiftNotice/GetGiftNotice/LbGetGiftNotice", typeof(UILabel));
		Make("Anchor/PauseTimer/Label", typeof(UILabel));
		Make("Anchor/PauseTimer", typeof(UIPauseTimer));
		Make("Anchor/UIMoreApps");

		Labels("Anchor/PopUpPause", "BtResume/Resume", "BtStop/Stop");
		Labels("Anchor/PopUpExit", "BtNo/No", "BtYes/Yes");
		Labels("Anchor/PopUpGooglePlay", "BtClose/Close", "Leaderboard/LeaderBoardText", "Leaderboard/BtLeaderboard/Go", "Achievements/AchievementsText", "Achievements/BtAchievements/Go");
		Labels("Anchor/PopUpOption", "BtClose/Close", "Sound/Label", "Sound/BtSound/Label", "Language/LanguageText", "Language/BtLanguage/Label", "HowToPlay/HowToPlayText", "HowToPlay/BtHowToPlay/Go");

		Make("Anchor/UIHowTo/BtLeft/Prew", typeof(UILabel));
		Make("Anchor/UIHowTo/BtRight/Next", typeof(UILabel));
		Make("Anchor/UIHowTo/BtLeft", typeof(UIButton));
		Make("Anchor/UIHowTo/BtRight", typeof(UIButton));
		Make("Anchor/UIHowTo/Explain", typeof(UI2DSprite));
		Back("Anchor/UIHowTo", "OnClickCloseHowToPlay");
		// ExplainList gets three blank sprites.
		Make("Anchor/UIHowTo", typeof(UITweener), typeof(UIHowToPlay)).GetComponent<UIHowToPlay>().ExplainList = Blank(3);

		Back("Anchor/UIShop", "onShopClosed");
		Make("Anchor/UIShop/Tab/TabNinja/Scroll View", typeof(UIPanel));
		// Forty-two shop items are made, one for each currentMinionId from 1 to 42, the same ids
		// as the 42 atlases registered above.
		for (int id = 1; id <= 42; id++) {
			string item = "Anchor/UIShop/Tab/TabNinja/Scroll View/Grid/Item" + id;
			Labels(item, "Name", "NickName", "BtSelect/Price");
			Make(item + "/BtSelect", typeof(UI2DSprite), typeof(UIButton));
			Make(item + "/BtSelect/Coin");
			Make(item + "/BtSelect/TapHere");
			Make(item + "/Icon", typeof(UI2DSprite));
			Make(item, typeof(ShopItemMinion)).GetComponent<ShopItemMinion>().currentMinionId = id;
		}

		Make("Anchor/UILanguage", typeof(UITweener));
		Back("Anchor/UILanguage", "OnClickBtLanguageClose");
		Make("Anchor/UILanguage/Scroll View", typeof(UIPanel));
		// Seven language options are made, with LanguageID 0 to 6.
		for (int id = 0; id <= 6; id++) {
			string option = "Anchor/UILanguage/Scroll View/Grid/Language" + id;
			Labels(option, "Name", "BtSelect/Select");
			Make(option + "/BtSelect", typeof(UI2DSprite), typeof(UIButton));
			Make(option, typeof(LanguageOption)).GetComponent<LanguageOption>().LanguageID = id;
		}

		// UIGift at the root is the gift row template; its labels are made here, and it is
		// registered below as Prefabs/UIGift for the list's UIGift field.
		Labels("UIGift", "Name", "Message", "BtCoin/Count");
		Make("Anchor/PopUpGift", typeof(UITweener));
		Back("Anchor/PopUpGift", "OnClickPopUpGiftClose");
		Make("Anchor/PopUpGift/Tab/Layout/NoMessage", typeof(UILabel));
		Make("Anchor/PopUpGift/Tab/TapGift/Scroll View", typeof(UIScrollView), typeof(UIPanel));
		Make("Anchor/PopUpGift/Tab/TapGift/Scroll View/Grid", typeof(UIGrid), typeof(UIGiftList)).GetComponent<UIGiftList>().UIGift = Resources.AddPrefab("Prefabs/UIGift", Make("UIGift", typeof(UIGift)));
	}

	public static string PathOf(GameObject go) {
		// Joins names from the root down; for example, Count under BtCoin under UIGift gives
		// UIGift/BtCoin/Count.
		return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
	}

	/// <summary>
	/// The object whose path ends with the given one; an active one first, and one whose collider can
	/// still be met.
	/// </summary>
	public static GameObject Find(string path) {
		// Matches only whole segments, because both sides get a leading slash: "BtBack" matches
		// Anchor/UIShop/BtBack but not Anchor/XBtBack.
		return Resources.FindObjectsOfTypeAll<GameObject>()
			.Where(go => ("/" + PathOf(go)).EndsWith("/" + path))
			.OrderByDescending(go => go.activeInHierarchy && go.GetComponent<Collider2D>()?.enabled != false)
			.FirstOrDefault();
	}

	static object Argument(string text) {
		bool flag;
		int number;
		// Tries bool, then int, and otherwise keeps the text: "true" gives true, "12" gives 12,
		// and "abc" stays a string.
		return bool.TryParse(text, out flag) ? flag : int.TryParse(text, out number) ? number : (object)text;
	}

	/// <summary>
	/// Carries out one command and says what it did.
	/// </summary>
	public static string Run(string line) {
		// Runs of spaces count as a single separator.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return "";
		}
		// This is looked up before any command runs; rest and hit both need it to exist.
		GameObject minion = GameObject.Find("Minion");
		switch (words[0]) {
		case "frames":
			// The count is parsed again on every pass, so the command needs a second word that is
			// a number.
			for (int frame = 0; frame < int.Parse(words[1]); frame++) {
				Application.RunFrame();
			}
			return "ran " + words[1] + " frames";
		case "rest":
			minion.GetComponent<Rigidbody2D>().velocity = new Vector2();
			return "the Minion is at rest";
		case "key":
			// Enum.Parse matches the KeyCode name exactly; "key Escape" gives the key that
			// SystemManager.Update checks for the back callback.
			Input.PressKey(Enum.Parse<KeyCode>(words[1]));
			return "key " + words[1] + " goes down next frame";
		case "show":
			// Lists every UILabel that FindObjectsOfType returns as "path: text", one per line.
			return string.Join("\n", UnityEngine.Object.FindObjectsOfType<UILabel>().Select(label => PathOf(label.gameObject) + ": " + label.text));
		}
		// Every command below needs an object, found by suffix through Find.
		GameObject target = words.Length > 1 ? Find(words[1]) : null;
		if (target == null) {
			// With no second word the reply reads "no object named (command)", and an unknown
			// command with no object ends here too.
			return "no object " + (words.Length > 1 ? words[1] : "named") + " (" + words[0] + ")";
		}
		switch (words[0]) {
		case "send":
			// words[2] names the method and must be present; an optional fourth word becomes the
			// argument through Argument, so "send X M 3" passes the int 3.
			target.SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
			return "sent " + words[2] + " to " + PathOf(target);
		case "open":
		case "close":
			target.SetActive(words[0] == "open");
			return (words[0] == "open" ? "opened " : "closed ") + PathOf(target);
		case "hit":
			// Each side gets OnTriggerEnter2D with the other's collider, the Minion first, the
			// same pair of messages a 2D trigger contact would send to both objects.
			minion.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
			target.SendMessage("OnTriggerEnter2D", minion.GetComponent<Collider2D>());
			return "the Minion met " + PathOf(target);
		}
		// Only a name outside both switches gets here, and only after its object was found.
		return "unknown command " + words[0];
	}
}
