/*
 * Exposes build flags read from AMConfigsParser's build parameters, plus a launch counter kept in
 * PlayerPrefs. On Awake it keeps the screen from sleeping and, for non-pro builds, passes false to
 * AMEvents.Ad.EnableCross.
 */
using UnityEngine;

public class ApplicationManager : MonoBehaviour {

    public static bool isPaid
    {
        get
        {
            // Both flags check _loaded first, so any read before the build parameters load returns
            // false (a non-pro, non-screenshot build).
            if (AMConfigsParser.AMBuildParamsInside._loaded && AMConfigsParser.AMBuildParamsInside.payment == "pro")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool isScreenshot
    {
        get
        {
            if (AMConfigsParser.AMBuildParamsInside._loaded && AMConfigsParser.AMBuildParamsInside.build_type == "screenshot")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static int launchesCount {
        get {
            // GetInt returns 0 for a key never saved, so a fresh install reports isFirstLaunch
            // until a caller stores a non-zero count.
            return PlayerPrefs.GetInt("launchesCount");
        }
        set {
            PlayerPrefs.SetInt("launchesCount", value);
        }
    }

    public static bool isFirstLaunch {
        get
        {
            return launchesCount == 0;
        }
    }

    void Awake() {
        // NeverSleep stops the screen dimming for the whole session, not only this scene.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (!isPaid) {
            AMEvents.Ad.EnableCross(false);
        }
    }
}
