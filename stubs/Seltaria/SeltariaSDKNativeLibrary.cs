// Stand-in for the native Seltaria SDK library and the servers behind it: accounts, gifts, cash, friends and the sign-in services, with no network.
// State: one JSON file named by the SELTARIA_STATE environment variable (unset: memory only), seeded by hand, each change written back. E.g. (all keys optional)
// {"accounts":[{"uid":1,"guest":"guest-1"},{"uid":2,"seltaria":"a@b.c","password":"pw","kakao":"k1"}],"gifts":[{"serialNumber":7,"name":"candy","message":"hi","count":5}],
//  "coupons":{"HELLO":{"name":"candy","message":"","count":3}},"cash":{"paid":0,"bonus":0,"free":10},"products":{"gem10":{"cash":10}},"follows":[{"from":2,"to":1}],
//  "terms":{"termsOfService":"…","termsOfServiceLink":"…","privacyPolicy":"…","privacyPolicyLink":"…"},"notices":{"main":"Sale!"},
//  "kakao":{"id":"k1","appFriends":[],"nonAppFriends":[]},"facebook":{"id":"f1","appFriends":{},"nonAppFriends":{},"permissions":[{"permission":"email","status":"granted"}]}}
// An account keeps the id of each auth linked to it under the auth's name; "kakao" etc. at the top are this device's sign-in services.
// The session, the device's guest, the flags (autoLogin, termsAgreed, push, noticesShown, testMode, remoteNotification), the count of "launches" and
// the "pages" opened ({"page":"cs"}, or "browser" or "webView" with its "url") are written by the calls themselves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Seltaria.Internal.MiniJSON;
using State = System.Collections.Generic.Dictionary<string, object>;

namespace Seltaria.Internal
{
	internal class SeltariaSDKNativeLibraryShared : SeltariaSDKNativeLibrary
	{
		// Purchases answer unpaid; only a test sets this.
		internal static bool Paid;

		static readonly string[] Names = { "guest", "seltaria", "kakao", "facebook", "googlePlus" };
		State _memory = new State();
		List<KeyValuePair<CSCallback, string>> _answers = new List<KeyValuePair<CSCallback, string>>();
		CSCallback _purchase;
		IntPtr _text;

		class Refusal : Exception
		{
			public int Code;
			public Refusal(int code, string message) : base(message) { Code = code; }
		}

		static object Need(bool ok, int code, string message) => ok ? null : throw new Refusal(code, message);

		static State O(params object[] pairs)
		{
			State o = new State();
			for (int i = 0; i < pairs.Length; i += 2) o[(string)pairs[i]] = pairs[i + 1];
			return o;
		}

		static string Path => Environment.GetEnvironmentVariable("SELTARIA_STATE");

		State Load() => Path == null ? _memory : File.Exists(Path) ? (State)Json.Deserialize(File.ReadAllText(Path)) : new State();

		void Save(State s)
		{
			if (Path != null) File.WriteAllText(Path, Json.Serialize(s));
		}

		// The answer is computed now and delivered only by UpdateCallback.
		void Call(CSCallback ok, CSCallback fail, Func<State, object> body, bool payment = false)
		{
			State s = Load();
			try
			{
				object answer = body(s);
				Save(s);
				Answer(ok, answer ?? new State());
			}
			catch (Refusal r)
			{
				Answer(fail, O("errorCode", payment ? r.Code.ToString() : r.Code, "errorMsg", r.Message, "otherInfos", new State()));
			}
		}

		// For calls that need a login.
		void Call(CSCallback ok, CSCallback fail, Func<State, State, object> body, bool payment = false) => Call(ok, fail, s => body(s, Me(s)), payment);

		void Answer(CSCallback callback, object answer)
		{
			if (callback != null) _answers.Add(new KeyValuePair<CSCallback, string>(callback, Json.Serialize(answer)));
		}

		public void UpdateCallback()
		{
			for (int n = _answers.Count; n > 0; n--)
			{
				KeyValuePair<CSCallback, string> answer = _answers[0];
				_answers.RemoveAt(0);
				IntPtr json = Marshal.StringToHGlobalAnsi(answer.Value);
				answer.Key.Raw(answer.Key.Id, json);
				Marshal.FreeHGlobal(json);
			}
		}

		// A returned string stays the library's until the next one.
		IntPtr Text(string value)
		{
			Marshal.FreeHGlobal(_text);
			return _text = value == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(value);
		}

		void Change(Action<State> change)
		{
			State s = Load();
			change(s);
			Save(s);
		}

		static State D(State s, string key)
		{
			if (!(s.GetValueOrDefault(key) is State d)) s[key] = d = new State();
			return d;
		}

		static List<object> L(State s, string key)
		{
			if (!(s.GetValueOrDefault(key) is List<object> l)) s[key] = l = new List<object>();
			return l;
		}

