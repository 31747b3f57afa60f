/*
 * Wraps a native SDK behind one lazily created object whose calls go to a platform-specific
 * SeltariaSDKNativeLibrary, chosen once in the constructor. Most asynchronous operations follow
 * one pattern. Each user delegate is wrapped in a NativeCallback whose lambda reads fields from a
 * Dictionary<string, object>, casts them and calls the delegate only if it is not null. The
 * success and failure wrappers are then joined with NativeCallback.Link and handed to the native
 * call. Synchronous queries return native values directly, with ANSI string pointers turned into
 * managed strings. Nested Kakao, Facebook and GooglePlus objects expose platform-specific calls
 * over the same native library.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Seltaria.Callback;
using Seltaria.Callback.Kakao;
using Seltaria.Callback.Facebook;
using Seltaria.Internal;
using Seltaria.Internal.MiniJSON;

namespace Seltaria
{	
	/// <summary>
	/// Single entry point to the SDK. The constructor is private, so the only instance is the one
	/// the Instance getter creates and keeps in _instance.
	/// </summary>
	public class SeltariaSDK
	{
		/// <summary>
		/// Shared with the nested platform classes, which read its _sdkNativeLibrary directly.
		/// </summary>
		private static SeltariaSDK _instance;
		
		/// <summary>
		/// Set once in the constructor and never replaced. Every forwarding method dereferences it
		/// without a null check.
		/// </summary>
		internal SeltariaSDKNativeLibrary _sdkNativeLibrary;
		
		/// <summary>
		/// Creates the object on the first read and returns that same object on every later read.
		/// </summary>
		public static SeltariaSDK Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new SeltariaSDK();
				}
				
				return _instance;
			}
		}
				
		/// <summary>
		/// Field initializers run before the constructor body. These three objects therefore exist
		/// before _sdkNativeLibrary is chosen and before _instance is assigned, and calling their
		/// members from inside the constructor would find _instance still null.
		/// </summary>
		public KakaoPlatform Kakao = new KakaoPlatform();
		public FacebookPlatform Facebook = new FacebookPlatform();
		public GooglePlusPlatform GooglePlus = new GooglePlusPlatform();
		
		private SeltariaSDK()
		{
            // Apple platforms, including the macOS editor and player, get the static-library
            // binding, and every other platform falls to the shared one. Example:
            // RuntimePlatform.IPhonePlayer gets SeltariaSDKNativeLibraryStatic, while
            // RuntimePlatform.Android reaches the default branch and gets
            // SeltariaSDKNativeLibraryShared.
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXDashboardPlayer:
                case RuntimePlatform.IPhonePlayer:
                    _sdkNativeLibrary = new SeltariaSDKNativeLibraryStatic();
                    break;
                default:
                    _sdkNativeLibrary = new SeltariaSDKNativeLibraryShared();
                    break;
            }
		}

		/// <summary>
		/// Nothing is cached on the managed side, so each call asks the native library again.
		/// </summary>
		public int GetGameID()
		{
			return _sdkNativeLibrary.GetGameID();
		}
		
		public string GetClientKey()
		{
			IntPtr clientKeyPtr = _sdkNativeLibrary.GetClientKey();
			
			// A zero pointer is returned as an empty string instead of being passed to Marshal. A
			// non-zero pointer is read as a null-terminated ANSI string.
			if (clientKeyPtr.ToInt64() == 0)
			{
				return "";
			}
			
			return Marshal.PtrToStringAnsi(clientKeyPtr);
		}

		public bool InitSDK()
		{
			// SeltariaSDKManager.Initialize runs before native init, so it has already run even if
			// native init then returns false. The bool result is the native result unchanged.
			SeltariaSDKManager.Initialize();
			return _sdkNativeLibrary.InitSDK();
		}

		public void SetTestMode()
		{
			_sdkNativeLibrary.SetTestMode();
		}

		public void GameLaunched()
		{
			_sdkNativeLibrary.GameLaunched();
		}

		/// <summary>
		/// Success reads uid, timestamp, authToken and otherInfos, and failure reads errorCode,
		/// errorMsg and otherInfos. A missing key throws KeyNotFoundException inside the callback,
		/// and a number boxed as anything but int throws InvalidCastException, because (int) on an
		/// object is an unboxing cast.
		/// </summary>
		public void Login(bool enableAutoLogin, AuthInfo auth, OnLoginSuccess success, OnFailure failure)
		{
			// The null check on success runs when the callback fires, not now. Passing a null
			// delegate still sends a callback to native, and its result is simply dropped.
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success((int)jsonObj["uid"], (int)jsonObj["timestamp"], (string)jsonObj["authToken"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			// A null auth becomes a default AuthInfo so that toJsonString can be called. Native
			// then receives whatever JSON a default AuthInfo produces.
			if (auth == null) {
				auth = new AuthInfo ();
			}
			
			// Both wrappers are linked before the native call, so the link exists before native
			// code can invoke either of them.
			NativeCallback.Link(successInternal, failureInternal);

			// auth travels as a JSON string, not as an object.
			_sdkNativeLibrary.Login(enableAutoLogin, auth.toJsonString(), successInternal, failureInternal);
		}

		/// <summary>
		/// Same callback parsing and null-auth handling as Login, but without the auto-login flag.
		/// </summary>
		public void LoginCancelUnregister(AuthInfo auth, OnLoginSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success((int)jsonObj["uid"], (int)jsonObj["timestamp"], (string)jsonObj["authToken"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			if (auth == null) {
				auth = new AuthInfo ();
			}

			NativeCallback.Link(successInternal, failureInternal);

			_sdkNativeLibrary.LoginCancelUnregister(auth.toJsonString(), successInternal, failureInternal);
		}

		/// <summary>
		/// Hands the auth to the native SwitchingAnotherAccount entry point and uses the same
		/// callback shapes as Login.
		/// </summary>
		public void SwitchingAnotherAccount(AuthInfo auth, OnLoginSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success((int)jsonObj["uid"], (int)jsonObj["timestamp"], (string)jsonObj["authToken"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			if (auth == null) {
				auth = new AuthInfo ();
			}

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.SwitchingAnotherAccount(auth.toJsonString(), successInternal, failureInternal);
		}

		/// <summary>
		/// Uses the same callback shapes as SwitchingAnotherAccount.
		/// </summary>
		public void SwitchingAnotherAccountWithCancelUnregister(AuthInfo auth, OnLoginSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success((int)jsonObj["uid"], (int)jsonObj["timestamp"], (string)jsonObj["authToken"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			if (auth == null) {
				auth = new AuthInfo ();
			}

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.SwitchingAnotherAccountWithCancelUnregister(auth.toJsonString(), successInternal, failureInternal);
		}

		/// <summary>
		/// Success carries no data, so the success wrapper ignores its dictionary. The auth type is
		/// passed as an enum value rather than as JSON, and no auth object is involved.
		/// </summary>
		public void LoginPlatformWithLoggedInAuth(AuthType authType, OnLoginPlatformWithLoggedInAuthSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success();
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.LoginPlatformWithLoggedInAuth(authType, successInternal, failureInternal);
		}

		/// <summary>
		/// Same structure as Login, but success reports nothing back.
		/// </summary>
		public void AddAuth(AuthInfo auth, OnAddAuthSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success();
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			if (auth == null) {
				auth = new AuthInfo ();
			}

			NativeCallback.Link(successInternal, failureInternal);
      
			_sdkNativeLibrary.AddAuth(auth.toJsonString(), successInternal, failureInternal);
		}

		/// <summary>
		/// Success reads the same four fields as Login.
		/// </summary>
		public void SignupSeltaria(AuthInfo auth, OnSignupSeltariaSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success((int)jsonObj["uid"], (int)jsonObj["timestamp"], (string)jsonObj["authToken"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			if (auth == null) {
				auth = new AuthInfo ();
			}

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.SignupSeltaria(auth.toJsonString(), successInternal, failureInternal);
		}

		/// <summary>
		/// Neither wrapper needs input from the caller, so only the callbacks are sent to native.
		/// </summary>
		public void Logout(OnLogoutSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success();
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.Logout(successInternal, failureInternal);
		}

		/// <summary>
		/// Reuses the OnLogoutSuccess delegate type. The password is passed to native as given.
		/// </summary>
		public void Unregister(string password, OnLogoutSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success();
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.Unregister(password, successInternal, failureInternal);
		}

		/// <summary>
		/// Synchronous with no callback or return value, so its outcome cannot be observed from
		/// here.
		/// </summary>
		public void RemoveGuestInfoPermanently()
		{
			_sdkNativeLibrary.RemoveGuestInfoPermanently();
		}

    public void RemoveTermsPermanently()
    {
      _sdkNativeLibrary.RemoveTermsPermanently();
    }

		/// <summary>
		/// Each read calls native, and no value is kept on the managed side.
		/// </summary>
		public bool IsGuest
		{
			get
			{
				return _sdkNativeLibrary.IsGuest();
			}
		}

		public bool IsEnableAutoLogin
		{
			get
			{
				return _sdkNativeLibrary.IsEnableAutoLogin();
			}
		}

		public int LoggedInUserId
		{
			get
			{
				return _sdkNativeLibrary.GetLoggedInUserId();
			}
		}

		public AuthType LoggedInAuthType
		{
			get
			{
				// Casting an int to an enum never fails. An int with no matching AuthType member
				// comes back as that raw value.
				return (AuthType)_sdkNativeLibrary.GetLoggedInAuthType();
			}
		}

		/// <summary>
		/// Static cache of the last parsed platform id. It is kept until the getter sees a
		/// different raw string.
		/// </summary>
		private static PlatformIdInfo _loggedInPlatformId = new PlatformIdInfo();

		public PlatformIdInfo LoggedInPlatformId
		{
			get
			{
                IntPtr loggedInPlatformIdPtr = _sdkNativeLibrary.GetLoggedInPlatformId();
                // Marshal.PtrToStringAnsi returns null for a zero pointer. This getter has no zero
                // check of its own, unlike GetClientKey and LoggedInGuestAuthData.
                string loggedInPlatformIdRaw = Marshal.PtrToStringAnsi(loggedInPlatformIdPtr);

				// A new PlatformIdInfo is built only when the raw text differs, and string
				// inequality compares contents. Example: two reads that get identical text return
				// the same cached object, and a read with different text replaces it.
				if (_loggedInPlatformId._rawData != loggedInPlatformIdRaw)
				{
					_loggedInPlatformId = new PlatformIdInfo(loggedInPlatformIdRaw);
				}

				return _loggedInPlatformId;
			}
		}

		public string LoggedInGuestAuthData
		{
			get
			{
				IntPtr guestAuthDataPtr = _sdkNativeLibrary.GetLoggedInGuestAuthData();
				
				// A zero pointer maps to an empty string, so a caller cannot tell missing data
				// from empty data.
				if (guestAuthDataPtr.ToInt64() == 0)
				{
					return "";
				}
				
				return Marshal.PtrToStringAnsi(guestAuthDataPtr);
			}
		}

		public void GetGifts(OnGetGiftsSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				// Conversion runs before the null check on success, so the list is built even when
				// no delegate receives it. Each element must be a dictionary, or the cast throws.
				// Gifts keep the order in which they arrive, and an empty array yields an empty
				// list.
				List<object> giftsData = (List<object>)jsonObj["gifts"];
				
				List<GiftInfo> gifts = new List<GiftInfo>();
				
				foreach (object giftData in giftsData)
				{
					gifts.Add(new GiftInfo((Dictionary<string, object>)giftData));
				}
				
				if (success != null)
				{
					success(gifts);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.GetGifts(successInternal, failureInternal);
		}
		
		/// <summary>
		/// Reuses the OnUseCouponSuccess delegate type, and giftSN goes to native as an int.
		/// </summary>
		public void ConsumeGift(int giftSN, OnUseCouponSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success();
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.ConsumeGift(giftSN, successInternal, failureInternal);
		}

		public void UseCoupon(string couponStr, OnUseCouponSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success();
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.UseCoupon(couponStr, successInternal, failureInternal);
		}

		public void GetCashBalance(OnGetCashBalanceSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					// paid, bonus and free are each unboxed as int and passed in that order.
					success((int)jsonObj["paid"], (int)jsonObj["bonus"], (int)jsonObj["free"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.GetCashBalance(successInternal, failureInternal);
		}

		public void GetCashProducts(OnGetCashProductsSuccess success, OnPaymentFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				// productList is a JSON object rather than an array. Each key is handed to
				// ProductInfo together with its value.
				Dictionary<string, object> productListRawData = (Dictionary<string, object>)jsonObj["productList"];

				List<ProductInfo> results = new List<ProductInfo>();
				
				foreach (var pair in productListRawData)
				{
					results.Add(new ProductInfo(pair.Key, (Dictionary<string, object>)pair.Value));
				}

				// Sorting by ProductID with its CompareTo makes the delivered order independent of
				// the parsed dictionary's enumeration order.
				results.Sort((ProductInfo a, ProductInfo b) =>
				{
					return a.ProductID.CompareTo(b.ProductID);
				});

				if (success != null)
				{
					success(results);
				}
			});
			
			// Payment failures use OnPaymentFailure, which reads errorCode as a string instead of
			// an int as the other failure wrappers do. A numeric errorCode here would throw
			// InvalidCastException.
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((string)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.GetCashProducts(successInternal, failureInternal);
		}

		/// <summary>
		/// Registers only a result callback, with no failure wrapper and no Link call. hasSuccess
		/// is unboxed as bool.
		/// </summary>
		public void SetPurchaseCashCallback(OnPurchaseCashResult success)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success((bool)jsonObj["hasSuccess"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			_sdkNativeLibrary.SetPurchaseCashCallback(successInternal);
		}
		
		/// <summary>
		/// Takes no success callback and does not call Link. In this class, a purchase result
		/// carrying hasSuccess is handled only by the callback given to SetPurchaseCashCallback.
		/// </summary>
		public void PurchaseCashProduct(string pid, OnPaymentFailure failure)
		{
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((string)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			_sdkNativeLibrary.PurchaseCashProduct(pid, failureInternal);
		}

		public void GetGameFriends(OnGetGameFriendsSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				List<FriendInfo> results = new List<FriendInfo>();
				
				List<object> friendsRaw = (List<object>)jsonObj["friends"];

				// Because the loop variable is declared as a Dictionary, C# casts each element. A
				// non-dictionary entry throws InvalidCastException.
				foreach (Dictionary<string, object> f in friendsRaw)
				{
					results.Add(new FriendInfo(f));
				}

				// Sorted ascending by UserId before delivery, so callers get a fixed order
				// whatever order native sent.
				results.Sort((FriendInfo a, FriendInfo b) =>
				{
					return a.UserId.CompareTo(b.UserId);
				});

				if (success != null)
				{
					success(results);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.GetGameFriends(successInternal, failureInternal);
		}

		public void RequestGameFriend(int friendUserId, OnFriendRelationSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					// relation is unboxed straight to FriendRelation. This works only when the
					// boxed value is that enum or exactly its underlying type.
					success((FriendRelation)jsonObj["relation"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.RequestGameFriend(friendUserId, successInternal, failureInternal);
		}

		/// <summary>
		/// Same result shape and failure handling as RequestGameFriend.
		/// </summary>
		public void CancelGameFriend(int friendUserId, OnFriendRelationSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success((FriendRelation)jsonObj["relation"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});

			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.CancelGameFriend(friendUserId, successInternal, failureInternal);
		}

		/// <summary>
		/// The email goes to native unchanged, and success carries no data.
		/// </summary>
		public void ForgotPassword(string email, OnForgotPasswordSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success();
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.ForgotPassword(email, successInternal, failureInternal);
		}

		/// <summary>
		/// Both passwords are forwarded in this order: current first, then new.
		/// </summary>
		public void ChangePassword(string currentPassword, string newPassword, OnChangePasswordSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					success();
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.ChangePassword(currentPassword, newPassword, successInternal, failureInternal);
		}

		public void CheckTerms(OnCheckTermsSuccess success, OnFailure failure)
		{
			NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (success != null)
				{
					// All four values are cast to string. A null value passes through as null,
					// while a non-string value throws InvalidCastException.
					success((string)jsonObj["termsOfService"], (string)jsonObj["termsOfServiceLink"], (string)jsonObj["privacyPolicy"], (string)jsonObj["privacyPolicyLink"]);
				}
			});
			
			NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
			{
				if (failure != null)
				{
					failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
				}
			});
			
			NativeCallback.Link(successInternal, failureInternal);
			
			_sdkNativeLibrary.CheckTerms(successInternal, failureInternal);
		}

		/// <summary>
		/// Synchronous and returns the native result directly, unlike CheckTerms, which reports
		/// through callbacks.
		/// </summary>
		public bool AgreeTerms()
		{
			return _sdkNativeLibrary.AgreeTerms();
		}

		public void DisagreeTerms()
		{
			_sdkNativeLibrary.DisagreeTerms();
		}

		public bool TermsAgreed
		{
			get
			{
				return _sdkNativeLibrary.IsTermsAgreed();
			}
		}

		/// <summary>
		/// The getter asks native each time, so it reports native state rather than the last value
		/// assigned.
		/// </summary>
		public bool PushServiceEnabled
		{
			get
			{
				return _sdkNativeLibrary.IsEnablePushService();
			}
			set 
			{
				// Example: assigning true calls EnablePushService, and assigning false calls
				// DisablePushService.
				if (value)
				{
					_sdkNativeLibrary.EnablePushService();
				}
				else
				{
					_sdkNativeLibrary.DisablePushService();
				}
			}
		}

		public void RegisterRemoteNotification()
		{
			_sdkNativeLibrary.RegisterRemoteNotification();
		}

		public void UnregisterRemoteNotification()
		{
			_sdkNativeLibrary.UnregisterRemoteNotification();
		}

		/// <summary>
		/// ignoreFrequency defaults to false, and the returned bool is the native result unchanged.
		/// </summary>
		public bool ShowNoticeView(string placement, bool ignoreFrequency=false)
		{
			return _sdkNativeLibrary.ShowNoticeView(placement, ignoreFrequency);
		}

		public void SetGameLanguage(string language)
		{
			_sdkNativeLibrary.SetGameLanguage(language);
		}

		public void OpenCSWebPage()
		{
			_sdkNativeLibrary.OpenCSWebPage();
		}

		/// <summary>
		/// The URL is forwarded as given, with no checking here.
		/// </summary>
		public void OpenWebBrowser(string url) 
		{
			_sdkNativeLibrary.OpenWebBrowser(url);
		}

		public void OpenWebView(string url) 
		{
			_sdkNativeLibrary.OpenWebView(url);
		}

		/// <summary>
		/// These members reach the SDK through the static _instance. They rely on it having been
		/// set by the Instance getter, which holds when reached as SeltariaSDK.Instance.Kakao.
		/// </summary>
		public sealed class KakaoPlatform
		{
			internal KakaoPlatform(){}

			public bool InitKakao(string clientID, string clientSecret)
			{
				// Returns the native init result directly, with no managed-side state.
				return _instance._sdkNativeLibrary.InitKakao(clientID, clientSecret);
			}

			public bool IsEnablePlatformService
			{
				get
				{
					return _instance._sdkNativeLibrary.IsEnablePlatformService(AuthType.Kakao);
				}
			}

			public void GetFriends(OnGetKakaoFriendsSuccess success, OnFailure failure)
			{
				NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (success != null)
					{
						// Both friend groups are handed over as raw List<object> values without
						// conversion.
						success((List<object>)jsonObj["appFriends"], (List<object>)jsonObj["nonAppFriends"]);
					}
				});
				
				NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (failure != null)
					{
						failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
					}
				});
				
				NativeCallback.Link(successInternal, failureInternal);
				
				_instance._sdkNativeLibrary.GetKakaoFriends(successInternal, failureInternal);
			}

			/// <summary>
			/// Its ToString builds the metainfo JSON that SendLinkMessage sends.
			/// </summary>
			public class LinkMessageMetainfo
			{
				public string ImagePath;
				public string ExecuteURL;
				public Dictionary<string, string> Tag = new Dictionary<string, string>();
				
				public override string ToString()
				{
					// Only members that are set are written: null strings and an empty Tag are
					// left out. Example: with ImagePath set, ExecuteURL null and Tag empty, the
					// result is a JSON object holding only imagePath, and with nothing set it is
					// {}.
					Dictionary<string, object> o = new Dictionary<string, object>();
					
					if (ImagePath != null)
					{
						o["imagePath"] = ImagePath;
					}
					
					if (ExecuteURL != null)
					{
						// This key is all lower case, unlike imagePath.
						o["executeurl"] = ExecuteURL;
					}
					
					// Tag is a public field, so it must not be set to null, since Count is read
					// here without a check.
					if (Tag.Count > 0)
					{
						o["tag"] = Tag;
					}
					
					return Json.Serialize(o);
				}
			}
			
			public void SendLinkMessage(string receiverId, string templateId, LinkMessageMetainfo metainfo, OnSendKakaoLinkMessageSuccess success, OnFailure failure)
			{
				// A null metainfo becomes "{}", the same text a metainfo with nothing set
				// serializes to.
				string metainfoJson = "{}";
				
				if (metainfo != null)
				{
					metainfoJson = metainfo.ToString();
				}
				
				NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (success != null)
					{
						success();
					}
				});
				
				NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (failure != null)
					{
						failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
					}
				});
				
				NativeCallback.Link(successInternal, failureInternal);

				_instance._sdkNativeLibrary.SendKakaoLinkMessage(receiverId, templateId, metainfoJson, successInternal, failureInternal);
			}
			
			public void PostKakaoStory(string sender, string imagePath, string message, OnPostKakaoStorySuccess success, OnFailure failure)
			{
				NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (success != null)
					{
						success();
					}
				});
				
				NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (failure != null)
					{
						failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
					}
				});
				
				NativeCallback.Link(successInternal, failureInternal);
				
				_instance._sdkNativeLibrary.PostKakaoStory(sender, imagePath, message, successInternal, failureInternal);
			}
		}

		public sealed class FacebookPlatform
		{
			internal FacebookPlatform(){}

			public bool InitFacebook()
			{
				return _instance._sdkNativeLibrary.InitFacebook();			
			}

			public bool IsEnablePlatformService
			{
				get
				{
					return _instance._sdkNativeLibrary.IsEnablePlatformService(AuthType.Facebook);
				}
			}

			public void GetFriends(OnGetFacebookFriendsSuccess success, OnFailure failure)
			{
				NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
								{
					if (success != null)
					{
						// Facebook friend groups are read as dictionaries rather than the lists
						// used by Kakao's GetFriends. A list here would throw
						// InvalidCastException.
						success((Dictionary<string, object>)jsonObj["appFriends"], (Dictionary<string, object>)jsonObj["nonAppFriends"]);
					}
				});
				
				NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (failure != null)
					{
						failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
					}
				});
				
				NativeCallback.Link(successInternal, failureInternal);
				
				_instance._sdkNativeLibrary.GetFacebookFriends(successInternal, failureInternal);
			}

			public class RequestDialogParams
			{
				public string objectID;
			}

			public void SendRequestWithRequestDialog(Dictionary<string, object> param, string message, string title, OnSendFacebookRequestWithRequestDialogSuccess success, OnFailure failure)
			{
				// A null param becomes an empty string, not the "{}" that SendLinkMessage uses for
				// a null metainfo. A non-null param is serialized with Json.Serialize.
				string param_ = "";

				if (param != null)
				{
					param_ = Json.Serialize(param);
				}

				NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (success != null)
					{
						// requestId is the only success field read.
						success((string)jsonObj["requestId"]);
					}
				});

				NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (failure != null)
					{
						failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
					}
				});
				
				NativeCallback.Link(successInternal, failureInternal);
                
                _instance._sdkNativeLibrary.SendFacebookRequestWithRequestDialog(param_, message, title, successInternal, failureInternal);
            }

            public void PostFeedWithFeedDialog(Dictionary<string, object> param, OnPostFacebookFeedWithFeedDialogSuccess success, OnFailure failure)
            {
                // Same null-param handling as SendRequestWithRequestDialog.
                string param_ = "";

                if (param != null)
                {
                    param_ = Json.Serialize(param);
                }

                NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
                {
                    if (success != null)
                    {
                        // postId is the only success field read.
                        success((string)jsonObj["postId"]);
                    }
                });

                NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
                {
                    if (failure != null)
                    {
                        failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
                    }
                });

                NativeCallback.Link(successInternal, failureInternal);

                _instance._sdkNativeLibrary.PostFacebookFeedWithFeedDialog(param_, successInternal, failureInternal);
            }

			/// <summary>
			/// Synchronous check, with the permission name forwarded unchanged.
			/// </summary>
			public bool IsGrantedPermission(string permissionName)
			{
				return _instance._sdkNativeLibrary.IsFacebookGrantedPermission(permissionName);
			}

			public void GetPermissions(OnGetFacebookPermissionSuccess success, OnFailure failure)
			{
				NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (success != null)
					{
						// The parsed list holds objects, so each entry is cast to a dictionary.
						success(((List<object>)jsonObj["permissions"]).ConvertAll(p => (Dictionary<string, object>)p));
					}
				});

				NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (failure != null)
					{
						failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
					}
				});
				
				NativeCallback.Link(successInternal, failureInternal);
				
				_instance._sdkNativeLibrary.GetFacebookPermissions(successInternal, failureInternal);
			}

			/// <summary>
			/// Success carries no data. The permission name goes to native as given.
			/// </summary>
			public void ReAskDeclinedPermssion(string permissionName, OnReAskFacebookPermisssionSuccess success, OnFailure failure)
			{
				NativeCallback successInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (success != null)
					{
						success();
					}
				});
				
				NativeCallback failureInternal = NativeCallback.Create((Dictionary<string, object> jsonObj) =>
				{
					if (failure != null)
					{
						failure((int)jsonObj["errorCode"], (string)jsonObj["errorMsg"], (Dictionary<string, object>)jsonObj["otherInfos"]);
					}
				});
				
				NativeCallback.Link(successInternal, failureInternal);
				
				_instance._sdkNativeLibrary.ReAskFacebookDeclinedPermission(permissionName, successInternal, failureInternal);
			}
		}

		/// <summary>
		/// Exposes only the service-enabled check.
		/// </summary>
		public sealed class GooglePlusPlatform
		{
			internal GooglePlusPlatform(){}

			public bool IsEnablePlatformService
			{
				get
				{
					// Same native query as the other two platforms, keyed by AuthType.GooglePlus.
					return _instance._sdkNativeLibrary.IsEnablePlatformService(AuthType.GooglePlus);
				}
			}
		}
	}
}
