// Stand-in for UnityEngine's Debug (the engine is not here): messages go to standard error; nothing is drawn.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// Silences Log and LogWarning (errors still show), e.g. for tests.
        public static bool Quiet;

        public static void Log(object message)
        {
            if (!Quiet) Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            if (!Quiet) Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }
}