		static State Find(List<object> list, string key, object value) => (State)list.Find(o => value != null && Equals(((State)o).GetValueOrDefault(key), value));

		static int Next(List<object> list, string key)
		{
			int next = 1;
			foreach (State o in list) next = Math.Max(next, (int)o[key] + 1);
			return next;
		}

		static State Session(State s) => s.GetValueOrDefault("session") as State;
		static State Me(State s) => Find(L(s, "accounts"), "uid", Session(s)?["uid"]) ?? throw new Refusal(100, "not logged in");
		static State Platform(State s, int type) => s.GetValueOrDefault(Names[type]) as State ?? throw new Refusal(105, Names[type] + " is not available");
		static State Service(State s, int type) => Me(s).ContainsKey(Names[type]) ? Platform(s, type) : throw new Refusal(105, Names[type] + " is not linked");
		static string AuthId(State s, State auth, int type) => (string)(type == 0 ? auth["guestAuthData"] ?? s.GetValueOrDefault("deviceGuest") : type == 1 ? auth["email"] : Platform(s, type).GetValueOrDefault("id"));

		static State NewAccount(State s, int type, string id)
		{
			int uid = Next(L(s, "accounts"), "uid");
			State account = O("uid", uid, Names[type], id ?? Names[type] + "-" + uid);
			L(s, "accounts").Add(account);
			return account;
		}

		static State LogIn(State s, State account, int type)
		{
			if (type == 0) s["deviceGuest"] = account["guest"];
			s["session"] = O("uid", account["uid"], "authType", type, "authToken", Guid.NewGuid().ToString("N"));
			return O("uid", account["uid"], "timestamp", (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(), "authToken", Session(s)["authToken"], "otherInfos", new State());
		}

		// A guest or sign-in service login makes the account if none has that id; a Seltaria one checks email and password.
		static State LogIn(State s, string authJson, bool cancelUnregister)
		{
			State auth = (State)Json.Deserialize(authJson);
			int type = (int)auth["authType"];
			string id = AuthId(s, auth, type);
			State account = Find(L(s, "accounts"), Names[type], id);
			Need(type != 1 || account != null, 101, "no account for " + id);
			Need(type != 1 || Equals(account["password"], auth["password"]), 102, "wrong password");
			Need(account == null || !account.ContainsKey("unregistered") || cancelUnregister, 104, "account is unregistering");
			account = account ?? NewAccount(s, type, id);
			account.Remove("unregistered");
			return LogIn(s, account, type);
		}

		public int GetGameID() => (int)(Load().GetValueOrDefault("gameId") ?? 0);
		public IntPtr GetClientKey() => Text(Load().GetValueOrDefault("clientKey") as string);
		public bool InitSDK() => true;
		public void SetTestMode() => Change(s => s["testMode"] = true);
		public void GameLaunched() => Change(s => s["launches"] = (int)(s.GetValueOrDefault("launches") ?? 0) + 1);
		public void SaveSessionCookie(string sessionStr) { }

		public void Login(bool enableAutoLogin, string auth, CSCallback ok, CSCallback fail) => Call(ok, fail, s =>
		{
			State answer = LogIn(s, auth, false);
			s["autoLogin"] = enableAutoLogin;
			return answer;
		});
		public void LoginCancelUnregister(string auth, CSCallback ok, CSCallback fail) => Call(ok, fail, s => LogIn(s, auth, true));
		public void SwitchingAnotherAccount(string auth, CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) => LogIn(s, auth, false));
		public void SwitchingAnotherAccountWithCancelUnregister(string auth, CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) => LogIn(s, auth, true));
		public void LoginPlatformWithLoggedInAuth(AuthType authType, CSCallback ok, CSCallback fail) => Call(ok, fail, s =>
		{
			Service(s, (int)authType);
			return null;
		});

