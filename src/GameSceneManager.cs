using UnityEngine;

/// <summary>
/// Entry point of the game scene: loads data, then either resumes a saved village or runs the
/// tutorial first.
/// </summary>
public class GameSceneManager : MonoBehaviour
{
    // Special event for time count
    public static event TimeHasPassed timeHasPassed = delegate{ };
    /// <summary>
    /// Receives the seconds counted from the last saved launch time.
    /// </summary>
    public delegate void TimeHasPassed(int passedTime);

    // Field for start information
    bool isGameStarted = false;   // statement for "startworking"

    // Refs for necessary objects
    public TutorialPanelControl tutorialControl;
    public ResourcesControl resourcesControl;
    public DecorativeHutControl[] hutControl;

    public Animator removeAdsAnim;


    // Field for particular project
    public static bool isTutorialCompleted
    {
        // Missing key reads as 0, so a fresh install always counts as tutorial not done.
        get{ return PlayerPrefs.GetInt("TutorStatus", 0) != 0; }
        set{ PlayerPrefs.SetInt("TutorStatus", (value) ? 1 : 0); }
    }


    /// <summary>
    /// Launces of game scene
    /// </summary>
    private void Start()
    {
        ApplicationManager.launchesCount++;
        print("start of game scene " + isGameStarted);

        // Parsing runs before resources and huts load, so hut data is ready when they read it.
        HutParametersParser.Parse();
        resourcesControl.SetResourcesInStart();    // load resources data from PlayerPrefs
        foreach(DecorativeHutControl control in hutControl)
            control.SetNewSkinLevels();            // try to load skins or generate new

        // Only a finished tutorial credits time away; otherwise time would be paid for a village
        // that is about to be wiped.
        if(isTutorialCompleted)      // common start
        {
            // compute passed time from last save and put time in TimeManager script
            // launch special event for time count 
            timeHasPassed(TimeManager.PassedTimeInSeconds());
            isGameStarted = true;
            foreach(DecorativeHutControl control in hutControl)
                control.SetHutInStart();       // load houses
            removeAdsAnim.Play("Appearing");
        }
        else   // start only after closing tutor
        {
            // Deleting then reloading resets resources to defaults, so a tutorial restarted after
            // an earlier run begins from a clean state.
            resourcesControl.DeletePrefs();        // delete all resource data from PlayerPrefs 
            resourcesControl.SetResourcesInStart();   // restore default field values
            foreach(DecorativeHutControl control in hutControl)
                control.DeletePrefs();   

            // Subscribed before StartTutorial so completion cannot fire with no handler attached.
            TutorialStep.tutorialCompleted += OnTutorialCompleted;
            tutorialControl.StartTutorial();
        }
    }

    private void OnTutorialCompleted()
    {
        Debug.Log("tutorial completed in GSM");
        isTutorialCompleted = true;
        isGameStarted = true;
        TutorialPanelControl.instance.FinishTutorial();
        removeAdsAnim.Play("Appearing");

        // On the first launch the tutorial ends with an interstitial; on later launches
        // the other ad call is used.
        if(ApplicationManager.launchesCount > 1)
            InterstitialManager.ShowBeggar();
        else
        {
            CustomAnalyt.VideoCall("tutorialFinish");
            InterstitialManager.ShowInterstitial();
        }
    }


    /// <summary>
    /// Losing focus saves the time, regaining it pays out the gap; nothing runs until the game has
    /// started.
    /// </summary>
    private void OnApplicationFocus(bool isFocus)
    {
        if(isGameStarted)
        {
            if(isFocus)
            {
                int passedTime = TimeManager.PassedTimeInSeconds();
                // Gaps of two seconds or less are ignored, so brief focus flickers give no reward.
                if(passedTime > 2)
                {
                    timeHasPassed(passedTime);
                    print("PASSED TIME = " + passedTime);
                }
            }
            else
                TimeManager.SaveLaunchTime();
        }
    }


    private void OnDestroy() 
    {
        // Saved on destroy too, so a scene exit without a focus loss still records the time.
        TimeManager.SaveLaunchTime();
        // A scene left before the tutorial ends leaves no handler behind.
        TutorialStep.tutorialCompleted -= OnTutorialCompleted;
    }
}
