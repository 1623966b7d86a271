using UnityEngine;

using System.Text;

/// <summary>
/// Введен с целью отладки на девайсах.
/// Добавлен на главную сцену.
/// </summary>
public class Logger : MonoBehaviour
{
	private static Logger _logger;
	//Собираем ошибки
	private StringBuilder _stringBuilder = new StringBuilder();
	//Геттер для класса Logger
	public static Logger Instance { get { return _logger; } }

	/// <summary>
	/// Отправляем нам ошибки
	/// </summary>
	public void SendEmail()
	{
		string email = "debug-log@mail.example";
		
		Application.OpenURL("mailto:" + email + "?subject=" + EscapeURL("Test") + "&body=" + EscapeURL(_stringBuilder.ToString()));
	}

	//Инициируем класс Logger
	void Awake () 
	{
		// The last Logger to wake becomes Instance; it is null until some Logger has woken.
		_logger = this;
	}

	/// <summary>
	/// Log capture only runs while the component is enabled.
	/// </summary>
	void OnEnable()
	{
		//подписались на ивент logMessageReceived
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable ()
	{
		//отписались от ивента logMessageReceived
		Application.logMessageReceived -= HandleLog;
	}

	/// <summary>
	/// Сохраняем сообщение лога и стек вызовов
	/// </summary>
	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		//Записываем ошибку + переходим на новую строку
		_stringBuilder.Append(logString + "\n");
		//Записываем stackTrace
		_stringBuilder.Append(stackTrace + "\n\n");
	}

	//Метод для корректного отображения текста при отправке на email
	private string EscapeURL(string url)
	{
		// EscapeURL encodes spaces as "+", which mail clients show literally in a mailto body, so
		// they become "%20".
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

}
