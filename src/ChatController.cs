using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Панель чата/лога: каждое сообщение - строка Text под _content, лишние старые строки удаляются
/// </summary>
public class ChatController : MonoBehaviour
{
    /// <summary>
    /// Контейнер строк
    /// </summary>
    [SerializeField]
    private Transform _content;

    /// <summary>
    /// Образец строки, копируется на каждое сообщение
    /// </summary>
    [SerializeField]
    private Text _line;

    /// <summary>
    /// Панель смайлов
    /// </summary>
    [SerializeField]
    private GameObject _smilePanel;

    /// <summary>
    /// Через сколько секунд гаснет строка, пока панель опущена
    /// </summary>
    [SerializeField]
    private float _fadeTime = 5f;

    private readonly List<Text> _lines = new List<Text>();
    private readonly List<float> _times = new List<float>();
    private bool _lowered;

    /// <summary>
    /// Панель опущена (кнопки хода скрыты): старые строки гаснут
    /// </summary>
    public bool Lowered
    {
        get { return _lowered; }
        set { _lowered = value; }
    }

    void Awake()
    {
        if (_line != null)
        {
            _line.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (_lowered)
        {
            CheckFading();
        }
    }

    /// <summary>
    /// Добавляет строку; хранится не больше maxLines строк
    /// </summary>
    public void Message(string richText, int maxLines)
    {
        Text line = Instantiate(_line, _content);
        line.gameObject.name = "Line";
        line.text = richText;
        line.gameObject.SetActive(true);
        _lines.Add(line);
        _times.Add(Time.time);

        while (_lines.Count > maxLines)
        {
            Destroy(_lines[0].gameObject);
            _lines.RemoveAt(0);
            _times.RemoveAt(0);
        }

        CheckFading();
    }

    /// <summary>
    /// Поднятая панель показывает все строки, опущенная - только свежие
    /// </summary>
    public void CheckFading()
    {
        for (int i = 0; i < _lines.Count; i++)
        {
            _lines[i].enabled = !_lowered || Time.time - _times[i] < _fadeTime;
        }
    }

    public void CloseSmilePanel()
    {
        _smilePanel.SetActive(false);
    }
}
