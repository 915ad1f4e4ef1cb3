/*
 * Static wrappers turn game moments (building, upgrades, rating, tutorial, ads, purchases) into
 * named events with string properties and send them through AnalytiAll.EventManager.LogEvent. Each
 * call builds a fresh property dictionary, so calls share no state. A Button subclass in the same
 * file plays a tap sound on every click.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomAnalyt : MonoBehaviour {

    // HUTS

    public static void HutBuilt(HutName _hutname)
    {
        string eventName = "game.build";
        Dictionary<string, string> eventProperties = new Dictionary<string, string>();

        // GetHutString indexes its table directly, so a HutName missing from ObjectKeys throws
        // before any event is logged.
        eventProperties.Add("name", ObjectKeys.GetHutString(_hutname));

        AnalytiAll.EventManager.LogEvent(eventName, eventProperties);
    }

    /// <summary>
    /// Rate, capacity and level upgrades all log the same "game.upgrade" event and differ only in
    /// the "type" property: speed, capacity or decorative.
    /// </summary>
    public static void RateUpgraded(HutName _hutname, int level)
    {
        Upgraded(_hutname, level, "speed");
    }

    public static void CapacityUpgraded(HutName _hutname, int level)
    {
        Upgraded(_hutname, level, "capacity");
    }

    public static void LevelUpgraded(HutName _hutname, int level)
    {
        Upgraded(_hutname, level, "decorative");
    }

    static void Upgraded(HutName _hutname, int level, string type)
    {
        string eventName = "game.upgrade";
        Dictionary<string, string> eventProperties = new Dictionary<string, string>();

        eventProperties.Add("name", ObjectKeys.GetHutString(_hutname));
        eventProperties.Add("type", type);
        // Concatenating with string.Empty turns the int into its decimal text, e.g. level 3
        // becomes "3", because every property value must be a string.
        eventProperties.Add("level", string.Empty + level);

        AnalytiAll.EventManager.LogEvent(eventName, eventProperties);
    }

    // RATING

    public static void RatingOpened()
    {
        AnalytiAll.EventManager.LogEvent("game.rating.show");
    }

    public static void RatingSuccess()
    {
        AnalytiAll.EventManager.LogEvent("game.rating.success");
    }

    public static void RatingFail()
    {
        AnalytiAll.EventManager.LogEvent("game.rating.fail");
    }

    // TUTORIAL

    public static void TutorialStarted()
    {
        AnalytiAll.EventManager.LogEvent("game.tutorial.start");
    }

    public static void TutorialFinished()
    {
        AnalytiAll.EventManager.LogEvent("game.tutorial.finish");
    }

    // ADS

    public static void ShowStart()
    {
        AnalytiAll.EventManager.LogEvent("ads.ShowStartWindow");
    }

    public static void ShowBeggar()
    {
        AnalytiAll.EventManager.LogEvent("ads.ShowBeggar");
    }

    public static void VideoCall(string source)
    {
        string eventName = "ads.VideoCall";
        Dictionary<string, string> eventProperties = new Dictionary<string, string>();

        eventProperties.Add("source", source);

        AnalytiAll.EventManager.LogEvent(eventName, eventProperties);
    }

    public static void NoInternet()
    {
        AnalytiAll.EventManager.LogEvent("ads.NoInternet");
    }

    // PURCHASE

    public static void PurchCall(string inAppID, string callFrom)
    {
        // Call, Fail and Success all use the same "inAppID" key, so one product's purchase events
        // can be grouped together; only Call also records where the purchase started.
        string eventName = "purchasing.Call";
        Dictionary<string, string> eventProperties = new Dictionary<string, string>();

        eventProperties.Add("inAppID", inAppID);
        eventProperties.Add("callFrom", callFrom);

        AnalytiAll.EventManager.LogEvent(eventName, eventProperties);
    }

    public static void PurchFail(string inAppID)
    {
        string eventName = "purchasing.Fail";
        Dictionary<string, string> eventProperties = new Dictionary<string, string>();

        eventProperties.Add("inAppID", inAppID);

        AnalytiAll.EventManager.LogEvent(eventName, eventProperties);
    }

    public static void PurchSuccess(string inAppID)
    {
        string eventName = "purchasing.Success";
        Dictionary<string, string> eventProperties = new Dictionary<string, string>();

        eventProperties.Add("inAppID", inAppID);

        AnalytiAll.EventManager.LogEvent(eventName, eventProperties);
    }

    /// <summary>
    /// Restore carries no product id and logs with no properties.
    /// </summary>
    public static void PurchRestore()
    {
        AnalytiAll.EventManager.LogEvent("purchasing.Restore");
    }
}

/// <summary>
/// Button that wires its own tap sound from code, so every instance clicks without any listener
/// being set up in the inspector.
/// </summary>
public class CustomButton : UnityEngine.UI.Button
{
    /// <summary>
    /// Selectable's own enable work runs first; the listener is re-added on each enable and
    /// removed on disable.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        // Because each enable is paired with a removal, repeated enable and disable cycles leave
        // exactly one tap listener. Without the removal, each re-enable would add another listener
        // and the sound would play several times per click.
        onClick.AddListener(PlayTapSound);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        onClick.RemoveListener(PlayTapSound);
    }

    /// <summary>
    /// Static, so each enable and disable creates a delegate to the same method; RemoveListener
    /// matches on it and drops the listener that OnEnable added.
    /// </summary>
    static void PlayTapSound()
    {
        NTSound.GetSound("tap").PlayOneShot();
    }
}
