using Net.Protocol;

public static class UserUtil
{
    /// <summary>
    /// True when the id is the logged-in user's (compared by Id); false for null or before login.
    /// </summary>
    public static bool IsOwner(UserId userId)
    {
        return userId != null && Client.User != null && userId.Id == Client.User.Id;
    }
}
