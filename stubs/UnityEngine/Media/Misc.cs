// Stand-in for the Unity engine: Font, TextMesh, Rigidbody, QualitySettings, SystemInfo and the immediate-mode GUI and
// Gizmos calls; values are kept, nothing is drawn or simulated.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public class TextMesh : Component
    {
        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }
    }

    // No physics runs: a force changes the stored velocity as over one default fixed step (0.02 s), unless kinematic.
    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force)
        {
            if (!isKinematic)
            {
                velocity += force / mass * 0.02f;
            }
        }
    }

    public static class QualitySettings
    {
        private static int _level;

        public static void SetQualityLevel(int index)
        {
            _level = index;
        }
    }

    public static class SystemInfo
    {
        // Stable for this machine and user, as Unity's is for a device.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    // Immediate-mode GUI: nothing is drawn.
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }
}
