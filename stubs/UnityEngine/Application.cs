// Stand-in for UnityEngine's Application and its enums (the engine is not here): persistentDataPath is a setting
// that the host and tests change; the network is always reachable (hosts are mapped in WWW.HostMap); OpenURL is
// recorded and printed (Debug.Log), nothing is opened.
using System;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum ThreadPriority
    {
        Low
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
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName => SceneManager.GetActiveScene().name;
        public static string bundleIdentifier => "com.example.game";
        public static ThreadPriority backgroundLoadingPriority { get; set; }

        /// The last URL given to OpenURL (nothing is opened).
        public static string LastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("Opened URL " + url);
        }
    }
}
