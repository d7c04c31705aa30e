// Stand-in for UnityEngine's Screen and SleepTimeout (the engine is not here): a portrait screen of 1080 x 1920.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
