// Stand-in for UnityEngine's Time (the engine is not here): simulated time that Engine.Step advances frame by
// frame; realtimeSinceStartup is the unscaled simulated time, not the clock.
namespace UnityEngine
{
    public static class Time
    {
        static double scaled, real;

        public static float time => (float)scaled;
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => (float)real;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            real += dt;
            deltaTime = dt * timeScale;
            scaled += deltaTime;
        }

        internal static void Reset()
        {
            scaled = real = 0;
            deltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }
}
