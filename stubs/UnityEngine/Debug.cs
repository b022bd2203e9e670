// Stand-in for the Unity engine's Debug, Application (paths, log callback), LogType and SendMessageOptions.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    /// <summary>
    /// Only Log, LogWarning, LogError and LogException exist here, while Unity's Debug also has
    /// overloads taking a context object, the Format variants and Assert.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Application.Post(Text(message), Trace(), LogType.Log); }
        public static void LogWarning(object message) { Application.Post(Text(message), Trace(), LogType.Warning); }
        public static void LogError(object message) { Application.Post(Text(message), Trace(), LogType.Error); }

        public static void LogException(Exception exception)
        {
            Application.Post(exception.GetType().Name + ": " + exception.Message, ScriptFrames(exception.StackTrace), LogType.Exception);
        }

        // Drops the reflection frames between the engine's message call and the script.
        static string ScriptFrames(string trace)
        {
            if (trace == null)
                return "";
            List<string> lines = new List<string>();
            foreach (string line in trace.Split('\n'))
            {
                if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_"))
                    lines.Add(line.TrimEnd('\r'));
            }
            return string.Join("\n", lines);
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        static string Trace() { return new System.Diagnostics.StackTrace(2, false).ToString(); }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        static string s_PersistentDataPath;
        static string s_DataPath;
        static string s_StreamingAssetsPath;
        static bool s_Posting;

        // A reset starts a new run: the destroyed scripts' log handlers go, as with a fresh app.
        static Application()
        {
            Engine.Resetting += () => logMessageReceived = null;
        }

        public static string identifier { get; set; } = "com.DefaultCompany.Game";

        // Created on demand; the host may point it elsewhere.
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistent");
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        /// <summary>
        /// In Unity, dataPath, streamingAssetsPath and persistentDataPath can only be read; here
        /// each can be set, and an unset one falls under the system temp folder.
        /// </summary>
        public static string dataPath
        {
            get { return s_DataPath ?? Path.Combine(Path.GetTempPath(), "UnityStandIn", "Data"); }
            set { s_DataPath = value; }
        }

        public static string streamingAssetsPath
        {
            get { return s_StreamingAssetsPath ?? Path.Combine(dataPath, "StreamingAssets"); }
            set { s_StreamingAssetsPath = value; }
        }

        // Writes to the console and raises logMessageReceived (not again for a log made inside a handler).
        internal static void Post(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            if (type == LogType.Exception)
                Console.WriteLine(stackTrace);
            LogCallback handler = logMessageReceived;
            if (handler == null || s_Posting)
                return;
            s_Posting = true;
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in logMessageReceived handler: " + e);
            }
            finally
            {
                s_Posting = false;
            }
        }
    }
}
