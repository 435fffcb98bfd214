// Stand-in for UnityEngine.Debug, Application, SystemInfo and Time (Unity engine): console output and host values.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true here, whereas Unity gives false in a non-development player build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static bool isPlaying { get; set; } = true;
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName; } }
        /// <summary>
        /// A fixed name here, whereas Unity reports the name of the actual graphics card.
        /// </summary>
        public static string graphicsDeviceName { get { return "none (headless)"; } }
        public static GraphicsDeviceType graphicsDeviceType { get { return GraphicsDeviceType.Headless; } }
        /// <summary>
        /// Always zero here, whereas Unity reports video memory in megabytes.
        /// </summary>
        public static int graphicsMemorySize { get { return 0; } }
        public static int maxTextureSize { get { return 16384; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// Always zero here, whereas Unity reports the processor frequency in MHz.
        /// </summary>
        public static int processorFrequency { get { return 0; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public enum GraphicsDeviceType { Headless }

    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal static float frameDelta, unscaledFrameDelta, scaledTime, realTime, fixedTime;
        internal static bool inFixedStep;
        internal static int frames;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get { return unscaledFrameDelta; } }
        public static float time { get { return inFixedStep ? fixedTime : scaledTime; } }
        public static float unscaledTime { get { return realTime; } }
        public static int frameCount { get { return frames; } }
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

        internal static void Reset()
        {
            frameDelta = unscaledFrameDelta = scaledTime = realTime = fixedTime = 0f;
            frames = 0; timeScale = 1f; fixedDeltaTime = 0.02f; inFixedStep = false;
        }
    }
}
