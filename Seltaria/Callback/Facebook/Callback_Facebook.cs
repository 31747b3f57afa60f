/*
 * Result delegates for Facebook social calls. Friends arrive as app and non-app dictionaries,
 * permissions arrive as a list of dictionaries, and the other successes carry one id or nothing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Seltaria.Callback.Facebook {
	public delegate void OnGetFacebookFriendsSuccess(Dictionary<string, object> appFriends, Dictionary<string, object> nonAppFriends);
	public delegate void OnSendFacebookRequestWithRequestDialogSuccess(string requestId);
	public delegate void OnPostFacebookFeedWithFeedDialogSuccess(string postId);
	public delegate void OnGetFacebookPermissionSuccess(List<Dictionary<string, object>> permissions);
	public delegate void OnReAskFacebookPermisssionSuccess();
	public delegate void OnSendFacebookInviteSuccess();
}
