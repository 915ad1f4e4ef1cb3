// Stand-ins for the SDK services the game calls, each in its own namespace as the game names it:
// build parameters (AMConfigsParser), analytics (AnalytiAll), the plug-in loader (CustomCode) and
// remote config (GCCStaticData, GCCconfigsHandler).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace AMConfigsParser
{
    /// <summary>Build parameters: loaded; payment is never "pro"; build_type from GAME_BUILD_TYPE.</summary>
    public static class AMBuildParamsInside
    {
        public static bool _loaded { get { return true; } }
        public static string payment { get { return "free"; } }
        public static string build_type { get { return Environment.GetEnvironmentVariable("GAME_BUILD_TYPE") ?? "release"; } }
    }
}

namespace AnalytiAll
{
    /// <summary>Analytics: prints each event as one line "analytics: name properties".</summary>
    public static class EventManager
    {
        static void Print(string name, string properties) { Console.WriteLine(("analytics: " + name + " " + properties).TrimEnd()); }

        public static void LogEvent(string eventName) { Print(eventName, ""); }
        public static void LogEvent(string eventName, Dictionary<string, string> properties)
        {
            Print(eventName, string.Join(" ", properties.Select(p => p.Key + "=" + p.Value)));
        }
        public static void InappPurchaseCompleted(string id) { Print("InappPurchaseCompleted", "id=" + id); }
        public static void InappPurchaseCancelled(string id) { Print("InappPurchaseCancelled", "id=" + id); }
        public static void InappPurchaseFailed(string id) { Print("InappPurchaseFailed", "id=" + id); }
        public static void InappPurchaseRestored(bool success) { Print("InappPurchaseRestored", "success=" + success); }
    }
}

namespace CustomCode
{
    /// <summary>Plug-in loader: ready at once.</summary>
    public static class CustomResourcesManager
    {
        public static void isInitPlugin(Action onInit) { onInit(); }
    }
}

/// <summary>Remote config service: the mode comes from GAME_CONFIG_MODE.</summary>
public static class GCCStaticData
{
    public static string GetMod() { return Environment.GetEnvironmentVariable("GAME_CONFIG_MODE") ?? "release"; }
}

/// <summary>Remote config: stored under PlayerPrefs "gcc_configs", fetched from the file GAME_CONFIG names when missing.</summary>
public static class GCCconfigsHandler
{
    static string path
    {
        get { return Environment.GetEnvironmentVariable("GAME_CONFIG") ?? Path.Combine(AppContext.BaseDirectory, "Resources", "easy_configs.json"); }
    }

    public static void GCCConfigs()
    {
        if (!PlayerPrefs.HasKey("gcc_configs"))
            PlayerPrefs.SetString("gcc_configs", File.ReadAllText(path));
    }

    public static string GetConfigs() { return PlayerPrefs.GetString("gcc_configs"); }
}
