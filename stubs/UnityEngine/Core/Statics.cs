// Stand-in for the Unity engine: Time, Application, Debug, Input, Screen and their enums.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        KeypadEnter = 271
    }

    public static class Time
    {
        private static readonly Stopwatch _clock = Stopwatch.StartNew();

        public static float deltaTime { get; private set; }
        public static float time { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)_clock.Elapsed.TotalSeconds; }
        }

        internal static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            frameCount++;
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.PersistentDataPath);
                return Engine.PersistentDataPath;
            }
        }

        // The stand-in plays an Android device.
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            // Always English in this stub; Unity reports the device's language.
            get { return SystemLanguage.English; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url)
        {
            // Only prints the address, where Unity opens it in the browser or in another app.
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets a flag for Engine to read, where Unity closes the player.
            Engine.QuitRequested = true;
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers == null)
                return;
            try
            {
                handlers(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in a log handler: " + e);
            }
        }
    }

    // Writes to standard output and raises Application.logMessageReceived (on the frame loop's thread).
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, string.Empty);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, string.Empty);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string text = message != null ? message.ToString() : "Null";
            string prefix = type == LogType.Log ? string.Empty : type + ": ";
            Console.WriteLine(prefix + text + (type == LogType.Exception ? Environment.NewLine + stackTrace : string.Empty));
            if (Engine.IsMainThread)
                Application.RaiseLog(text, stackTrace, type);
            else
                Engine.Post(() => Application.RaiseLog(text, stackTrace, type));
        }
    }

    // No pointer or axes here; keys come from Engine.PressKey.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.IsKeyDown(key);
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720 here, unlike Unity, which reports the real screen or window
            // size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
