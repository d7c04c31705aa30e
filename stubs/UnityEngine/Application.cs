// Stand-in for UnityEngine's Application and its enums (the engine is not here): settings that the host and
// tests may change (persistentDataPath, internetReachability); OpenURL and Quit are only recorded.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }

    public static class Application
    {
        static string persistent;

        /// Defaults to a folder under the temporary folder; PlayerPrefs keep their file there.
        public static string persistentDataPath
        {
            get => persistent ??= Path.Combine(Path.GetTempPath(), "UnityEngineStandIn");
            set => persistent = value;
        }

        public static string dataPath => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
        public static string bundleIdentifier => "com.example.game";
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;
        public static int targetFrameRate { get; set; } = -1;

        /// The last URL given to OpenURL (nothing is opened).
        public static string LastOpenedURL { get; private set; }

        /// Set by Quit; the host ends its run when it sees it.
        public static bool QuitRequested { get; private set; }

        public static void OpenURL(string url) => LastOpenedURL = url;

        public static void Quit() => QuitRequested = true;
    }
}
