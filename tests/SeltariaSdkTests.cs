/*
 * Tests the SDK's account, gift, cash, friend, terms and platform calls against a JSON state file
 * seeded by each test. Start writes the seed, points SELTARIA_STATE at it, gives the singleton a
 * new SeltariaSDKNativeLibraryShared and calls InitSDK. Calls made between frames only queue their
 * answers. Frame runs one frame and returns the callback log in order, so each assertion lists
 * every answer since the previous Frame. Has checks the raw file text, so it depends on the exact
 * key order and formatting written there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Seltaria;
using Seltaria.Callback;
using Seltaria.Callback.Facebook;
using Seltaria.Callback.Kakao;
using Seltaria.Internal;
using UnityEngine;
using Xunit;

/// <summary>
/// The SDK through SeltariaSDK.Instance over the native stand-in, each test on its own seeded state
/// file. Callbacks log what reached them; answers arrive only when a frame runs.
/// </summary>
public class SeltariaSdkTests : IDisposable
{
	/// <summary>
	/// The same singleton serves every test. Only its native library and its state file change
	/// between tests.
	/// </summary>
	SeltariaSDK _sdk = SeltariaSDK.Instance;
	List<string> _log = new List<string>();
	/// <summary>
	/// xUnit makes a new instance for each test, so each test has its own temp file, which Dispose
	/// deletes.
	/// </summary>
	string _path = Path.GetTempFileName();

	void Start(string seed)
	{
		Application.Quit();
		File.WriteAllText(_path, seed);
		Environment.SetEnvironmentVariable("SELTARIA_STATE", _path);
		// A new library object is used each time, so nothing held in memory by an earlier library
		// object carries over.
		_sdk._sdkNativeLibrary = new SeltariaSDKNativeLibraryShared();
		_sdk.InitSDK();
	}

	public void Dispose()
	{
		Environment.SetEnvironmentVariable("SELTARIA_STATE", null);
		File.Delete(_path);
	}

	/// <summary>
	/// Application.RunFrame delivers the queued answers. The log is copied and then cleared, so the
	/// next Frame returns only newer entries.
	/// </summary>
	string[] Frame()
	{
		Application.RunFrame();
		string[] log = _log.ToArray();
		_log.Clear();
		return log;
	}

	void Has(string json) => Assert.Contains(json, File.ReadAllText(_path));

	void Ok() => _log.Add("ok");
	/// <summary>
	/// "without infos" is added when otherInfos is null, so the log shows whether a failure carried
	/// extra data.
	/// </summary>
	void Fail(int code, string message, Dictionary<string, object> otherInfos) => _log.Add("fail " + code + (otherInfos == null ? " without infos" : ""));
	void PayFail(string code, string message, Dictionary<string, object> otherInfos) => _log.Add("fail " + code);
	void LoggedIn(int uid, int timestamp, string authToken, Dictionary<string, object> otherInfos) => _log.Add("uid " + uid);
	void Relation(FriendRelation relation) => _log.Add(relation.ToString());

	static AuthInfo SeltariaAuth(string email, string password) => new AuthInfo { Type = AuthType.SeltariaFriends, Seltaria = new AuthInfoSeltaria { Email = email, Password = password, Nickname = "Ann" } };
	static AuthInfo GuestAuth(string data) => new AuthInfo { Guest = new AuthInfoGuest { GuestAuthData = data } };

	[Fact]
	public void InitReadsTheStateAndGuestResumesAndSeltariaSignsUpAndLogsIn()
	{
		// A second InitSDK also returns true. SetTestMode and GameLaunched write testMode and a
		// launch count of 1 to the file.
		Start("{\"gameId\":7,\"clientKey\":\"ck\"}");
		Assert.True(_sdk.InitSDK());
		Assert.Equal(7, _sdk.GetGameID());
		Assert.Equal("ck", _sdk.GetClientKey());
		_sdk.SetTestMode();
		_sdk.GameLaunched();
		Has("\"testMode\":true,\"launches\":1");
		// No answer arrives before Frame. Logout with no session gives fail 100, the code every
		// test uses for a call made without a login. The auto guest login then gives uid 1.
		_sdk.Logout(Ok, Fail);
		_sdk.Login(true, null, LoggedIn, Fail);
		Assert.Empty(_log);
		Assert.Equal(new[] { "fail 100", "uid 1" }, Frame());
		Assert.True(_sdk.IsGuest);
		Assert.True(_sdk.IsEnableAutoLogin);

		_sdk.Logout(Ok, Fail);
		// In order: logout ok, guest resumes as uid 1, signup creates uid 2, a second signup with
		// the same email gives 103, a wrong password gives 102 (both for login and for the old
		// password in ChangePassword), the right one succeeds, and an unknown email gives 101.
		_sdk.Login(false, null, LoggedIn, Fail);
		_sdk.SignupSeltaria(SeltariaAuth("a@b.c", "pw"), LoggedIn, Fail);
		_sdk.SignupSeltaria(SeltariaAuth("a@b.c", "pw"), LoggedIn, Fail);
		_sdk.Login(false, SeltariaAuth("a@b.c", "bad"), LoggedIn, Fail);
		_sdk.ChangePassword("bad", "pw2", Ok, Fail);
		_sdk.ChangePassword("pw", "pw2", Ok, Fail);
		_sdk.ForgotPassword("x@b.c", Ok, Fail);
		Assert.Equal(new[] { "ok", "uid 1", "uid 2", "fail 103", "fail 102", "fail 102", "ok", "fail 101" }, Frame());
		Assert.Equal(AuthType.SeltariaFriends, _sdk.LoggedInAuthType);

		// A new device forgets its guest; the file keeps the session.
		_sdk.RemoveGuestInfoPermanently();
		// The fresh library still reports uid 2, so the session is read back from the file. Then
		// the changed password pw2 logs in, and a guest login makes a new uid 3 because the old
		// guest was removed.
		_sdk._sdkNativeLibrary = new SeltariaSDKNativeLibraryShared();
		Assert.Equal(2, _sdk.LoggedInUserId);
		_sdk.Login(true, SeltariaAuth("a@b.c", "pw2"), LoggedIn, Fail);
		_sdk.Login(true, null, LoggedIn, Fail);
		Assert.Equal(new[] { "uid 2", "uid 3" }, Frame());
	}

	[Fact]
	public void SwitchingNeedsALoginAndCancelsUnregisteringOnlyWhenAsked()
	{
		Start("{\"accounts\":[{\"uid\":1,\"guest\":\"g1\"},{\"uid\":2,\"seltaria\":\"a@b.c\",\"password\":\"pw\"}]}");
		// Switching before any login gives 100. After unregistering uid 2 (a wrong password gives
		// 102), a plain switch to it gives 104, and the cancel-unregister switch succeeds.
		// Switching back to guest g1 gives uid 1.
		_sdk.SwitchingAnotherAccount(GuestAuth("g1"), LoggedIn, Fail);
		_sdk.Login(true, SeltariaAuth("a@b.c", "pw"), LoggedIn, Fail);
		_sdk.Unregister("bad", Ok, Fail);
		_sdk.Unregister("pw", Ok, Fail);
		_sdk.Login(true, GuestAuth("g1"), LoggedIn, Fail);
		_sdk.SwitchingAnotherAccount(SeltariaAuth("a@b.c", "pw"), LoggedIn, Fail);
		_sdk.SwitchingAnotherAccountWithCancelUnregister(SeltariaAuth("a@b.c", "pw"), LoggedIn, Fail);
		_sdk.SwitchingAnotherAccount(GuestAuth("g1"), LoggedIn, Fail);
		Assert.Equal(new[] { "fail 100", "uid 2", "fail 102", "ok", "uid 1", "fail 104", "uid 2", "uid 1" }, Frame());
	}

	[Fact]
	public void GiftsAreConsumedOnceAndCouponsTurnIntoGifts()
	{
		Start("{\"gifts\":[{\"serialNumber\":7,\"name\":\"candy\",\"message\":\"hi\",\"count\":5}],\"coupons\":{\"HELLO\":{\"name\":\"candy\",\"message\":\"coupon\",\"count\":3}}}");
		OnGetGiftsSuccess gifts = list => _log.AddRange(list.Select(g => g.SerialNumber + " " + g.Name + " " + g.Message + " " + g.Count));
		// Before login both gift calls give 100. After login, gift 7 can be consumed once (200 the
		// second time). An unknown coupon gives 201, and so does a coupon already used. The used
		// coupon becomes gift serial 1, and gift 7 is no longer listed.
		_sdk.GetGifts(gifts, Fail);
		_sdk.UseCoupon("HELLO", Ok, Fail);
		_sdk.Login(true, null, LoggedIn, Fail);
		_sdk.GetGifts(gifts, Fail);
		_sdk.ConsumeGift(7, Ok, Fail);
		_sdk.ConsumeGift(7, Ok, Fail);
		_sdk.UseCoupon("NOPE", Ok, Fail);
		_sdk.UseCoupon("HELLO", Ok, Fail);
		_sdk.UseCoupon("HELLO", Ok, Fail);
		_sdk.GetGifts(gifts, Fail);
		Assert.Equal(new[] { "fail 100", "fail 100", "uid 1", "7 candy hi 5", "ok", "fail 200", "fail 201", "ok", "fail 201", "1 candy coupon 3" }, Frame());
	}

	[Fact]
	public void CashBalanceProductsAndPurchasesAnswerUnpaidUnlessATestPays()
	{
		Start("{\"cash\":{\"paid\":1,\"bonus\":2,\"free\":3},\"products\":{\"p3\":{\"cash\":30},\"p1\":{\"cash\":10}}}");
		OnGetCashBalanceSuccess balance = (paid, bonus, free) => _log.Add(paid + "/" + bonus + "/" + free);
		// Purchase results come through this callback, not through PayFail, which only gets codes
		// such as 100 or 300 for an unknown product.
		_sdk.SetPurchaseCashCallback((hasSuccess, otherInfos) => _log.Add(otherInfos["productId"] + " paid " + hasSuccess));
		_sdk.GetCashBalance(balance, Fail);
		_sdk.GetCashProducts(null, PayFail);
		_sdk.PurchaseCashProduct("p1", PayFail);
		_sdk.Login(true, null, LoggedIn, Fail);
		// Products are listed as p1,p3 although the seed lists p3 first. The unpaid p1 purchase
		// reports False and leaves the balance at 1/2/3.
		_sdk.GetCashProducts(list => _log.Add(string.Join(",", list.Select(p => p.ProductID))), PayFail);
		_sdk.PurchaseCashProduct("p9", PayFail);
		_sdk.PurchaseCashProduct("p1", PayFail);
		_sdk.GetCashBalance(balance, Fail);
		Assert.Equal(new[] { "fail 100", "fail 100", "fail 100", "uid 1", "p1,p3", "fail 300", "p1 paid False", "1/2/3" }, Frame());

		// Paid is static, so it is set back right after the purchase, or later tests would also be
		// paid. The 30 from p3 goes to the paid balance only: 1 + 30 = 31.
		SeltariaSDKNativeLibraryShared.Paid = true;
		_sdk.PurchaseCashProduct("p3", PayFail);
		SeltariaSDKNativeLibraryShared.Paid = false;
		_sdk.GetCashBalance(balance, Fail);
		Assert.Equal(new[] { "p3 paid True", "31/2/3" }, Frame());
	}

	[Fact]
	public void GameFriendsFollowFromRequestsAndCancels()
	{
		Start("{\"accounts\":[{\"uid\":1,\"guest\":\"g1\"},{\"uid\":2,\"guest\":\"g2\"},{\"uid\":3,\"guest\":\"g3\"}],\"follows\":[{\"from\":2,\"to\":1}]}");
		OnGetGameFriendsSuccess friends = list => _log.Add(string.Join(",", list.Select(f => f.UserId)));
		// Uid 2 already follows uid 1. Requesting 3 gives Following, requesting 2 makes a mutual
		// Friend, and unknown uid 9 gives 400. Cancelling 2 leaves Follower because 2 still
		// follows 1. The friend list holds both people followed and followers.
		_sdk.RequestGameFriend(2, Relation, Fail);
		_sdk.Login(true, GuestAuth("g1"), LoggedIn, Fail);
		_sdk.GetGameFriends(friends, Fail);
		_sdk.RequestGameFriend(3, Relation, Fail);
		_sdk.RequestGameFriend(2, Relation, Fail);
		_sdk.RequestGameFriend(9, Relation, Fail);
		_sdk.CancelGameFriend(2, Relation, Fail);
		_sdk.GetGameFriends(friends, Fail);
		Assert.Equal(new[] { "fail 100", "uid 1", "2", "Following", "Friend", "fail 400", "Follower", "2,3" }, Frame());
	}

	[Fact]
	public void TermsPushNoticesAndPagesKeepTheirState()
	{
		Start("{\"notices\":{\"main\":\"Sale!\"}}");
		OnCheckTermsSuccess terms = (service, serviceLink, privacy, privacyLink) => _log.Add(service + serviceLink + privacy + privacyLink);
		// Without terms in the file the answer is 500. The file is rewritten between the two calls
		// and the second call sees the new terms, so CheckTerms reads the file on every call.
		_sdk.CheckTerms(terms, Fail);
		Assert.Equal(new[] { "fail 500" }, Frame());
		File.WriteAllText(_path, "{\"terms\":{\"termsOfService\":\"a\",\"termsOfServiceLink\":\"b\",\"privacyPolicy\":\"c\",\"privacyPolicyLink\":\"d\"},\"notices\":{\"main\":\"Sale!\"}}");
		_sdk.CheckTerms(terms, Fail);
		Assert.Equal(new[] { "abcd" }, Frame());

		Assert.True(_sdk.AgreeTerms());
		Assert.True(_sdk.TermsAgreed);
		_sdk.RemoveTermsPermanently();
		Assert.False(_sdk.TermsAgreed);
		_sdk.PushServiceEnabled = true;
		_sdk.RegisterRemoteNotification();
		Assert.True(_sdk.PushServiceEnabled);
		Has("\"remoteNotification\":true");
		_sdk.PushServiceEnabled = false;
		_sdk.UnregisterRemoteNotification();
		Assert.False(_sdk.PushServiceEnabled);
		Has("\"remoteNotification\":false");

		// A notice shows only once, unless the second argument is true. An unknown notice name
		// gives false even then.
		Assert.True(_sdk.ShowNoticeView("main"));
		Assert.False(_sdk.ShowNoticeView("main"));
		Assert.True(_sdk.ShowNoticeView("main", true));
		Assert.False(_sdk.ShowNoticeView("result", true));

		_sdk.SetGameLanguage("ko");
		_sdk.OpenCSWebPage();
		_sdk.OpenWebBrowser("a.com");
		_sdk.OpenWebView("b.com");
		// Language and opened pages are written to the file in call order, with a url only for the
		// browser and the web view.
		Has("\"language\":\"ko\",\"pages\":[{\"page\":\"cs\"},{\"page\":\"browser\",\"url\":\"a.com\"},{\"page\":\"webView\",\"url\":\"b.com\"}]");
	}

	[Fact]
	public void KakaoServesTheAccountLinkedToIt()
	{
		Start("{\"kakao\":{\"id\":\"k1\",\"appFriends\":[\"k2\"],\"nonAppFriends\":[\"k3\",\"k4\"]},\"googlePlus\":{\"id\":\"g1\"}}");
		// Before Kakao is linked to the account, GetFriends gives 105. After AddAuth it returns
		// app friend k2 and 2 non-app friends. A later Kakao login returns the same uid 1.
		// LoginPlatformWithLoggedInAuth for unlinked Facebook gives 105.
		Assert.True(_sdk.Kakao.InitKakao("id", "secret"));
		OnGetKakaoFriendsSuccess friends = (app, nonApp) => _log.Add(app[0] + "/" + nonApp.Count);
		_sdk.Login(true, null, LoggedIn, Fail);
		_sdk.Kakao.GetFriends(friends, Fail);
		_sdk.AddAuth(new AuthInfo { Type = AuthType.Kakao }, Ok, Fail);
		Assert.False(_sdk.GooglePlus.IsEnablePlatformService);
		_sdk.AddAuth(new AuthInfo { Type = AuthType.GooglePlus }, Ok, Fail);
		_sdk.Kakao.GetFriends(friends, Fail);
		_sdk.Kakao.SendLinkMessage("k2", "t1", new SeltariaSDK.KakaoPlatform.LinkMessageMetainfo { ImagePath = "a.png" }, Ok, Fail);
		_sdk.Kakao.PostKakaoStory("me", "b.png", "hi", Ok, Fail);
		_sdk.Logout(Ok, Fail);
		_sdk.Login(true, new AuthInfo { Type = AuthType.Kakao }, LoggedIn, Fail);
		_sdk.LoginPlatformWithLoggedInAuth(AuthType.Kakao, Ok, Fail);
		_sdk.LoginPlatformWithLoggedInAuth(AuthType.Facebook, Ok, Fail);
		Assert.Equal(new[] { "uid 1", "fail 105", "ok", "ok", "k2/2", "ok", "ok", "ok", "uid 1", "ok", "fail 105" }, Frame());
		Assert.True(_sdk.Kakao.IsEnablePlatformService);
		Assert.True(_sdk.GooglePlus.IsEnablePlatformService);
		Assert.Contains("a.png", File.ReadAllText(_path));
	}

	[Fact]
	public void FacebookListsFriendsAndPermissionsAndRegrantsDeclinedOnes()
	{
		Start("{\"facebook\":{\"id\":\"f1\",\"appFriends\":{\"f2\":\"Bo\"},\"nonAppFriends\":{},\"permissions\":[{\"permission\":\"email\",\"status\":\"granted\"},{\"permission\":\"user_friends\",\"status\":\"declined\"}]}}");
		Assert.True(_sdk.Facebook.InitFacebook());
		OnGetFacebookPermissionSuccess permissions = list => _log.Add(string.Join(",", list.Select(p => p["permission"] + " " + p["status"])));
		// Before login, permissions give 100. Re-asking the declined user_friends succeeds and
		// grants it. Re-asking photos, which is not in the declined list, gives 106. Request and
		// feed dialogs answer with ids requests1 and posts1.
		_sdk.Facebook.GetPermissions(permissions, Fail);
		_sdk.Login(true, new AuthInfo { Type = AuthType.Facebook }, LoggedIn, Fail);
		_sdk.Facebook.GetPermissions(permissions, Fail);
		_sdk.Facebook.ReAskDeclinedPermssion("user_friends", Ok, Fail);
		_sdk.Facebook.ReAskDeclinedPermssion("photos", Ok, Fail);
		_sdk.Facebook.GetFriends((app, nonApp) => _log.Add(app["f2"] + "/" + nonApp.Count), Fail);
		_sdk.Facebook.SendRequestWithRequestDialog(null, "hi", "title", id => _log.Add(id), Fail);
		_sdk.Facebook.PostFeedWithFeedDialog(new Dictionary<string, object> { { "link", "x" } }, id => _log.Add(id), Fail);
		Assert.Equal(new[] { "fail 100", "uid 1", "email granted,user_friends declined", "ok", "fail 106", "Bo/0", "requests1", "posts1" }, Frame());
		Assert.True(_sdk.Facebook.IsGrantedPermission("user_friends"));
		Assert.False(_sdk.Facebook.IsGrantedPermission("photos"));
	}
}
