using UnityEngine;
using System.Collections.Generic;
using Seltaria.Internal.MiniJSON;

namespace Seltaria {
    /// <summary>
    /// Numeric values are fixed and passed as an int across the native boundary, so reordering or
    /// renumbering changes what the native layer receives.
    /// </summary>
    public enum AuthType {
        None = -1,
        Guest = 0,
        SeltariaFriends = 1,
        Kakao = 2,
        Facebook = 3,
        GooglePlus = 4
    }

    public struct AuthInfoGuest {
        public string GuestAuthData;
    }

    public struct AuthInfoSeltaria {
        public string Email;
        public string Password;
        public string Nickname;
    }

    /// <summary>
    /// The auth a login or signup carries: its type and the data that type uses. A new one is a
    /// guest auth with no guest data, which the native side reads as this device's guest.
    /// </summary>
    public class AuthInfo {
        public AuthType Type = AuthType.Guest;
        public AuthInfoGuest Guest;
        public AuthInfoSeltaria Seltaria;

        public string toJsonString() {
            Dictionary<string, object> o = new Dictionary<string, object>();
            o["authType"] = (int)Type;
            o["guestAuthData"] = Guest.GuestAuthData;
            o["email"] = Seltaria.Email;
            o["password"] = Seltaria.Password;
            o["nickname"] = Seltaria.Nickname;
            return Json.Serialize(o);
        }
    }
}
