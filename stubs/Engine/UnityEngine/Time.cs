// Part of the Unity engine stand-in (see README.md): Time, Screen, Application, SystemInfo, Debug, Handheld.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public const float FrameTime = 1f / 60f;
        private static float _time;
        private static float _realtime;
        private static float _timeScale = 1f;
        private static float _maximumDeltaTime = 1f / 3f;

        public static float time { get { return _time; } }
        /// <summary>
        /// Always a fixed 1/60 s, lowered to maximumDeltaTime if that is smaller and then scaled,
        /// where Unity measures each frame: at timeScale 0.5 every frame gives 1/120 s.
        /// </summary>
        public static float deltaTime { get { return Math.Min(FrameTime, _maximumDeltaTime) * _timeScale; } }

        // Frame time without the scale: the Player's frames are the device's clock.
        public static float realtimeSinceStartup { get { return _realtime; } }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value; }
        }

        public static float maximumDeltaTime
        {
            get { return _maximumDeltaTime; }
            set { _maximumDeltaTime = value; }
        }

        internal static void Advance()
        {
            _time += deltaTime;
            _realtime += FrameTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 960 by 640 screen; Unity reports the actual display.
        /// </summary>
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum SystemLanguage
    {
        English = 10,
        Russian = 30
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        /// <summary>
        /// Fixed answers for an Android device on a local network with English set; Unity reports
        /// the device it runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static bool isPlaying { get { return true; } }

        // Ends the Player after the current frame.
        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            PlayerLoop.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only prints the address; Unity opens it.
            Console.WriteLine("[Application] OpenURL " + url);
        }

        // The page that hosts the web build runs these (stubs/Engine/Kongregate).
        public static void ExternalCall(string functionName, params object[] args)
        {
            KongregatePage.Run(functionName + "(" + string.Join(", ", args) + ")");
        }

        public static void ExternalEval(string script)
        {
            KongregatePage.Run(script);
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed values where Unity queries the hardware.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string deviceName { get { return "Player"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static int maxTextureSize { get { return 4096; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public static class Handheld
    {
        // No video here: says what would play, and returns as a finished movie does.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Console.WriteLine("[Handheld] PlayFullScreenMovie " + path + " " + controlMode);
            return true;
        }

        public static void Vibrate()
        {
            Console.WriteLine("[Handheld] Vibrate");
        }
    }
}
