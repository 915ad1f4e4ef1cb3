/*
 * Runs a fresh Player through the nine tutorial steps and checks that the speech text, arrow and
 * camera before each step match that step. It then checks that finishing logs its events, shows an
 * interstitial, opens the rating panel and zooms the camera out. The arrays steps, arrows and
 * cameras are parallel and indexed by step.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;
using static Player;

/// <summary>The tutorial leads a new player through nine steps.</summary>
public class TutorialTests
{
    // Each step's taps, then a second so the next step's camera move ends.
    internal static readonly string[][] steps =
    {
        new[] { "tap yarlHut", "tap buildBuy" },
        new[] { "tap woodHut", "tap buildBuy" },
        new[] { "tap stoneHut", "tap buildBuy" },
        new[] { "tap woodHut", "tap infoPickUp", "tap infoClose" },
        new[] { "tap tower", "tap buildBuy" },
        new[] { "tap woodHut", "tap infoUpgrade", "tap upgrade1Buy" },
        new[] { "tap woodHut", "tap infoUpgrade", "tap upgrade2Buy" },
        new[] { "tap yarlHut", "tap infoClose" },
        new[] { "tap openRating" },
    };
    /// <summary>
    /// arrows[i] and cameras[i] describe the state expected just before steps[i] runs.
    /// </summary>
    static readonly string[] arrows = { "yarlHut", "woodHut", "stoneHut", "woodHut", "tower", "woodHut", "woodHut", "yarlHut", "openRating" };
    static readonly string[] cameras = { "(-1, -1)", "(1, 3)", "(3, 3)", "(1, 3)", "(-3, 2)", "(1, 3)", "(1, 3)", "(-1, -1)", "(-1, -1)" };

    [Fact]
    public void NewPlayerIsLedFromAResetVillageThroughEveryStep()
    {
        var words = JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, string>>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "words.json")));
        using (var player = new Player())
        {
            // Saved wood and a built yarl hut are set up, yet the first look shows 150 wood and
            // the yarl hut as a build place, so a new player's village is reset.
            player.SetPrefs("float", "wood", 5);
            player.SetPrefs("int", "yarlHutIsBuilt", 1);
            // The looks come out as one before step 0, one after each step (which is also the look
            // before the next step), and one after the final 3 s wait, 11 in all.
            var commands = new[] { "wait 5", "look" }.Concat(steps.SelectMany(step => step.Concat(new[] { "wait 1", "look" }))).Concat(new[] { "wait 3", "look" });
            var output = player.Play(commands.ToArray());
            var looks = Looks(output);
            Assert.Equal("150", Seen(looks[0], "wood"));
            Assert.Contains("hut yarlHut: build place", looks[0]);
            for (int i = 0; i < steps.Length; i++)
            {
                // The speech text is the words.json entry tutorial0 to tutorial8 with four leading
                // spaces.
                Assert.Equal("    " + words["tutorial" + i], Seen(looks[i], "tutorialSpeech"));
                Assert.Contains("tutorial arrow on: " + arrows[i], looks[i]);
                Assert.Contains("camera: " + cameras[i] + " size 5", looks[i]);
            }
            var end = looks[steps.Length];
            Assert.Contains("analytics: game.tutorial.start", output);
            Assert.Contains("analytics: game.tutorial.finish\nanalytics: ads.VideoCall source=tutorialFinish\nad: interstitial shown", output.Replace("\r", ""));
            Assert.Contains("animation removeAds: Appearing", end);
            Assert.Contains("open popups: ratingPanel\n", end.Replace("\r", ""));
            Assert.DoesNotContain("tutorial arrow", end);
            Assert.Contains("removeAds", Seen(looks[steps.Length + 1], "buttons"));
            Assert.Contains("camera: (0, 0) size 10.24", looks[steps.Length + 1]);
            NoErrors(output);
        }
    }
}
