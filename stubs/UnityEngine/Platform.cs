// Stand-in for the Unity engine's platform side: time, pointer input, the screen, the device
// language and storage path, the log, and the Android bridge (it records the intent that the
// calls build and prints what startActivity is given; there is no phone).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float time;
        public static float unscaledTime;
        public static float timeScale = 1f;
    }

    /// <summary>Pointer input for button 0, fed by the host with Press, Move and Release.</summary>
    public static class Input
    {
        private static bool _down;
        private static bool _up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button) { return 0 == button && _down; }
        public static bool GetMouseButtonUp(int button) { return 0 == button && _up; }

        public static void Press(float x, float y) { mousePosition = new Vector3(x, y); _down = true; }
        public static void Move(float x, float y) { mousePosition = new Vector3(x, y); }
        public static void Release() { _up = true; }

        internal static void EndFrame() { _down = false; _up = false; }
    }

    public static class Screen
    {
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public enum SystemLanguage
    {
        English,
        Korean,
        Japanese,
    }

    public static class Application
    {
        public const string DataPathVariable = "UNITY_PERSISTENT_DATA_PATH";

        /// <summary>From the process's culture: ko Korean, ja Japanese, anything else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "ja": return SystemLanguage.Japanese;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static bool isEditor { get { return false; } }

        /// <summary>A writable folder; the UNITY_PERSISTENT_DATA_PATH variable moves it.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(DataPathVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "blockstack");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>A Java object on the phone: a name, what it was made with, and an intent's parts.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        private readonly object[] _args;
        private string _action;
        private string _type;
        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            _args = args;
        }

        public T Call<T>(string method, params object[] args)
        {
            switch (method)
            {
                case "setAction": _action = (string)args[0]; break;
                case "setType": _type = (string)args[0]; break;
                case "putExtra": _extras[(string)args[0]] = args[1]; break;
            }
            return (T)(object)this;
        }

        public void Call(string method, params object[] args)
        {
            Debug.Log(className + "." + method + ": " + string.Join(", ", args.Select(a => a.ToString())));
        }

        public override string ToString()
        {
            if (null != _action)
            {
                return "Intent{action=" + _action + ", type=" + _type + ", extras={"
                    + string.Join(", ", _extras.Select(e => e.Key + "=" + e.Value)) + "}}";
            }
            return className + "(" + string.Join(", ", _args.Select(a => a.ToString())) + ")";
        }
    }

    /// <summary>A Java class: its static fields read as their names, its static calls make objects.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string field)
        {
            return typeof(string) == typeof(T) ? (T)(object)field : (T)(object)new AndroidJavaObject(className + "." + field);
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(className + "." + method, args);
        }
    }
}
