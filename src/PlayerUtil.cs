using System;
using Net.Protocol;
using UnityEngine;

public static class PlayerUtil
{
    /// <summary>
    /// False for null, so a seat without a player is never the owner.
    /// </summary>
    public static bool IsOwner(this Player player)
    {
        return player != null && UserUtil.IsOwner(player.UserId);
    }

    public static bool Eq(this Player player, UserId userId)
    {
        return player != null && player.UserId != null && userId != null && player.UserId.Id == userId.Id;
    }

    /// <summary>
    /// Any VIP expiration time counts, as for Client.Vip.
    /// </summary>
    public static bool IsVip(this Player player)
    {
        return player.GameProfile != null && player.GameProfile.VipExpirationTime > 0;
    }

    public static string DisplayName(this Player player)
    {
        return player != null ? player.Name : string.Empty;
    }

    /// <summary>
    /// The picture of the social profile; null when there is none, so callers fall back to the
    /// game's own avatar server.
    /// </summary>
    public static void Avatar(this Player player, Action<Sprite> callback)
    {
        if (player.SocialProfile == null)
            callback(null);
        else
            Client.PlayerAvatar(player, callback);
    }
}
