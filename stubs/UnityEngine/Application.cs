// Stand-in for the Unity engine: Application, PlayerPrefs, Debug, the Android bridge and SerializeField.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>Set by the host (created when read). Default: unity-standin under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Path.GetTempPath(), "unity-standin");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static NetworkReachability internetReachability =>
            Engine.NoNetwork ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.pendingLevel = name;

        public static void OpenURL(string url) => Engine.Write("Application.OpenURL: " + url);

        /// <summary>Logged; sets Engine.QuitRequested, and OnApplicationQuit is sent at the end of the frame.</summary>
        public static void Quit()
        {
            Engine.Write("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Kept in PlayerPrefs.txt (key TAB value lines) under persistentDataPath; read on first
    /// use after that path changes, written by Save.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        static string loadedFrom;

        static string PrefsFile => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                string file = PrefsFile;
                if (values != null && loadedFrom == file) return values;
                values = new Dictionary<string, int>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 2 && int.TryParse(parts[1], out int v)) values[parts[0]] = v;
                    }
                return values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(PrefsFile, Values.Select(kv => kv.Key + "\t" + kv.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Write("Error: " + (message?.ToString() ?? "Null"));
    }

    /// <summary>The Java side is simulated for the activity ("currentActivity"): ExternaStorage(dir)
    /// makes and returns a folder under persistentDataPath, WriteFile(path, bytes) writes it and gives 1.
    /// Every call is logged as "Android: Method(arguments)".</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("currentActivity");
            Engine.Write("Android: " + className + "." + fieldName + " is not available");
            return default;
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);

        public T Call<T>(string methodName, params object[] args) => Invoke(methodName, args) is T result ? result : default;

        object Invoke(string methodName, object[] args)
        {
            args ??= Array.Empty<object>();
            Engine.Write("Android: " + methodName + "(" + string.Join(", ", args.Select(a => a is byte[] b ? "byte[" + b.Length + "]" : a?.ToString() ?? "null")) + ")");
            if (className != "currentActivity") return null;
            try
            {
                switch (methodName)
                {
                    case "ExternaStorage":
                        string dir = Path.Combine(Application.persistentDataPath, ((string)args[0]).TrimStart('/'));
                        Directory.CreateDirectory(dir);
                        return dir;
                    case "WriteFile":
                        File.WriteAllBytes((string)args[0], (byte[])args[1]);
                        return 1;
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Engine.Write("Android: " + methodName + " failed: " + e.Message);
                return methodName == "WriteFile" ? 0 : "";
            }
            return null;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
