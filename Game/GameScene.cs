/*
 * Drives the title, gameplay, result and popup UI of the scene. Awake looks up the panels under
 * "Anchor" by path, caches them and sets which start visible. OnPlay switches from the menu to
 * play, ApplyResult shows the result panel, and OnFloor returns to the menu. The back button and
 * application pause arrive through the callbacks registered in Awake; they choose what to close or
 * open from the cached objects' active states. The pause and exit popups pair SystemManager
 * Pause/Resume with showing and hiding the middle banner ad. Localized text is written by
 * UpdateText, which needs the label list built by InitLabelTextList.
 */
using UnityEngine;

using System.Text;
using System.Collections.Generic;

using PelbeLor;
using PelbeLor.Library.Unity;

public class GameScene : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs key whose presence means the how-to-play screen was already shown automatically
    /// on an earlier launch.
    /// </summary>
    private const string m_kTutorialKey = "Tutorial";

    /// <summary>
    /// Floor sprites indexed by map number in SetMap; a mapNum outside this array's length throws.
    /// </summary>
    public Sprite[] FloorSet;

    /// <summary>
    /// Menu buttons whose BoxColliders are turned off by OnPlay and back on by OnFloor; filled by
    /// InitButtonList.
    /// </summary>
    List<Transform> m_uiMenuButtonList;

    private GameObject m_uiMenu;
    private GameObject m_popUpPause;
    private GameObject m_popUpExit;
    private GameObject m_uiShop;
    private GameObject m_uiBtGamePause;
    private GameObject m_pauseTimer;
    private GameObject m_uiHowToPlay;
    private GameObject m_popUpOption;
    private GameObject m_popUpGooglePlay;
    private GameObject m_uiTitle;
    private GameObject m_uiChoco;
    private GameObject m_PopUpGift;
    private GameObject m_uiMoreApps;
    private GameObject m_gameLayer;
    private GameObject m_uiLanguage;
    private GameObject m_uiResult;
    private UIMinion m_uiMinion;
    private UIScore m_uiScore;

    public GameObject GameLayer { get { return m_gameLayer; } }
    public GameObject Result { get { return m_uiResult; } }
    public UIMinion uiMinion { get { return m_uiMinion; } }
    public UIScore uiScore { get { return m_uiScore; } }
    public UITweener GetGiftNotice { get { return m_getGiftNotice; } }
    public UILabel LbGetGiftNotice { get { return m_LbGetGiftNotice; } }

    /// <summary>
    /// Labels whose string key is their own GameObject name; built by InitLabelTextList and
    /// rewritten by UpdateText(Font).
    /// </summary>
    List<UILabel> m_labelList;

    private GameObject m_floorGame;
    private GameBackground m_mainBackground;
    /// <summary>
    /// The three renderers "bg0" to "bg2" under Floor/Game, all given the same sprite by SetMap.
    /// </summary>
    private SpriteRenderer[] m_floor;
    private Walls m_walls;
    private GameSceneCamera m_gameSceneCamera;
    private UITweener m_getGiftNotice;
    private UILabel m_LbGetGiftNotice;
    private UIGiftList m_giftList;
    /// <summary>
    /// Incremented once per ApplyResult call.
    /// </summary>
    private int m_gamePlayed;
    /// <summary>
    /// Set by OnBtShopCallback and cleared by onShopClosed or the back button;
    /// OnBackPressedCallback checks it before any other panel.
    /// </summary>
    private bool m_isOnShop;

    private void Awake() {
        // Both managers are created before any of their Instance members is used further down.
        GameManager.Create();
        SoundManager.Create();

        // A name or path not found under a transform gives null, so the .gameObject or
        // GetComponent call after it throws.
        Transform anchor = GameObject.Find("Anchor").transform;

        m_uiTitle = anchor.FindChild("UITitle").gameObject;
        m_uiTitle.SetActive(true);

        m_uiMenu = anchor.FindChild("UIMenu").gameObject;
        m_uiMinion = m_uiMenu.transform.FindChild("UIBottom/Book/Minion").GetComponent<UIMinion>();
        m_uiMenu.SetActive(true);
        // Must come after m_uiMenu is assigned, because the button paths are searched under it.
        InitButtonList();

        m_uiResult = anchor.FindChild("UIResult").gameObject;
        m_uiResult.SetActive(false);

        m_uiChoco = anchor.FindChild("UIChoco").gameObject;
        m_uiChoco.SetActive(false);
        m_uiScore = anchor.FindChild("UIScore").GetComponent<UIScore>();
        m_uiScore.Close();
        m_uiBtGamePause = anchor.FindChild("UIBtGamePause").gameObject;
        m_uiBtGamePause.SetActive(false);
        m_getGiftNotice = anchor.FindChild("UINoticeTop/GetGiftNotice").GetComponent<UITweener>();
        m_getGiftNotice.gameObject.SetActive(false);
        m_LbGetGiftNotice = m_getGiftNotice.transform.FindChild("GetGiftNotice/LbGetGiftNotice").GetComponent<UILabel>();

        m_popUpPause = anchor.FindChild("PopUpPause").gameObject;
        m_popUpPause.SetActive(false);
        m_popUpExit = anchor.FindChild("PopUpExit").gameObject;
        m_popUpExit.SetActive(false);
        m_popUpGooglePlay = anchor.FindChild("PopUpGooglePlay").gameObject;
        m_popUpGooglePlay.SetActive(false);
        m_popUpOption = anchor.FindChild("PopUpOption").gameObject;
        m_popUpOption.SetActive(false);
        m_uiShop = anchor.FindChild("UIShop").gameObject;
        m_uiShop.SetActive(false);
        m_uiLanguage = anchor.FindChild("UILanguage").gameObject;
        m_uiLanguage.SetActive(false);

        m_uiHowToPlay = anchor.FindChild("UIHowTo").gameObject;

        // The tutorial opens only when the key is absent; the key is written right away, so later
        // launches start with it hidden.
        m_uiHowToPlay.SetActive(!PlayerPrefs.HasKey(m_kTutorialKey));
        PlayerPrefs.SetInt(m_kTutorialKey, 1);

        // The gift popup is activated around Initialize so the list is set up with its hierarchy
        // active, then hidden again.
        m_PopUpGift = anchor.FindChild("PopUpGift").gameObject;
        m_PopUpGift.SetActive(true);
        m_giftList = m_PopUpGift.transform.FindChild("Tab/TapGift/Scroll View/Grid").GetComponent<UIGiftList>();
        m_giftList.Initialize();
        m_PopUpGift.SetActive(false);

        m_pauseTimer = anchor.FindChild("PauseTimer").gameObject;
        m_pauseTimer.SetActive(false);

        m_uiMoreApps = anchor.FindChild("UIMoreApps").gameObject;
        m_uiMoreApps.SetActive(false);

        m_gameSceneCamera = GameObject.Find("Main Camera").GetComponent<GameSceneCamera>();
        m_gameLayer = GameObject.Find("GameLayer");
        // GameLayer is found with GameObject.Find before being deactivated, since that lookup
        // skips inactive objects; the child lookup for Walls still works afterwards.
        m_gameLayer.SetActive(false);

        m_walls = m_gameLayer.transform.FindChild("Walls").GetComponent<Walls>();

        Transform floor = GameObject.Find("Floor").transform;
        m_mainBackground = floor.FindChild("Main").GetComponent<GameBackground>();
        m_floorGame = floor.FindChild("Game").gameObject;
        m_floor = new SpriteRenderer[3];

        for (int i = 0; i < m_floor.Length; i++) {
            m_floor[i] = m_floorGame.transform.FindChild("bg" + i).GetComponent<SpriteRenderer>();
        }

        m_floorGame.SetActive(false);
        m_mainBackground.gameObject.SetActive(true);

        // Must run after the result, option, exit, pause, Google Play and how-to panels are
        // cached, and before UpdateText walks m_labelList.
        InitLabelTextList();

        // The string storage is reloaded only when the saved language differs from the system
        // language; when they match it is used as loaded.
        int systemLanguage = Country.GetSystemLanguage();
        int savedLanguage = UserManager.Instance.CurrentLanguage;
        if (systemLanguage != savedLanguage) {
            DataManager.Instance.stringBagStorage.ReLoad(savedLanguage);
        }

        UpdateText();

        // Touch input stays off on the title and menu; OnPlay turns it on, and OnFloor and
        // OpenPopUpPause turn it off.
        TouchManager.Instance.isTouchEnabled = false;

        SystemManager.Instance.SetOnBackPressCallback(OnBackPressedCallback);
        SystemManager.Instance.SetOnApplicationPauseCallback(OnApplicationPauseCallback);

        SPASAdManager.Instance.SetDidCloseMoreAppsCallback(CloseMoreApps);
        SPASAdManager.Instance.SetDidDisplayMoreAppsCallback(OpenMoreApps);
        SoundManager.Instance.bgmSound.PlayTitle();
        GameManager.Instance.DisappearCharactor();

        SPASAdManager.Instance.ShowAdMobBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);

        Seltaria.SeltariaSDK.Instance.ShowNoticeView("main", false);
    }

    /// <summary>
    /// Switches from the menu to a running game: background and character appear, the title hides,
    /// score and pause button show, and the game layer activates before GameManager.StartGame is
    /// called.
    /// </summary>
    public void OnPlay() {
        m_gameSceneCamera.GameBackgroundAct();
        GameManager.Instance.AppearCharactor();
        m_mainBackground.DisappearMainBackground();
        m_uiTitle.SetActive(false);
        m_floorGame.SetActive(true);
        m_uiScore.Open();
        m_uiBtGamePause.SetActive(true);
        m_gameLayer.SetActive(true);

        // Disabling the menu colliders stops taps during play from reaching the menu buttons;
        // OnFloor re-enables them.
        foreach (var button in m_uiMenuButtonList) {
            button.GetComponent<BoxCollider>().enabled = false;
        }

        GameManager.Instance.StartGame();

        // Touch is enabled only after StartGame, so no input reaches the game before it has
        // started.
        TouchManager.Instance.isTouchEnabled = true;

        SoundManager.Instance.effectSound.PlayStart();
        SoundManager.Instance.bgmSound.PlayGame();
    }

    /// <summary>
    /// Returns from a finished game to the menu: hides score and character, tweens the top and
    /// bottom menu bars in, and restores the main background.
    /// </summary>
    public void OnFloor() {
        m_gameSceneCamera.GameBackgroundInAct();
        GameManager.Instance.DisappearCharactor();
        m_uiScore.Close();
        m_giftList.CheckNotice(false);
        // The two menu bars are looked up by path on every call instead of being cached.
        var uiTop = m_uiMenu.transform.FindChild("UITop").GetComponent<UITweener>();
        uiTop.PlayForward();
        var uiBottom = m_uiMenu.transform.FindChild("UIBottom").GetComponent<UITweener>();
        uiBottom.PlayForward();
        m_mainBackground.AppearMainBackground();
        m_floorGame.SetActive(false);

        foreach (var button in m_uiMenuButtonList) {
            button.GetComponent<BoxCollider>().enabled = true;
        }

        TouchManager.Instance.isTouchEnabled = false;

        SoundManager.Instance.bgmSound.PlayTitle();
    }

    /// <summary>
    /// Hides the game layer and pause button, then shows the result panel. The rescue bonus is
    /// follower times 10, so 3 followers show "+30". The best label shows UserManager.BestScore at
    /// the moment of the call.
    /// </summary>
    public void ApplyResult(GameResult result) {
        m_uiBtGamePause.SetActive(false);
        m_gameLayer.SetActive(false);
        m_uiResult.SetActive(true);
        var uiResult = m_uiResult.GetComponent<UITweener>();
        uiResult.PlayForward();
        m_uiResult.transform.Find("Score").GetComponent<UILabel>().text = result.score.ToString();
        m_uiResult.transform.Find("FloorScore").GetComponent<UILabel>().text = result.floor.ToString();
        m_uiResult.transform.Find("DoubleJumpBonus").GetComponent<UILabel>().text = "+" + result.jumpBonus.ToString();
        m_uiResult.transform.Find("RescueBonus").GetComponent<UILabel>().text = "+" + (result.follower * 10).ToString();
        m_uiResult.transform.Find("Best").GetComponent<UILabel>().text = UserManager.Instance.BestScore.ToString();

        // BestIcon is set in both branches so an icon left on from an earlier new best is turned
        // off.
        if (result.isNewBest) {
            m_uiResult.transform.FindChild("BestIcon").gameObject.SetActive(true);
        }
        else {
            m_uiResult.transform.FindChild("BestIcon").gameObject.SetActive(false);
        }

        m_gamePlayed++;
        m_giftList.ReLoadGift();

        Seltaria.SeltariaSDK.Instance.ShowNoticeView("result", false);
    }

    /// <summary>
    /// The order of checks sets the back button's priority: shop, then how-to, language and gift
    /// screens, then the pause, exit and option popups, then the running game (opens pause), then
    /// the Google Play popup, and with nothing open the exit popup. Since the game-layer check
    /// comes before the Google Play check, the latter only applies outside gameplay.
    /// </summary>
    public void OnBackPressedCallback() {
        if (m_isOnShop) {
            m_uiChoco.SetActive(false);
            // Playing the screen's own back button tween closes it the same way a tap on that
            // button would.
            m_uiShop.transform.FindChild("BtBack").GetComponent<UIPlayTween>().Play(true);
            m_uiMenu.transform.FindChild("UITop").GetComponent<UITweener>().PlayForward();
            m_uiMenu.transform.FindChild("UIBottom").GetComponent<UITweener>().PlayForward();
            m_uiMenu.SetActive(true);
            m_giftList.Close();
            m_isOnShop = false;
        }
        else if (m_uiHowToPlay.activeSelf) {
            m_uiHowToPlay.transform.FindChild("BtBack").GetComponent<UIPlayTween>().Play(true);
        }
        else if (m_uiLanguage.activeSelf) {
            m_uiLanguage.transform.FindChild("BtBack").GetComponent<UIPlayTween>().Play(true);
        }
        else if (m_PopUpGift.activeSelf) {
            m_PopUpGift.transform.FindChild("BtBack").GetComponent<UIPlayTween>().Play(true);
            m_getGiftNotice.gameObject.SetActive(false);
            m_giftList.Close();
        }
        else if (m_popUpPause.activeSelf) {
            // Resumes through the countdown timer rather than resuming immediately.
            this.OnPopupPauseResume();
        }
        else if (m_popUpExit.activeSelf) {
            this.ClosePopUpExit();
        }
        else if (m_popUpOption.activeSelf) {
            this.OnClickBtCloseOption();
        }
        else if (m_gameLayer.activeSelf) {
            this.OpenPopUpPause();
        }
        else if (m_popUpGooglePlay.activeSelf) {
            this.OnClickBtCloseGooglePlay();
        }
        else {
            this.OpenPopUpExit();
        }
    }

    /// <summary>
    /// Outside gameplay this does nothing. During play, an open exit popup is swapped for the pause
    /// popup, and otherwise the pause popup opens unless it is already showing.
    /// </summary>
    public void OnApplicationPauseCallback() {
        if (m_gameLayer.activeSelf) {
            if (m_popUpExit.activeSelf) {
                this.ClosePopUpExit();
                // ClosePopUpExit resumes the system, and OpenPopUpPause then pauses it again at
                // once.
                this.OpenPopUpPause();
            }
            else if (!m_popUpPause.activeSelf) {
                this.OpenPopUpPause();
            }
        }
    }

    /// <summary>
    /// Pauses the system, hides any pause countdown already running, disables touch and shows the
    /// middle banner with the popup.
    /// </summary>
    public void OpenPopUpPause() {
        SystemManager.Instance.Pause();

        m_pauseTimer.SetActive(false);
        TouchManager.Instance.isTouchEnabled = false;

        m_popUpPause.SetActive(true);

        SPASAdManager.Instance.ShowAdMobMiddleBanner();
    }

    public void ClosePopUpPause() {
        SPASAdManager.Instance.HideAdMobMiddleBanner();

        m_popUpPause.SetActive(false);
    }

    /// <summary>
    /// Unlike OnPopUpPauseStop, this does not call SystemManager.Resume; it starts the pause timer
    /// instead.
    /// </summary>
    public void OnPopupPauseResume() {
        this.ClosePopUpPause();
        m_pauseTimer.SetActive(true);
        m_pauseTimer.GetComponent<UIPauseTimer>().StartTimer();
    }

    /// <summary>
    /// Resumes the system at once without the countdown; touch is not re-enabled here.
    /// </summary>
    public void OnPopUpPauseStop() {
        this.ClosePopUpPause();
        SystemManager.Instance.Resume();
    }

    /// <summary>
    /// The exit popup also pauses the system, and ClosePopUpExit undoes this with Resume.
    /// </summary>
    public void OpenPopUpExit() {
        m_popUpExit.SetActive(true);

        SystemManager.Instance.Pause();

        SPASAdManager.Instance.ShowAdMobMiddleBanner();
    }

    /// <summary>
    /// Hides the banner, resumes the system, then hides the popup.
    /// </summary>
    public void ClosePopUpExit() {
        SPASAdManager.Instance.HideAdMobMiddleBanner();

        SystemManager.Instance.Resume();

        m_popUpExit.SetActive(false);
    }

    public void OnPopUpExitYes() {
        SystemManager.Instance.Quit();
    }

    /// <summary>
    /// Activates the gift popup, plays its open tween and refreshes the list's content.
    /// </summary>
    public void OnClickBtGift() {
        m_PopUpGift.SetActive(true);
        m_PopUpGift.GetComponent<UITweener>().PlayForward();
        m_giftList.Refresh();
    }

    /// <summary>
    /// Hides the gift notice and closes the list before hiding the popup, matching the back-button
    /// path for this popup.
    /// </summary>
    public void OnClickPopUpGiftClose() {
        m_getGiftNotice.gameObject.SetActive(false);
        m_giftList.Close();
        m_PopUpGift.SetActive(false);
    }

    public void OnClickBtHowToPlay() {
        m_uiHowToPlay.SetActive(true);
        m_uiHowToPlay.GetComponent<UITweener>().PlayForward();
    }

    public void OnClickCloseHowToPlay() {
        m_uiHowToPlay.SetActive(false);
    }

    public void OnClickBtLanguage() {
        m_uiLanguage.SetActive(true);
        m_uiLanguage.GetComponent<UITweener>().PlayForward();
    }

    /// <summary>
    /// Text is refreshed on close, so a language picked on this screen shows up in the labels.
    /// </summary>
    public void OnClickBtLanguageClose() {
        m_uiLanguage.SetActive(false);

        this.UpdateText();
    }

    /// <summary>
    /// Marks the shop as open for the back button and shows the UIChoco panel; m_uiShop itself is
    /// not activated here.
    /// </summary>
    public void OnBtShopCallback() {
        m_isOnShop = true;
        m_uiChoco.SetActive(true);
        ShopItemMinion.UpdateShopItems();
    }

    public void onShopClosed() {
        m_isOnShop = false;
        m_uiChoco.SetActive(false);
        m_uiShop.SetActive(false);
    }

    /// <summary>
    /// Text is refreshed each time the options popup opens, so its labels match the current
    /// language and sound state.
    /// </summary>
    public void OnClickBtOption() {
        m_popUpOption.SetActive(true);
        this.UpdateText();
    }

    public void OnClickBtCloseOption() {
        m_popUpOption.SetActive(false);
    }

    public void OnBtGooglePlayCallback() {
        m_popUpGooglePlay.SetActive(true);
    }

    public void OnClickBtCloseGooglePlay() {
        m_popUpGooglePlay.SetActive(false);
    }

    public void OnBtLeaderCallback() {
        GameServiceManager.Instance.ShowLeaderBoardsUI();
    }

    public void OnBtAchivementCallback() {
        GameServiceManager.Instance.ShowAchivmentsUI();
    }

    public void OnBtMoreCallback() {
        SPASAdManager.Instance.ShowChartBoostMoreApps();
    }

    /// <summary>
    /// Chartboost more-apps callbacks, registered in Awake, show or hide the overlay; the location
    /// argument is ignored.
    /// </summary>
    public void CloseMoreApps(ChartboostSDK.CBLocation location) {
        m_uiMoreApps.SetActive(false);
    }

    public void OpenMoreApps(ChartboostSDK.CBLocation location) {
        m_uiMoreApps.SetActive(true);
    }

    /// <summary>
    /// Toggles sound and then rewrites only the two sound labels, using the current language's
    /// font.
    /// </summary>
    public void OnClickBtSound() {
        OptionManager.Instance.ToggleSound();

        int language = UserManager.Instance.CurrentLanguage;

        Font font = FontManager.Instance.GetFont(language);

        UpdateSoundText(font);
    }

    /// <summary>
    /// Resolves the font for the current language once and passes it to both the sound-label and
    /// general label updates.
    /// </summary>
    public void UpdateText() {
        int language = UserManager.Instance.CurrentLanguage;

        Font font = FontManager.Instance.GetFont(language);

        UpdateSoundText(font);
        UpdateText(font);
    }

    /// <summary>
    /// The button label reads key "SoundOn" or "SoundOff" depending on OptionManager.SoundEnable at
    /// the time of the call.
    /// </summary>
    public void UpdateSoundText(Font font) {
        Transform soundTr = m_popUpOption.transform.FindChild("Sound");

        UILabel label = soundTr.FindChild("Label").GetComponent<UILabel>();
        label.text = DataManager.Instance.stringBagStorage.GetString("SoundText");
        label.trueTypeFont = font;

        string key = "Sound" + (OptionManager.Instance.SoundEnable ? "On" : "Off");

        UILabel labelBtSound = soundTr.FindChild("BtSound/Label").GetComponent<UILabel>();
        labelBtSound.text = DataManager.Instance.stringBagStorage.GetString(key);
        labelBtSound.trueTypeFont = font;
    }

    /// <summary>
    /// Sets text and font in three passes: the cached labels keyed by their own names, the shop's
    /// minion names and nicknames, and the options language button.
    /// </summary>
    public void UpdateText(Font font) {
        foreach (var item in m_labelList) {
            item.text = DataManager.Instance.stringBagStorage.GetString(item.name);
            item.trueTypeFont = font;
        }

        // Shop items are named Item1 to Item42, a fixed range; each id is mapped to a real id, so
        // for id 5 the keys become "cha." + GetRealId(5) + ".name" and ".nickName".
        for (int id = 1; id <= 42; ++id) {
            Transform itemTr = m_uiShop.transform.FindChild("Tab/TabNinja/Scroll View/Grid/Item" + id);

            string realId = DataManager.Instance.minionStorage.GetRealId(id);

            UILabel labelName = itemTr.FindChild("Name").GetComponent<UILabel>();
            labelName.text = DataManager.Instance.stringBagStorage.GetString("cha." + realId + ".name");
            labelName.trueTypeFont = font;

            UILabel labelNickName = itemTr.FindChild("NickName").GetComponent<UILabel>();
            labelNickName.text = DataManager.Instance.stringBagStorage.GetString("cha." + realId + ".nickName");
            labelNickName.trueTypeFont = font;
        }

        UILabel labelBtLanguage = m_popUpOption.transform.FindChild("Language/BtLanguage/Label").GetComponent<UILabel>();

        int language = UserManager.Instance.CurrentLanguage;
        // The language index is converted to a string key, whose translated string becomes the
        // button label.
        string key = Country.GetLanguage(language);

        labelBtLanguage.text = DataManager.Instance.stringBagStorage.GetString(key);
        labelBtLanguage.trueTypeFont = font;
    }

    /// <summary>
    /// Collects the fixed labels on the result panel and the popups so UpdateText can translate
    /// them by name; it must run after those panels are cached in Awake.
    /// </summary>
    public void InitLabelTextList() {
        UILabel labelScoreText = m_uiResult.transform.FindChild("ScoreText").GetComponent<UILabel>();
        UILabel labelFloorScoreText = m_uiResult.transform.FindChild("FloorScoreText").GetComponent<UILabel>();
        UILabel labelDJB = m_uiResult.transform.FindChild("DoubleJumpBonusText").GetComponent<UILabel>();
        UILabel labelRB = m_uiResult.transform.FindChild("RescueBonusText").GetComponent<UILabel>();
        UILabel labelBT = m_uiResult.transform.FindChild("BestText").GetComponent<UILabel>();
        UILabel labelBtOptionClose = m_popUpOption.transform.FindChild("BtClose/Close").GetComponent<UILabel>();
        UILabel labelBtGooglePlayClose = m_popUpGooglePlay.transform.FindChild("BtClose/Close").GetComponent<UILabel>();
        UILabel labelNo = m_popUpExit.transform.FindChild("BtNo/No").GetComponent<UILabel>();
        UILabel labelYes = m_popUpExit.transform.FindChild("BtYes/Yes").GetComponent<UILabel>();
        UILabel labelResume = m_popUpPause.transform.FindChild("BtResume/Resume").GetComponent<UILabel>();
        UILabel labelStop = m_popUpPause.transform.FindChild("BtStop/Stop").GetComponent<UILabel>();
        UILabel labelPrew = m_uiHowToPlay.transform.FindChild("BtLeft/Prew").GetComponent<UILabel>();
        UILabel labelNext = m_uiHowToPlay.transform.FindChild("BtRight/Next").GetComponent<UILabel>();

        Transform leaderboard = m_popUpGooglePlay.transform.FindChild("Leaderboard");
        Transform achievements = m_popUpGooglePlay.transform.FindChild("Achievements");

        UILabel labelBtLeaderboard = leaderboard.FindChild("LeaderBoardText").GetComponent<UILabel>();
        UILabel labelLeaderGo = leaderboard.FindChild("BtLeaderboard/Go").GetComponent<UILabel>();
        UILabel labelBtAchievements = achievements.FindChild("AchievementsText").GetComponent<UILabel>();
        UILabel labelAchievementsGo = achievements.FindChild("BtAchievements/Go").GetComponent<UILabel>();

        Transform language = m_popUpOption.transform.FindChild("Language");

        UILabel labelBtLanguage = language.FindChild("LanguageText").GetComponent<UILabel>();

        Transform htp = m_popUpOption.transform.FindChild("HowToPlay");

        UILabel labelBtHowToPlay = htp.FindChild("HowToPlayText").GetComponent<UILabel>();
        UILabel labelHTPGo = htp.FindChild("BtHowToPlay/Go").GetComponent<UILabel>();

        m_labelList = new List<UILabel>();
        m_labelList.Add(labelScoreText);
        m_labelList.Add(labelFloorScoreText);
        m_labelList.Add(labelDJB);
        m_labelList.Add(labelRB);
        m_labelList.Add(labelBT);
        m_labelList.Add(labelBtOptionClose);
        m_labelList.Add(labelBtGooglePlayClose);
        m_labelList.Add(labelNo);
        m_labelList.Add(labelYes);
        m_labelList.Add(labelResume);
        m_labelList.Add(labelStop);
        m_labelList.Add(labelPrew);
        m_labelList.Add(labelNext);
        m_labelList.Add(labelBtLeaderboard);
        m_labelList.Add(labelLeaderGo);
        m_labelList.Add(labelBtAchievements);
        m_labelList.Add(labelAchievementsGo);
        m_labelList.Add(labelBtLanguage);
        m_labelList.Add(labelBtHowToPlay);
        m_labelList.Add(labelHTPGo);
    }

    /// <summary>
    /// Gives all three floor tiles the sprite FloorSet[mapNum] and passes the same number to the
    /// walls.
    /// </summary>
    public void SetMap(int mapNum) {
        for (int i = 0; i < m_floor.Length; i++) {
            m_floor[i].sprite = FloorSet[mapNum];
        }
        m_walls.MapNum = mapNum;
    }

    /// <summary>
    /// Caches six menu buttons by path; a wrong path adds null, which then throws when OnPlay or
    /// OnFloor reads its collider.
    /// </summary>
    public void InitButtonList() {
        m_uiMenuButtonList = new List<Transform>();
        m_uiMenuButtonList.Add(m_uiMenu.transform.FindChild("UIBottom/Book/BtMore"));
        m_uiMenuButtonList.Add(m_uiMenu.transform.FindChild("UIBottom/Book/BtShop"));
        m_uiMenuButtonList.Add(m_uiMenu.transform.FindChild("UIBottom/UIBottomRight/BtGift"));
        m_uiMenuButtonList.Add(m_uiMenu.transform.FindChild("UIBottom/Book/BtStart"));
        m_uiMenuButtonList.Add(m_uiMenu.transform.FindChild("UITop/UITopRight/BtOption"));
        m_uiMenuButtonList.Add(m_uiMenu.transform.FindChild("UITop/UITopLeft/BtGooglePlay"));
    }
}
