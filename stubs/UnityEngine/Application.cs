// Stand-in for Unity's Application, Screen and SystemInfo (not the real engine)
using System;
using System.Globalization;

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
        WebGLPlayer = 17,
        TizenPlayer = 23
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        static int m_targetFrameRate = -1;

        // The game ships on mobile; the stand-in answers as the Android player.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string version { get { return "1.0"; } }
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get { return m_targetFrameRate; } set { m_targetFrameRate = value; } }

        /// <summary>
        /// Unity reports the device's language, but this stub reads GAME_SYSTEM_LANGUAGE (an enum
        /// name, in any case) and otherwise this machine's UI culture. For example, zh-TW gives
        /// ChineseTraditional, and de-DE gives German through its parent culture's English name.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                string env = Environment.GetEnvironmentVariable("GAME_SYSTEM_LANGUAGE");
                if (!string.IsNullOrEmpty(env) && Enum.TryParse(env, true, out lang)) return lang;
                CultureInfo c = CultureInfo.CurrentUICulture;
                if (c.Name.StartsWith("zh")) return c.Name.Contains("Hant") || c.Name.EndsWith("TW") || c.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                if (c.TwoLetterISOLanguageName == "iv") return SystemLanguage.English;
                string english = c.IsNeutralCulture || c.Parent == null ? c.EnglishName : c.Parent.EnglishName;
                if (english.Contains(" (")) english = english.Substring(0, english.IndexOf(" ("));
                return Enum.TryParse(english, true, out lang) ? lang : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// This only writes a line, whereas Unity opens the URL.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.Write("[App] OpenURL " + url); }

        public static void Quit()
        {
            EngineHost.Write("[App] Quit");
            foreach (GameObject go in EngineHost.objects.ToArray())
                if (!go.m_destroyed && go.activeInHierarchy) EngineHost.Deliver(go, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            EngineHost.quitRequested = true;
        }

        internal static void Reset() { m_targetFrameRate = -1; runInBackground = false; }
    }

    public sealed class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    /// <summary>
    /// The size is fixed at 1280 by 720, whereas Unity reports the real display.
    /// </summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public enum OperatingSystemFamily
    {
        Other = 0,
        MacOSX = 1,
        Windows = 2,
        Linux = 3
    }

    /// <summary>
    /// Every value is fixed except processorCount, whereas Unity reads them from the device.
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-device-0001"; } }
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string deviceName { get { return "stand-in"; } }
        public static DeviceType deviceType { get { return DeviceType.Handheld; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        public static OperatingSystemFamily operatingSystemFamily { get { return OperatingSystemFamily.Other; } }
        public static string processorType { get { return "stand-in CPU"; } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int processorFrequency { get { return 0; } }
        public static int systemMemorySize { get { return 2048; } }
        public static int graphicsMemorySize { get { return 512; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVendor { get { return "none"; } }
        public static int graphicsDeviceID { get { return 0; } }
        public static Rendering.GraphicsDeviceType graphicsDeviceType { get { return Rendering.GraphicsDeviceType.Null; } }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Null = 4,
        OpenGLES2 = 8,
        OpenGLES3 = 11,
        OpenGLCore = 17,
        Vulkan = 21
    }
}
