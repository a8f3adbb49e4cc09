// Stand-in for Unity's UnityEngine.Application and its enums (engine not rebuilt): the player on an Android phone; Quit and OpenURL are recorded, nothing leaves the process.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public enum SystemLanguage
    {
        Afrikaans = 0,
        Arabic = 1,
        Basque = 2,
        Belarusian = 3,
        Bulgarian = 4,
        Catalan = 5,
        Chinese = 6,
        Czech = 7,
        Danish = 8,
        Dutch = 9,
        English = 10,
        Estonian = 11,
        Faroese = 12,
        Finnish = 13,
        French = 14,
        German = 15,
        Greek = 16,
        Hebrew = 17,
        Icelandic = 19,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Latvian = 24,
        Lithuanian = 25,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Romanian = 29,
        Russian = 30,
        SerboCroatian = 31,
        Slovak = 32,
        Slovenian = 33,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        Ukrainian = 38,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
        Hungarian = 18
    }

    public class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static LogCallback s_LogHandlers;
        private static bool s_LogHooked;
        private static readonly List<string> s_OpenedURLs = new List<string>();

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }

        // Settable by a test (stand-in only); the player starts on a local network.
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // Settable by a test (stand-in only).
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>
        /// These strings are fixed in this stub, unlike Unity, which reports the values set for the
        /// build.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.standin.galrevia"; } }
        public static string productName { get { return "Galrevia"; } }
        public static string companyName { get { return "Galrevia"; } }
        public static string unityVersion { get { return "5.6.2f1"; } }
        public static bool genuine { get { return true; } }
        public static bool genuineCheckAvailable { get { return true; } }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static string persistentDataPath
        {
            get
            {
                string path = EngineSettings.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string temporaryCachePath
        {
            get
            {
                string path = EngineSettings.PersistentDataPath + "_Cache";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get
            {
                string path = EngineSettings.PersistentDataPath + "_Data";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        // Every scene name loads in the stand-in, so every level can be streamed.
        public static bool CanStreamedLevelBeLoaded(string levelName) { return !string.IsNullOrEmpty(levelName); }

        public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0; }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

        [Obsolete("Use SceneManager to determine what scenes have been loaded")]
        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

        [Obsolete("Application.CaptureScreenshot is obsolete. Use ScreenCapture.CaptureScreenshot instead")]
        public static void CaptureScreenshot(string filename) { }

        // Stand-in only: the URLs OpenURL was asked to open, in order.
        public static IList<string> OpenedURLs { get { return s_OpenedURLs.AsReadOnly(); } }

        // Stand-in only: how many times Quit was called; the process keeps running.
        public static int QuitCount { get; private set; }

        // For EngineLoop.Reset: back to the settings and records of a fresh start.
        internal static void ResetState()
        {
            s_OpenedURLs.Clear();
            QuitCount = 0;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            systemLanguage = SystemLanguage.English;
            targetFrameRate = -1;
            runInBackground = false;
            backgroundLoadingPriority = ThreadPriority.BelowNormal;
        }

        public static void OpenURL(string url) { s_OpenedURLs.Add(url); }

        public static void Quit() { QuitCount++; }

        public static void Quit(int exitCode) { QuitCount++; }

        public static event LogCallback logMessageReceived
        {
            add
            {
                if (!s_LogHooked)
                {
                    s_LogHooked = true;
                    Debug.MessageLogged += (condition, stackTrace, type) =>
                    {
                        LogCallback h = s_LogHandlers;
                        if (h != null) h(condition, stackTrace, type);
                    };
                }
                s_LogHandlers += value;
            }
            remove { s_LogHandlers -= value; }
        }
    }
}
