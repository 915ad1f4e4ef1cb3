using System;
using UnityEngine;

/// <summary>
/// Keeps the wall-clock time of the last save in PlayerPrefs, so time spent away can be credited.
/// </summary>
public sealed class TimeManager
{
    const string launchTimeKey = "launchTime";

    public static void SaveLaunchTime()
    {
        PlayerPrefs.SetString(launchTimeKey, DateTime.UtcNow.Ticks.ToString());
    }

    /// <summary>
    /// Whole seconds since the last save; 0 when nothing is saved yet.
    /// </summary>
    public static int PassedTimeInSeconds()
    {
        if (!PlayerPrefs.HasKey(launchTimeKey))
            return 0;
        DateTime launchTime = new DateTime(long.Parse(PlayerPrefs.GetString(launchTimeKey)), DateTimeKind.Utc);
        return (int)(DateTime.UtcNow - launchTime).TotalSeconds;
    }
}
