// Stand-in for the Unity engine: Time, Random, Debug, Application, SceneManager and UnityEngine.Windows.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        static float scale = 1f;

        public static float timeScale
        {
            get { return scale; }
            set
            {
                if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative");
                scale = value;
            }
        }

        /// <summary>
        /// Each frame lasts the host's fixed step, so deltaTime never varies at a given timeScale,
        /// whereas Unity measures the real time between frames.
        /// </summary>
        public static float deltaTime { get { return EngineHost.FrameStep * scale; } }
        public static float unscaledDeltaTime { get { return EngineHost.FrameStep; } }
        public static float time { get { return (float)timeD; } }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            timeD = 0;
            scale = 1f;
            frameCount = 0;
        }
    }

    // Xorshift128, seeded the way Unity seeds it, so a seed gives a repeatable sequence.
    public static class Random
    {
        static uint x, y, z, w;

        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            x = (uint)seed;
            y = x * 1812433253u + 1u;
            z = y * 1812433253u + 1u;
            w = z * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = x ^ (x << 11);
            x = y; y = z; z = w;
            w = w ^ (w >> 19) ^ t ^ (t >> 8);
            return w;
        }

        // In [0, 1], both ends included.
        public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return (int)(minInclusive + Next() % (long)((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return (int)(minInclusive - Next() % (long)((long)minInclusive - maxExclusive));
            return minInclusive;
        }
    }

    public static class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Console.WriteLine(Text(message)); }
        /// <summary>
        /// Warnings and errors print the same plain console line as Log, with no severity or stack
        /// trace as Unity's console shows.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(Text(message)); }
        public static void LogError(object message) { Console.WriteLine(Text(message)); }

        // Nothing is drawn in this stand-in.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }

        /// <summary>
        /// Always "1.0", whereas Unity returns the project's version setting.
        /// </summary>
        public static string version { get { return "1.0"; } }

        public static void Quit() { EngineHost.QuitRequested = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame, as in Unity.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!EngineHost.HasScene(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Lifecycle.pendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.Windows
{
    public static class CrashReporting
    {
    }
}
