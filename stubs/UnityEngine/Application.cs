// Stand-in for Unity's Application, Screen, PlayerPrefs and the Android bridge (the engine and the phone are hosts:
// plain stand-ins). What a phone would show outside the game (a URL opened, a text shared, quitting) is reported
// on the player's output; PlayerPrefs are kept in a file so that progress survives a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
    public enum SystemLanguage { English, Korean, Japanese }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.syveria.mymomo";
        public static int targetFrameRate;
        // What the device shows outside the game; the player prints it.
        public static Action<string> report = Console.WriteLine;
        public static bool quitting;

        public static void OpenURL(string url) { report("open url: " + url); }
        public static void Quit()
        {
            foreach (GameObject go in Engine.Roots()) foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>()) Engine.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            quitting = true;
            report("quit");
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class PlayerPrefs
    {
        // The file the prefs are kept in: a setting of the player (tests point it at a temporary file).
        public static string path = "mymomo.prefs";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            return values;
        }
        // Forgets what was read, so the next access reads the file again (a restart).
        public static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static void DeleteKey(string key) { Values().Remove(key); }
        public static void SetString(string key, string value) { Values()[key] = value; }
        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values().TryGetValue(key, out v) ? v : defaultValue;
        }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            return int.TryParse(GetString(key, null), out v) ? v : defaultValue;
        }
        public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            return float.TryParse(GetString(key, null), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }
        public static void Save()
        {
            File.WriteAllLines(path, Values().OrderBy(p => p.Key).Select(p => p.Key + "\t" + p.Value));
        }
    }

    // The phone's Java side: keeps the intent the game builds and reports the text it would share.
    public class AndroidJavaObject
    {
        internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        internal string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string method, params object[] args)
        {
            if (method == "putExtra") extras[(string)args[0]] = args[1];
            else if (args.Length > 0) extras[method] = args[0];
            return (T)(object)this;
        }
        public void Call(string method, params object[] args)
        {
            AndroidJavaObject intent = args.Length > 0 ? args[0] as AndroidJavaObject : null;
            if (method == "startActivity" && intent != null)
            {
                AndroidJavaObject shared = (AndroidJavaObject)intent.extras["android.intent.extra.INTENT"];
                Application.report("share (" + intent.extras["android.intent.extra.TITLE"] + "): " + shared.extras["android.intent.extra.TEXT"]);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string field)
        {
            if (field == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            return (T)(object)("android.intent." + (field.StartsWith("ACTION_") ? "action." : "extra.") + field.Substring(field.IndexOf('_') + 1));
        }
        public T CallStatic<T>(string method, params object[] args)
        {
            AndroidJavaObject chooser = new AndroidJavaObject("android.content.Intent");
            chooser.extras["android.intent.extra.INTENT"] = args[0];
            chooser.extras["android.intent.extra.TITLE"] = args[1];
            return (T)(object)chooser;
        }
    }
}
