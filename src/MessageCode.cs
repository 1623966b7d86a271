using System;

/// <summary>
/// A server error code and the localization key shown for it (Client.ErrorCode, set in the Inspector)
/// </summary>
[Serializable]
public class MessageCode
{
    public int Id;
    public string Message;
}
