/*
 * Drives the game inside the test process through the stub engine. Each test seeds PlayerPrefs,
 * registers and loads the host's scenes, and moves time forward with Engine.Run or Engine.Frame.
 * It then finds objects by name, or captures console output to count analytics and audio lines.
 * The constructor points the game's prefs and leaderboard files at a new temporary folder through
 * process-wide environment variables before anything is launched.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// In this process: a completed purchase, which only a test may make, and the small
/// helpers; and what no typed command reaches: objects enabled again, a scene reloaded, another
/// device language. Tests of this class share the engine, so they run one at a time.
/// </summary>
public class EngineTests
{
    public EngineTests()
    {
        // CreateTempSubdirectory makes a new uniquely named folder on each call, and xUnit builds
        // a new instance of the class for each test, so each test gets fresh file paths.
        var dir = Directory.CreateTempSubdirectory("village").FullName;
        Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(dir, "prefs.json"));
        Environment.SetEnvironmentVariable("GAME_LEADERBOARD", Path.Combine(dir, "leaderboard.json"));
    }

    /// <summary>
    /// Returns the first live object with that name, in creation order. A name used twice gives the
    /// earlier object, and a name not found gives null.
    /// </summary>
    static GameObject Named(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }

    /// <summary>The host's scenes started, with ads on, by a player with or without the tutorial done.</summary>
    static void Launch(bool tutorialDone, int launches)
    {
        // These prefs are written before the scenes are registered and loaded, so they are already
        // in place when the first scene builds.
        PlayerPrefs.SetInt("TutorStatus", tutorialDone ? 1 : 0);
        PlayerPrefs.SetInt("launchesCount", launches);
        PlayerPrefs.SetInt("No Ads", 0);
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    /// <summary>The host's scenes, started by a player past the tutorial, until the game scene has loaded.</summary>
    static void StartAsVeteran()
    {
        Launch(true, 0);
        // Four seconds at Engine.FrameTime of 1/32 s is Math.Round(4 / 0.03125) = 128 frames.
        Engine.Run(4);
    }

    /// <summary>A player's tap on a button, then half a second, as the host does.</summary>
    static void Tap(string name)
    {
        Named(name).GetComponent<Button>().onClick.Invoke();
        // Half a second is 16 frames, which gives the click's effects and any queued destroys time
        // to run.
        Engine.Run(0.5f);
    }

    /// <summary>What the game printed while it played.</summary>
    static string Printed(Action play)
    {
        var console = Console.Out;
        var output = new StringWriter();
        // Console output is swapped for a buffer, and the finally block puts the real writer back
        // even if play throws.
        Console.SetOut(output);
        try { play(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Splitting on the text gives one piece more than the number of occurrences. For example, "a x
    /// b x" split on "x" gives three pieces, which counts as 2.
    /// </summary>
    static int Count(string output, string text) { return output.Split(text).Length - 1; }

    [Fact]
    public void CompletedPurchaseTurnsBannersOffAndRemovesTheButtons()
    {
        StartAsVeteran();
        Assert.True(InterstitialManager.hasBanner);
        Assert.NotNull(Named("removeAds"));

        IAP.instance.ProcessPurchase(new PurchaseEventArgs(IAP.m_Controller.products.WithID("No Ads")));
        // Flush carries out any Destroy calls queued so far without running a frame, so objects
        // destroyed by the purchase are already gone when the asserts run.
        Engine.Flush();

        Assert.False(InterstitialManager.hasBanner);
        Assert.Null(Named("removeAds"));
        Assert.Null(Named("beggarRemoveAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("No Ads"));
    }

    [Fact]
    public void SmallHelpersSetTheSpeedTurnPlayTheBuildSoundAndLoadScenes()
    {
        // A "tap" NTSound is made only when none exists yet, because Named would find the older
        // one first.
        if (Named("tap") == null) new GameObject("tap", typeof(NTSound));
        var speed = new GameObject("speed", typeof(Toggle), typeof(DEBUGChangeSpeedToggle));
        speed.GetComponent<DEBUGChangeSpeedToggle>().newTimeScale = 10;
        speed.GetComponent<Toggle>().isOn = true;
        Assert.Equal(10, Time.timeScale);
        // Time.timeScale is static, so it is set back to 1 before the following frames are run.
        Time.timeScale = 1;

        var spinner = new GameObject("spinner", typeof(MC_AutoRotate));
        spinner.GetComponent<MC_AutoRotate>().rotation = new Vector3(0, 0, 90);
        Engine.Run(1);
        // One second is 32 frames. The z angle is compared with 90 to three decimal places.
        Assert.Equal(90, spinner.transform.eulerAngles.z, 3);

        StartAsVeteran();
        var sound = Named("build").GetComponent<AudioSource>();
        sound.Stop();
        // With woodHut's sound effects disallowed, the loop's second pass asserts the build sound
        // is still silent after woodHut, so only stoneHut's build can make it play.
        Named("woodHut").GetComponent<AnimationSoundEffects>().allowPlaySound = false;
        foreach (var hut in new[] { "woodHut", "stoneHut" })
        {
            Assert.False(sound.isPlaying);
            Named(hut).GetComponent<Button>().onClick.Invoke();
            Engine.Run(1);
            Named("buildBuy").GetComponent<Button>().onClick.Invoke();
            Engine.Run(1);
            Assert.True(Named(hut + "Skin1").activeSelf);
        }
        Assert.True(sound.isPlaying);

        // Build indexes 0 and 1 are replaced with one-object scenes, so the scene changes below
        // can be seen by object name.
        Engine.AddScene(0, "first", () => new GameObject("in first"));
        Engine.AddScene(1, "second", () => new GameObject("in second"));
        SceneManager.LoadScene(0);
        CustomSceneManager.LoadNextScene();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(Named("in first"));
        CustomSceneManager.ReloadCurrentScene();
        // Reloading destroys the old "in second" before it builds again, so exactly one remains.
        Assert.Single(Engine.Objects, o => o.name == "in second");
        CustomSceneManager.LoadPrevSceneAsync();
        // The asynchronous load has not switched scenes yet, and the name only changes to "first"
        // after one more frame.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Engine.Frame(Engine.FrameTime);
        Assert.Equal("first", SceneManager.GetActiveScene().name);
        CustomSceneManager.LoadPrevScene();
        Assert.NotNull(Named("in first"));
    }

    [Fact]
    public void PopupsButtonsAndSoundsEnabledAgainOrCopiedActOnceATouch()
    {
        Action<string> offAndOn = name =>
        {
            // Each pass runs OnDisable and OnEnable again, twice over. The counts below expect
            // every popup and button to still act only once.
            for (int i = 0; i < 2; i++) { Named(name).SetActive(false); Named(name).SetActive(true); }
        };
        Launch(true, 1);
        Engine.Run(1);
        var offer = Named("removeAdsPopup").GetComponent<RemoveAdsPopupControl>();
        offAndOn("removeAdsPopup");
        // After Hide and Show, 14 seconds is 448 frames. The counter must report its end exactly
        // once.
        Assert.Equal(1, Count(Printed(() => { offer.Hide(); offer.Show(); Engine.Run(14); }), "source=endOfCounter"));

        foreach (var name in new[] { "buildPopup", "ratingPanel", "noInternetPopup", "openRating", "removeAds" }) offAndOn(name);
        UnityEngine.Object.DestroyImmediate(new GameObject("tap", typeof(NTSound)));
        InterstitialManager.lastInterstitialTime = Time.realtimeSinceStartup - 200;
        var output = Printed(() =>
        {
            foreach (var name in new[] { "stockade", "buildClose", "openRating" }) Tap(name);
            UnityEngine.Object.DestroyImmediate(Named("nameEditor"));
            Tap("ratingClose");
            Tap("removeAds");
            NoInternetPopupControl.instance.Show();
            Tap("noInternetClose");
        });
        Assert.Equal(2, Count(output, "analytics: ads.ShowBeggar"));
        Assert.Equal(1, Count(output, "analytics: game.rating.show"));
        Assert.Equal(1, Count(output, "analytics: purchasing.Call"));
        Assert.Equal(1, Count(output, "analytics: ads.NoInternet"));
        // Six taps are made (stockade, buildClose, openRating, ratingClose, removeAds,
        // noInternetClose), so six tap sounds are expected.
        Assert.Equal(6, Count(output, "audio: tap plays once"));
        Player.NoErrors(output);
    }

    [Fact]
    public void GameSceneReloadedDuringTheTutorialFinishesItOnce()
    {
        Launch(false, 0);
        Engine.Run(4);
        CustomSceneManager.ReloadCurrentScene();
        var output = Printed(() =>
        {
            foreach (var step in TutorialTests.steps)
            {
                foreach (var tap in step) Tap(tap.Split(' ')[1]);
                Engine.Run(1);
            }
        });
        Assert.Equal(1, Count(output, "analytics: game.tutorial.finish"));
        Assert.True(GameSceneManager.isTutorialCompleted);
        // Reads a private static delegate by reflection. A single entry in its invocation list
        // means the reloaded scene left only one touch handler.
        var touchHandlers = (Delegate)typeof(CameraZoomClass).GetField("currentTouchNumber", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Single(touchHandlers.GetInvocationList());
    }

    [Fact]
    public void NumbersAreReadAndWrittenWithAPointWhateverTheDeviceLanguage()
    {
        var culture = CultureInfo.CurrentCulture;
        // German formatting uses a comma as the decimal separator, so a parse or format that
        // follows the current culture would misread 150.5 and 12.5.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var config = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "easy_configs.json"));
            PlayerPrefs.SetString("gcc_configs", config.Replace("\"wood\": 150", "\"wood\": 150.5"));
            StartAsVeteran();
            Assert.Equal(150.5f, ParsedHutsParameters.resourcesInStart[ResourceName.wood]);
            Assert.Equal(0.5f, ParsedHutsParameters.influenceCoeff.x);
            var json = new PlayerDataModel("me", "Ulf", 12.5f).SaveToJson();
            Assert.Contains("\"12.5\"", json);
            Assert.Equal(12.5f, new PlayerDataModel(json).totalInfluence);
        }
        finally
        {
            // The culture and the config override are both undone even if an assert fails, so
            // later tests see the defaults.
            CultureInfo.CurrentCulture = culture;
            PlayerPrefs.DeleteKey("gcc_configs");
        }
    }

    [Fact]
    public void SettingsOpenedWithTheSoundToggleOffKeepTheSavedVolume()
    {
        StartAsVeteran();
        Tap("openSettings");
        Named("soundToggle").GetComponent<Toggle>().isOn = false;
        Tap("settingsClose");
        // The volume is saved while settings are closed. Reopening must show it again, with the
        // toggle back on and the slider at 0.8.
        PlayerPrefs.SetFloat("sound_volume", 0.8f);
        Tap("openSettings");
        Assert.Equal(0.8f, NTSound.volume);
        Assert.True(Named("soundToggle").GetComponent<Toggle>().isOn);
        Assert.Equal(0.8f, Named("soundSlider").GetComponent<Slider>().value);
    }
}
