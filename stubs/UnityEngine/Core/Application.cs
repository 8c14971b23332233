// Stand-in of the Unity engine: Application, SceneManager, Debug and the log callback.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { English = 10, Spanish = 34, Unknown = 42 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static string m_loadedLevelName = "";

        public static string loadedLevelName { get { return m_loadedLevelName; } }

        public static void LoadLevel(string name) { Engine.RequestScene(name); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestSceneAsync(name); }

        // From UNITY_PERSISTENT_DATA_PATH, else a folder under the system temp dir; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "unity-standin-persistent");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        // The game targets mobile: it runs its Android code path.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Always reports a local-area connection, unlike Unity, which reports the device's current
        /// network state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>
        /// Always English, unlike Unity, which reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>
        /// Only logs the URL, unlike Unity, which opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback cb = logMessageReceived;
            if (cb != null) cb(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        static void Write(LogType type, string msg, string stack, string console = null)
        {
            if (type == LogType.Log) Console.WriteLine(msg);
            else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ") + (console ?? msg));
            Application.RaiseLog(msg, stack ?? "", type);
        }

        static string Str(object o) { return o == null ? "Null" : o.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Str(message), null); }
        /// <summary>
        /// The context object is ignored in this stub, here and in the LogWarning and LogError
        /// overloads; Unity uses it to point at the object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message), null); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write(LogType.Error, Str(message), null); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace, exception.ToString());
        }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }

        /// <summary>
        /// These draw nothing in this stub; in Unity they draw lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}
