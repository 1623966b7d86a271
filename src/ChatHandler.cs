using UnityEngine;

/// <summary>
/// Обработчик фокуса чата
/// </summary>
public class ChatHandler : MonoBehaviour
{
    /// <summary>
    /// Ссылка на GUI
    /// </summary>
    [SerializeField]
    private GUILogic _gui;

    /// <summary>
    /// Выставляет фокус на поле ввода текста в чате
    /// </summary>
    public void SetFocusChat()
    {
        // The field is selected and activated before its text is cleared, so it gets focus even if
        // it was not selected.
        _gui.ChatInputField.Select();
        _gui.ChatInputField.ActivateInputField();
        _gui.ChatInputField.text = string.Empty;
    }
}