		public void AddAuth(string authJson, CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) =>
		{
			State auth = (State)Json.Deserialize(authJson);
			int type = (int)auth["authType"];
			string id = AuthId(s, auth, type) ?? Names[type] + "-" + me["uid"];
			Need(Find(L(s, "accounts"), Names[type], id) == null, 103, id + " is in use");
			me[Names[type]] = id;
			if (type == 1)
			{
				me["password"] = auth["password"];
				me["nickname"] = auth["nickname"];
			}
			return null;
		});

		public void SignupSeltaria(string authJson, CSCallback ok, CSCallback fail) => Call(ok, fail, s =>
		{
			State auth = (State)Json.Deserialize(authJson);
			Need(Find(L(s, "accounts"), "seltaria", auth["email"]) == null, 103, auth["email"] + " is in use");
			State account = NewAccount(s, 1, (string)auth["email"]);
			account["password"] = auth["password"];
			account["nickname"] = auth["nickname"];
			return LogIn(s, account, 1);
		});

		public void Logout(CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) =>
		{
			s.Remove("session");
			return null;
		});
		// The account waits, logged out, until a login cancels the unregistering.
		public void Unregister(string password, CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) =>
		{
			Need(!me.ContainsKey("password") || Equals(me["password"], password), 102, "wrong password");
			me["unregistered"] = true;
			s.Remove("session");
			return null;
		});

		string Linked(string name)
		{
			State s = Load();
			return Session(s) == null ? null : Me(s).GetValueOrDefault(name) as string;
		}

		public void RemoveGuestInfoPermanently() => Change(s => s.Remove("deviceGuest"));
		public void RemoveTermsPermanently() => Change(s => s.Remove("termsAgreed"));
		public bool IsGuest() => GetLoggedInAuthType() == 0;
		public bool IsEnableAutoLogin() => Equals(Load().GetValueOrDefault("autoLogin"), true);
		public bool IsEnablePlatformService(AuthType authType) => Linked(Names[(int)authType]) != null;
		public int GetLoggedInUserId() => (int)(Session(Load())?["uid"] ?? 0);
		public int GetLoggedInAuthType() => (int)(Session(Load())?["authType"] ?? -1);
		public IntPtr GetLoggedInPlatformId() => Text(GetLoggedInAuthType() < 0 ? null : Linked(Names[GetLoggedInAuthType()]));
		public IntPtr GetLoggedInGuestAuthData() => Text(Linked("guest"));

		public void GetGifts(CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) => O("gifts", L(s, "gifts")));
		public void ConsumeGift(int giftSN, CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) => Need(L(s, "gifts").Remove(Find(L(s, "gifts"), "serialNumber", giftSN)), 200, "no gift " + giftSN));

		// A coupon is good once and turns into a gift.
		public void UseCoupon(string coupon, CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) =>
		{
			State gift = new State(D(s, "coupons").GetValueOrDefault(coupon) as State ?? throw new Refusal(201, "no coupon " + coupon));
			gift["serialNumber"] = Next(L(s, "gifts"), "serialNumber");
			L(s, "gifts").Add(gift);
			D(s, "coupons").Remove(coupon);
			return null;
		});

		static State Cash(State s)
		{
			foreach (string key in new[] { "paid", "bonus", "free" }) D(s, "cash").TryAdd(key, 0);
			return D(s, "cash");
		}

		public void GetCashBalance(CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) => Cash(s));
		public void GetCashProducts(CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) => O("productList", D(s, "products")), true);
		public void SetPurchaseCashCallback(CSCallback ok) => _purchase = ok;
		public void PurchaseCashProduct(string pid, CSCallback fail) => Call(_purchase, fail, (s, me) =>
		{
			State product = D(s, "products").GetValueOrDefault(pid) as State ?? throw new Refusal(300, "no product " + pid);
			if (Paid) Cash(s)["paid"] = (int)Cash(s)["paid"] + (int)(product.GetValueOrDefault("cash") ?? 0);
			return O("hasSuccess", Paid, "otherInfos", O("productId", pid));
		}, true);

		static int Follow(State s, object from, object to) => L(s, "follows").FindIndex(f => Equals(((State)f)["from"], from) && Equals(((State)f)["to"], to));
		// Following 1, follower 2, both 3: the FriendRelation values.
		static int Relation(State s, object me, object other) => (Follow(s, me, other) < 0 ? 0 : 1) + (Follow(s, other, me) < 0 ? 0 : 2);

		public void GetGameFriends(CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) =>
		{
			List<object> friends = new List<object>();
			foreach (State other in L(s, "accounts"))
			{
				if (Relation(s, me["uid"], other["uid"]) > 0) friends.Add(O("userId", other["uid"], "relation", Relation(s, me["uid"], other["uid"])));
			}
			return O("friends", friends);
		});

		// A request follows the user, a cancel stops following; the answer is the relation after it.
		void Befriend(int fuid, bool follow, CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) =>
		{
			Need(Find(L(s, "accounts"), "uid", fuid) != null && !Equals(me["uid"], fuid), 400, "no user " + fuid);
			int i = Follow(s, me["uid"], fuid);
			if (follow && i < 0) L(s, "follows").Add(O("from", me["uid"], "to", fuid));
			if (!follow && i >= 0) L(s, "follows").RemoveAt(i);
			return O("relation", Relation(s, me["uid"], fuid));
		});
		public void RequestGameFriend(int fuid, CSCallback ok, CSCallback fail) => Befriend(fuid, true, ok, fail);
		public void CancelGameFriend(int fuid, CSCallback ok, CSCallback fail) => Befriend(fuid, false, ok, fail);

		public void ForgotPassword(string email, CSCallback ok, CSCallback fail) => Call(ok, fail, s => Need(Find(L(s, "accounts"), "seltaria", email) != null, 101, "no account for " + email));
		public void ChangePassword(string curPassword, string newPassword, CSCallback ok, CSCallback fail) => Call(ok, fail, (s, me) =>
		{
			Need(Equals(me.GetValueOrDefault("password"), curPassword), 102, "wrong password");
			me["password"] = newPassword;
			return null;
		});

		public void CheckTerms(CSCallback ok, CSCallback fail) => Call(ok, fail, s => s.GetValueOrDefault("terms") as State ?? throw new Refusal(500, "no terms"));
		public bool AgreeTerms()
		{
			Change(s => s["termsAgreed"] = true);
			return true;
		}
		public void DisagreeTerms() => Change(s => s["termsAgreed"] = false);
		public bool IsTermsAgreed() => Equals(Load().GetValueOrDefault("termsAgreed"), true);
		public bool IsEnablePushService() => Equals(Load().GetValueOrDefault("push"), true);
		public void EnablePushService() => Change(s => s["push"] = true);
		public void DisablePushService() => Change(s => s["push"] = false);
		public void RegisterRemoteNotification() => Change(s => s["remoteNotification"] = true);
		public void UnregisterRemoteNotification() => Change(s => s["remoteNotification"] = false);

		// A placement's notice shows once, or again with ignoreFrequency.
		public bool ShowNoticeView(string placement, bool ignoreFrequency)
		{
			State s = Load();
			if (!D(s, "notices").ContainsKey(placement) || (L(s, "noticesShown").Contains(placement) && !ignoreFrequency)) return false;
			L(s, "noticesShown").Add(placement);
			Save(s);
			return true;
		}

		public bool SetGameLanguage(string language)
		{
			Change(s => s["language"] = language);
			return true;
		}
		public void OpenCSWebPage() => Change(s => L(s, "pages").Add(O("page", "cs")));
		public void OpenWebBrowser(string url) => Change(s => L(s, "pages").Add(O("page", "browser", "url", url)));
		public void OpenWebView(string url) => Change(s => L(s, "pages").Add(O("page", "webView", "url", url)));

		static State Friends(State service) => O("appFriends", service.GetValueOrDefault("appFriends"), "nonAppFriends", service.GetValueOrDefault("nonAppFriends"));

		// Sent messages and posts are recorded in the service's section; an id answered counts them.
		static State Record(State s, int type, string list, State item, string idKey = null)
		{
			L(Service(s, type), list).Add(item);
			return idKey == null ? null : O(idKey, list + L(Service(s, type), list).Count);
		}

		public bool InitKakao(string clientID, string clientSecret) => Load().ContainsKey("kakao");
		public void GetKakaoFriends(CSCallback ok, CSCallback fail) => Call(ok, fail, s => Friends(Service(s, 2)));
		public void SendKakaoLinkMessage(string receiver, string templateId, string jsonMetainfo, CSCallback ok, CSCallback fail) => Call(ok, fail, s => Record(s, 2, "messages", O("receiver", receiver, "templateId", templateId, "metainfo", Json.Deserialize(jsonMetainfo))));
		public void PostKakaoStory(string sender, string imagePath, string message, CSCallback ok, CSCallback fail) => Call(ok, fail, s => Record(s, 2, "stories", O("sender", sender, "imagePath", imagePath, "message", message)));
		public bool InitFacebook() => Load().ContainsKey("facebook");
		public void GetFacebookFriends(CSCallback ok, CSCallback fail) => Call(ok, fail, s => Friends(Service(s, 3)));
		public void SendFacebookRequestWithRequestDialog(string param, string message, string title, CSCallback ok, CSCallback fail) => Call(ok, fail, s => Record(s, 3, "requests", O("param", param, "message", message, "title", title), "requestId"));
		public void PostFacebookFeedWithFeedDialog(string param, CSCallback ok, CSCallback fail) => Call(ok, fail, s => Record(s, 3, "posts", O("param", param), "postId"));

		static State Permission(State facebook, string name) => Find(L(facebook, "permissions"), "permission", name);

		public bool IsFacebookGrantedPermission(string permissionName) => Load().GetValueOrDefault("facebook") is State facebook && Equals(Permission(facebook, permissionName)?["status"], "granted");
		public void GetFacebookPermissions(CSCallback ok, CSCallback fail) => Call(ok, fail, s => O("permissions", L(Service(s, 3), "permissions")));
		// The user grants what is asked again.
		public void ReAskFacebookDeclinedPermission(string permissionName, CSCallback ok, CSCallback fail) => Call(ok, fail, s =>
		{
			State permission = Permission(Service(s, 3), permissionName) ?? throw new Refusal(106, "no permission " + permissionName);
			permission["status"] = "granted";
			return null;
		});
	}

	// The Apple targets link the same library statically.
	internal class SeltariaSDKNativeLibraryStatic : SeltariaSDKNativeLibraryShared
	{
	}
}
