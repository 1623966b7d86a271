using System.Collections.Generic;
using AssetsCore;
using UnityEngine;

/// <summary>
/// Окно, с предложением закрыть клиент игры
/// По кнопке Escape
/// </summary>
public class ExitWindow : Window
{
    /// <summary>
    /// Содержит имена сцен в которых инициирование нажатия escape будет игнорить показ окна
    /// </summary>
    public List<string> IgnoreInScenes;

    /// <summary>
    /// Выключает клиент игры 
    /// </summary>
    public void Exit()
    {
        Application.Quit();
    }

    /// <summary>
    /// По нажатию Escape показывает окно, кроме сцен из IgnoreInScenes.
    /// </summary>
    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape)) return;

        // Escape does nothing in scenes whose name is in IgnoreInScenes. A null list would throw
        // on the first press.
        if (IgnoreInScenes.Exists(it => it == SceneManager.ActiveScene))
        {
            return;
        }

        Show();
    }
}
