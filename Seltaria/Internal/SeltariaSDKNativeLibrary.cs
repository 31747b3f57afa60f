/*
 * Declares the set of native SDK calls and the delegate types used to receive their results. Most
 * result-reporting calls take a success and a failure CSCallback, while status queries return
 * bool, int or IntPtr directly. Auth data for login, signup and AddAuth is passed as a string.
 * Text that comes back from native code, such as the client key and the logged-in ids, is returned
 * as a raw IntPtr, so no string marshalling happens on those returns.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Seltaria.Internal {
    /// <summary>
    /// Takes its arguments as a dictionary, whereas NativeRawDelegate receives an id and a raw
    /// pointer.
    /// </summary>
    public delegate void NativeDelegate(Dictionary<string, object> jsonArgs);

    /// <summary>
    /// Cdecl makes a function pointer marshaled from this delegate use the C calling convention, so
    /// native code can call it directly. jsonString stays an IntPtr, which leaves the conversion to
    /// the receiver.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void NativeRawDelegate(int id, System.IntPtr jsonString);

    internal interface SeltariaSDKNativeLibrary {
        void UpdateCallback();
        int GetGameID();
        /// <summary>
        /// Returns a native pointer, not a string, so the caller must convert it. The same holds
        /// for the logged-in platform id and guest auth data below.
        /// </summary>
        System.IntPtr GetClientKey();
        bool InitSDK();
        void SetTestMode();
        void GameLaunched();
        void SaveSessionCookie(string sessionStr);
        /// <summary>
        /// I1 marshals the flag as a single byte instead of the default four-byte BOOL, so it has
        /// to match a one-byte bool on the native side.
        /// </summary>
        void Login([MarshalAs(UnmanagedType.I1)] bool enableAutoLogin, string auth, CSCallback success, CSCallback failure);
        void LoginCancelUnregister(string auth, CSCallback success, CSCallback failure);
        void SwitchingAnotherAccount(string auth, CSCallback success, CSCallback failure);
        void SwitchingAnotherAccountWithCancelUnregister(string auth, CSCallback success, CSCallback failure);
        void LoginPlatformWithLoggedInAuth(AuthType authType, CSCallback success, CSCallback failure);

        void AddAuth(string auth, CSCallback success, CSCallback failure);
        void SignupSeltaria(string auth, CSCallback success, CSCallback failure);
        void Logout(CSCallback success, CSCallback failure);
        void Unregister(string password, CSCallback success, CSCallback failure);

        void RemoveGuestInfoPermanently();
        void RemoveTermsPermanently();
        bool IsGuest();
        /// <summary>
        /// 자동 로그인 설정 확인
        /// </summary>
        /// <returns>true : 자동 로그인, false : 매번 로그인</returns>
        bool IsEnableAutoLogin();
        /// <summary>
        /// 각 플랫폼에 맞는 소셜 기능이 활성화 되어있는지 확인
        /// </summary>
        /// <param name="authType">Auth type.</param>
        bool IsEnablePlatformService(AuthType authType);

        int GetLoggedInUserId();
        /// <summary>
        /// Returns a plain int rather than AuthType, unlike the enum parameters of
        /// LoginPlatformWithLoggedInAuth and IsEnablePlatformService.
        /// </summary>
        int GetLoggedInAuthType();
        /// <summary>
        /// Seltaria 로그인에 저장된 플랫폼의 ID 값을 리턴한다
        /// </summary>
        System.IntPtr GetLoggedInPlatformId();
        /// <summary>
        /// 게스트로그인ID 확인
        /// </summary>
        System.IntPtr GetLoggedInGuestAuthData();

        // Cash & Gift
        void GetGifts(CSCallback success, CSCallback failure);
        void ConsumeGift(int giftSN, CSCallback success, CSCallback failure);
        void UseCoupon(string coupon, CSCallback success, CSCallback failure);
        void GetCashBalance(CSCallback success, CSCallback failure);
        void GetCashProducts(CSCallback success, CSCallback failure);
        /// <summary>
        /// Registers the only success callback in the cash calls; PurchaseCashProduct itself takes
        /// only a failure callback.
        /// </summary>
        void SetPurchaseCashCallback(CSCallback success);
        void PurchaseCashProduct(string pid, CSCallback failure);

        // Game Friends
        void GetGameFriends(CSCallback success, CSCallback failure);
        void RequestGameFriend(int fuid, CSCallback success, CSCallback failure);
        void CancelGameFriend(int fuid, CSCallback success, CSCallback failure);

        // ETC
        void ForgotPassword(string email, CSCallback success, CSCallback failure);
        void ChangePassword(string curPassword, string newPassword, CSCallback success, CSCallback failure);
        void CheckTerms(CSCallback success, CSCallback failure);
        bool AgreeTerms();
        void DisagreeTerms();
        bool IsTermsAgreed();
        bool IsEnablePushService();
        void EnablePushService();
        void DisablePushService();
        void RegisterRemoteNotification();
        void UnregisterRemoteNotification();
        bool ShowNoticeView(string placement, bool ignoreFrequency);
        bool SetGameLanguage(string language);
        void OpenCSWebPage();
        void OpenWebBrowser(string url);
        void OpenWebView(string url);

        // Social Services
        bool InitKakao(string clientID, string clientSecret);
        void GetKakaoFriends(CSCallback success, CSCallback failure);
        void SendKakaoLinkMessage(string receiver, string templateId, string jsonMetainfo, CSCallback success, CSCallback failure);
        void PostKakaoStory(string sender, string imagePath, string message, CSCallback success, CSCallback failure);
		bool InitFacebook();
		void GetFacebookFriends(CSCallback success, CSCallback failure);
		void SendFacebookRequestWithRequestDialog(string param, string message, string title, CSCallback success, CSCallback failure);
		void PostFacebookFeedWithFeedDialog(string param, CSCallback success, CSCallback failure);
		bool IsFacebookGrantedPermission(string permissionName);
		void GetFacebookPermissions(CSCallback success, CSCallback failure);
		void ReAskFacebookDeclinedPermission(string permissionName, CSCallback success, CSCallback failure);
    }
}
