/*
 * Delegate signatures for account results. Every account failure shares OnFailure with an int
 * error code, and login and Seltaria signup succeed with the same uid, timestamp, token and
 * extra-info shape.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Seltaria.Callback {
    public delegate void OnFailure(int errorCode, string errorMsg, Dictionary<string, object> otherInfos);
    public delegate void OnLoginSuccess(int uid, int timestamp, string authToken, Dictionary<string, object> otherInfos);
    public delegate void OnLogoutSuccess();
    public delegate void OnUnregisterSuccess();
    public delegate void OnSignupSeltariaSuccess(int uid, int timestamp, string authToken, Dictionary<string, object> otherInfos);
    public delegate void OnAddAuthSuccess();
    public delegate void OnLoginPlatformWithLoggedInAuthSuccess();
}
