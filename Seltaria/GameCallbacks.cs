/*
 * Friend relations plus the success delegates for friend, gift and coupon calls. Friend's value 3
 * equals Following | Follower (1 | 2), though the enum is not marked as flags.
 */
using System.Collections.Generic;

namespace Seltaria {
    public enum FriendRelation {
        None = 0,
        Following = 1,
        Follower = 2,
        Friend = 3
    }
}

namespace Seltaria.Callback {
    public delegate void OnGetGameFriendsSuccess(List<FriendInfo> friends);
    public delegate void OnFriendRelationSuccess(FriendRelation relation);
    public delegate void OnGetGiftsSuccess(List<GiftInfo> result);
    public delegate void OnConsumeGiftSuccess();
    public delegate void OnUseCouponSuccess();
}
