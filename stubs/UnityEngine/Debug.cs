// Stand-in for Unity's Debug, Application and PlayerPrefs, and the engine's console: each message is
// printed once, and a run of the same message is collapsed into one line with its count.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static string last;
        static int repeats;

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Exception)
                text = message.GetType().Name + ": " + ((Exception)message).Message + "\n" + ((Exception)message).StackTrace;
            Application.Report(text, type);
            string line = (type == LogType.Log ? "" : type + ": ") + text;
            Console(line);
        }

        internal static void Console(string line)
        {
            if (line == last)
            {
                repeats++;
                return;
            }
            Flush();
            last = line;
            System.Console.WriteLine(line);
        }

        // Prints the count of the last collapsed run, if any.
        public static void Flush()
        {
            if (repeats > 0)
                System.Console.WriteLine("  (the line above repeated " + repeats + " more times)");
            repeats = 0;
            last = null;
        }
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        public static string bundleIdentifier = "";
        public static event LogCallback logMessageReceived;

        internal static void Report(string text, LogType type)
        {
            if (logMessageReceived != null)
                logMessageReceived(text, "", type);
        }

        // No browser here: the address is printed.
        public static void OpenURL(string url)
        {
            Debug.Console("[OpenURL] " + url);
        }
    }

    // The values are kept in a file of "key=value" lines, read back on first use as the engine
    // keeps them between runs; Save writes it.
    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "survival-island", "prefs");
        static Dictionary<string, int> ints;

        static Dictionary<string, int> Ints
        {
            get
            {
                if (ints == null)
                {
                    ints = new Dictionary<string, int>();
                    if (File.Exists(path))
                        foreach (string[] pair in File.ReadAllLines(path).Select(line => line.Split('=')))
                            ints[pair[0]] = int.Parse(pair[1]);
                }
                return ints;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int v;
            return Ints.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
        }

        public static void DeleteAll()
        {
            Ints.Clear();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Nothing else writes the file here, whereas Unity also writes PlayerPrefs to disk
            // when the application quits.
            File.WriteAllLines(path, Ints.Select(kv => kv.Key + "=" + kv.Value));
        }
    }
}
