/*
 * Result delegates for Kakao calls; unlike Facebook's, friend results arrive as two untyped lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Seltaria.Callback.Kakao {
    public delegate void OnGetKakaoFriendsSuccess(List<object> appFriends, List<object> nonAppFriends);
    public delegate void OnSendKakaoLinkMessageSuccess();
    public delegate void OnPostKakaoStorySuccess();
}
