using AssetsCore;
using UnityEngine;

/// <summary>
/// Отправляет сообщение от имени объекта и открывает окно, названное так же, как сообщение
/// </summary>
public static class MessageSystemHelper
{
    public static void Send(Object sender, string msg, object data = null)
    {
        // The window opens first, so its page has subscribed when the message (and its data) arrives.
        foreach (var window in Object.FindObjectsOfType<Window>())
        {
            if (window.name == msg)
            {
                window.Show();
            }
        }

        MessageSystem.Send(msg, data);
    }
}
