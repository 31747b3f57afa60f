using UnityEngine;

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
}
