// Stand-in for UnityEngine's Screen and SleepTimeout (the engine is not here): a portrait screen whose size the
// host or a test may set.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
