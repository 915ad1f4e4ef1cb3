/*
 * Drives a Veteran player through scripted commands to test the leaderboard, renaming, settings
 * volumes, store purchases, the beggar popup, the internet check, the camera, music and the order
 * of analytics events. Each test sets its input through player.settings (file paths, platform,
 * internet URL) or saved prefs. It then runs Play, or Start, Send and Finish, and reads the
 * returned text: the Looks sections, named values through Seen, and the logged "analytics:",
 * "ad:", "store:" and "audio:" lines. Several tests also read the leaderboard JSON file back to
 * check what the game wrote into its store.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;
using static Player;

/// <summary>The leaderboard, name, settings, ads, internet, camera, sound and analytics.</summary>
public class ServicesTests
{
    [Fact]
    public void LeaderboardShowsTheTopAndAWindowAroundThePlayerEvenInLastPlace()
    {
        // Thirteen stored players p1 to p13 have influence i*100, so p13 leads with 1300 and the
        // veteran, who has no entry yet, ends up in place 14, last.
        using (var player = Veteran())
        {
            var store = new JsonObject();
            for (int i = 1; i <= 13; i++)
                store["p" + i] = new JsonObject { ["uid"] = "p" + i, ["playerName"] = "Player " + i, ["totalInfluence"] = (i * 100).ToString() };
            File.WriteAllText(player.settings["GAME_LEADERBOARD"], store.ToJsonString());
            var output = player.Play("wait 4", "tap openRating", "look");
            var look = Looks(output)[0];
            // Rows 1 to 5 hold the top places and rows 6 to 8 hold places 12, 13 and the player's
            // own 14, tagged with the highlight colour; rows 9 and 10 stay empty and are dropped
            // by the null filter.
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "12", "13", "14 [#FF9600]" }, Enumerable.Range(1, 10).Select(i => Seen(look, "row" + i + "Place")).Where(p => p != null));
            Assert.Contains("analytics: game.rating.show", output);
            Assert.Contains("analytics: game.rating.success", output);
            Assert.Equal("Player 13", Seen(look, "row1Name"));
            // Player 13's influence of 1300 is shortened to one decimal with a K suffix.
            Assert.Equal("1.3K", Seen(look, "row1Influence"));
            // Row 6 is place 12, which is Player 2 with 200 influence (13 - 12 + 1 = 2).
            Assert.Equal("Player 2", Seen(look, "row6Name"));
            // The separator marks the gap between place 5 and place 12.
            Assert.Equal("...", Seen(look, "ratingSeparator"));
            Assert.Null(Seen(look, "ratingLoader"));
            // Opening the board writes the player's own record into the store under the key "me".
            Assert.Equal("me", JsonNode.Parse(File.ReadAllText(player.settings["GAME_LEADERBOARD"]))["me"]["uid"].ToString());
        }
    }

    [Fact]
    public void UnreadableLeaderboardShowsTheErrorAndTryAgain()
    {
        using (var player = Veteran())
        {
            // A directory at the leaderboard path makes reading it as a file fail.
            Directory.CreateDirectory(player.settings["GAME_LEADERBOARD"]);
            var output = player.Play("wait 4", "tap openRating", "look", "tap ratingTryAgain", "look");
            // Fail is logged twice, once on opening and once for Try Again, and both looks keep
            // the Try Again button with no loader and no rows.
            Assert.Equal(2, Regex.Matches(output, "analytics: game.rating.fail").Count);
            foreach (var look in Looks(output))
            {
                Assert.Contains("ratingTryAgain", Seen(look, "buttons"));
                Assert.Null(Seen(look, "ratingLoader"));
                Assert.Null(Seen(look, "row1Place"));
            }
        }
        using (var player = Veteran())
        {
            // An entry without playerName is enough to fail the whole load, and no success event
            // is logged.
            File.WriteAllText(player.settings["GAME_LEADERBOARD"], "{\"p1\":{\"uid\":\"p1\",\"totalInfluence\":\"5\"}}");
            var output = player.Play("wait 4", "tap openRating", "look");
            Assert.Contains("analytics: game.rating.fail", output);
            Assert.DoesNotContain("analytics: game.rating.success", output);
            Assert.Contains("ratingTryAgain", Seen(Looks(output)[0], "buttons"));
        }
    }

    [Fact]
    public void PlayerRenamesThemselvesOnTheBoardAndTheServerButNotToBlank()
    {
        using (var player = Veteran())
        {
            player.SetPrefs("string", "playerName", "Ulf");
            // A name made only of spaces is tried first, then a real name with spaces inside it.
            var output = player.Play("wait 4", "tap openRating", "tap nameEdit", "look", "type nameInput    ", "tap nameAccept", "look",
                "tap nameEdit", "type nameInput Astrid the Wise", "tap nameAccept", "look", "quit");
            var looks = Looks(output);
            // The edit field starts with the current name shown as its shadow text.
            Assert.Equal("Ulf", Seen(looks[0], "nameShadow"));
            Assert.Contains("nameAccept", Seen(looks[0], "buttons"));
            // The blank name is rejected: the editor closes and row 1 keeps "Ulf".
            Assert.Equal("Ulf [#FF9600]", Seen(looks[1], "row1Name"));
            Assert.DoesNotContain("nameAccept", Seen(looks[1], "buttons"));
            Assert.Equal("Astrid the Wise [#FF9600]", Seen(looks[2], "row1Name"));
            // The accepted name is saved both in prefs and in the leaderboard file's own record.
            Assert.Contains("\"playerName\":\"Astrid the Wise\"", player.PrefsText);
            Assert.Equal("Astrid the Wise", JsonNode.Parse(File.ReadAllText(player.settings["GAME_LEADERBOARD"]))["me"]["playerName"].ToString());
        }
        using (var player = Veteran())
        {
            // Quotes and backslashes must survive being written into the JSON store and read back
            // unchanged.
            player.Play("wait 4", "tap openRating", "tap nameEdit", "type nameInput Ulf \"the\" \\o/", "tap nameAccept", "quit");
            Assert.Equal("Ulf \"the\" \\o/", JsonNode.Parse(File.ReadAllText(player.settings["GAME_LEADERBOARD"]))["me"]["playerName"].ToString());
        }
    }

    [Fact]
    public void SettingsShowAndChangeTheSavedVolumesAndBringBackTheRememberedOne()
    {
        using (var player = Veteran())
        {
            // Only the music volume is saved beforehand, so sound starts at 0.5, as the first look
            // shows.
            player.SetPrefs("float", "music_volume", 0.8f);
            var output = player.Play("wait 4", "tap openSettings", "look", "slide soundSlider 0.3", "tap soundToggle", "look",
                "tap soundToggle", "look", "slide musicSlider 0", "look", "quit");
            var looks = Looks(output);
            Assert.Equal(new[] { "on", "0.5", "on", "0.8" }, new[] { "soundToggle", "soundSlider", "musicToggle", "musicSlider" }.Select(n => Seen(looks[0], n)));
            // Toggling sound off shows the slider at 0 and plays the tap sound at volume 0.
            Assert.Equal("off", Seen(looks[1], "soundToggle"));
            Assert.Equal("0", Seen(looks[1], "soundSlider"));
            Assert.Equal("volume 0", Seen(looks[1], "audio tap"));
            // Toggling sound back on restores the remembered 0.3, not the 0.5 default.
            Assert.Equal("on", Seen(looks[2], "soundToggle"));
            Assert.Equal("0.3", Seen(looks[2], "soundSlider"));
            Assert.Equal("volume 0.3", Seen(looks[2], "audio error"));
            // Sliding music to 0 turns its toggle off but leaves the track playing at volume 0.
            Assert.Equal("off", Seen(looks[3], "musicToggle"));
            Assert.Equal("volume 0, playing", Seen(looks[3], "audio music"));
            // After quit the prefs hold the last values: sound 0.3 and music 0.
            Assert.Contains("\"sound_volume\":0.3", player.PrefsText);
            Assert.Contains("\"music_volume\":0", player.PrefsText);
        }
    }

    [Fact]
    public void RemoveAdsAndRestoreAskTheStoreWhichAnswersUnpaid()
    {
        using (var player = Veteran())
        {
            // The iPhone platform makes the restore button exist; the second run without this
            // setting finds no restorePurchases.
            player.settings["GAME_PLATFORM"] = "IPhonePlayer";
            var output = player.Play("wait 4", "tap removeAds", "cross", "tap restorePurchases").Replace("\r", "");
            // A declined purchase logs the call, the failure and an interstitial in that order,
            // and the game scene starts only once, so the failure does not reload it.
            Assert.Contains("analytics: purchasing.Call inAppID=No Ads callFrom=gameScene\nstore: purchase of No Ads declined", output);
            Assert.Contains("analytics: InappPurchaseFailed id=No Ads\nanalytics: purchasing.Fail inAppID=No Ads\nanalytics: ads.VideoCall source=purchaseFail\nad: interstitial shown", output);
            Assert.Equal(2, Regex.Matches(output, "ad: interstitial shown").Count);
            Assert.Single(Regex.Matches(output, "start of game scene"));
            // Restoring with nothing to restore still reports success=True.
            Assert.Contains("analytics: purchasing.Restore\nstore: no purchases to restore", output);
            Assert.Contains("analytics: InappPurchaseRestored success=True", output);
            NoErrors(output);
        }
        using (var player = Veteran())
            Assert.Contains("nothing named restorePurchases", player.Play("wait 4", "tap restorePurchases"));
    }

    [Fact]
    public void BeggarShowsAfterAHundredSecondsWhenAPopupClosesOrFocusReturns()
    {
        using (var player = Veteran())
        {
            // The first popup closes shortly after the 4 s start, well under 100 s, so no beggar
            // opens; after waiting 100 s, the next popup close opens it.
            var output = player.Play("wait 4", "tap woodHut", "tap buildClose", "look", "wait 100", "tap woodHut", "tap buildClose", "look",
                "tap beggarClose", "tap woodHut", "tap buildClose", "look", "wait 100", "focus off", "focus on", "look");
            var looks = Looks(output);
            Assert.DoesNotContain("beggarPopup", looks[0]);
            Assert.Contains("analytics: ads.ShowBeggar", looks[0]);
            Assert.Contains("open popups: beggarPopup", looks[1]);
            // Closing the beggar shows an interstitial.
            Assert.Contains("analytics: ads.VideoCall source=beggarClose\nad: interstitial shown", looks[1].Replace("\r", ""));
            // Right after the beggar closes, another popup close opens nothing, so the 100 s count
            // starts again; after another 100 s, a focus return opens it.
            Assert.Contains("open popups: \n", looks[2].Replace("\r", ""));
            Assert.Contains("open popups: beggarPopup", looks[3]);
        }
    }

    [Fact]
    public void InternetCheckerPollsItsUrlEveryTenSeconds()
    {
        using (var player = Veteran())
        {
            // The URL points at a file that does not exist yet, so the first check finds no
            // internet.
            var page = Path.Combine(player.dir, "online.txt");
            player.settings["GAME_INTERNET_URL"] = new System.Uri(page).AbsoluteUri;
            using (var game = player.Start())
            {
                game.Send("wait 4", "tap removeAds", "look", "tap noInternetClose");
                // Waiting for the close to be logged ensures the offline state has been handled
                // before the page file is created.
                game.WaitFor("source=noInternetClose");
                File.WriteAllText(page, "ok");
                // After 10 s the next poll finds the page, so Remove Ads now reaches the store,
                // which declines.
                game.Send("wait 10", "tap removeAds");
                var output = game.Finish().Replace("\r", "");
                Assert.Contains("analytics: ads.NoInternet", output);
                Assert.Contains("open popups: noInternetPopup", Looks(output)[0]);
                Assert.Contains("analytics: ads.VideoCall source=noInternetClose\nad: interstitial shown", output);
                Assert.Contains("store: purchase of No Ads declined", output);
            }
        }
    }

    [Fact]
    public void CameraPansAndZoomsWithinTheCanvasAndIsLockedByPopups()
    {
        using (var player = Veteran())
        {
            var output = player.Play("wait 4", "drag 100 50", "look", "drag -5000 0", "look", "pinch -400", "look", "pinch -400", "look",
                "pinch 3000", "look", "tap woodHut", "drag 100 0", "look");
            var cameras = Looks(output).Select(look => Seen(look, "camera")).ToArray();
            // A drag of 100,50 moves to (-1, -0.5), and a -5000 drag stops at x 7.43, the edge at
            // size 5. Two pinches of -400 both give size 3, so 3 is the floor. A 3000 pinch stops
            // at 10.24 and pulls x in to 4.48, since the wider view leaves less room to pan. With
            // the build popup open, the last drag leaves the camera unchanged.
            Assert.Equal(new[] { "(-1, -0.5) size 5", "(7.43, -0.5) size 5", "(7.43, -0.5) size 3", "(7.43, -0.5) size 3", "(4.48, 0) size 10.24", "(4.48, 0) size 10.24" }, cameras);
        }
    }

    [Fact]
    public void MusicPlaysAcrossScenesAndPausesForAnAdWhileButtonsTap()
    {
        // One earlier launch puts the start window and its countdown first; 14 s covers them and
        // the move into the game scene.
        using (var player = Veteran(launches: 1))
        {
            var output = player.Play("wait 14", "tap openSettings", "slide soundSlider 0.2", "tap settingsClose", "look").Replace("\r", "");
            // Music starts once and keeps playing across the scene change.
            Assert.Single(Regex.Matches(output, "audio: music plays"));
            // The interstitial pauses the music, which resumes afterwards at the same volume.
            Assert.Contains("ad: interstitial shown\naudio: music pauses (volume 0.5)\naudio: music resumes (volume 0.5)", output);
            // The tap sound uses the volume at the moment of the tap: 0.5 when opening settings,
            // 0.2 when closing them after the slide, while music stays at 0.5.
            Assert.Contains("> tap openSettings\naudio: tap plays once (volume 0.5)", output);
            Assert.Contains("> tap settingsClose\naudio: tap plays once (volume 0.2)", output);
            Assert.Equal("volume 0.5, playing", Seen(Looks(output)[0], "audio music"));
        }
    }

    [Fact]
    public void BuildsUpgradesRatingAndPurchasesLogTheirEvents()
    {
        using (var player = Veteran())
        {
            // Gives enough stock for every build and upgrade in the script.
            player.UseStock(1000);
            var output = player.Play("wait 4", "tap stockade", "tap buildBuy", "tap stockade", "tap infoUpgrade", "tap upgrade1Buy",
                "tap fishHut", "tap buildBuy", "tap fishHut", "tap infoUpgrade", "tap upgrade2Buy", "tap openRating", "tap ratingClose", "tap removeAds");
            // Every analytics line is compared in full and in order, so any extra, missing or
            // reordered event fails the test.
            var events = Regex.Matches(output, "analytics: .*").Select(m => m.Value.TrimEnd('\r')).ToArray();
            // Opening and closing the rating logs only show and success, and the Remove Ads tap
            // adds the purchase call, the failure and the interstitial request.
            Assert.Equal(new[]
            {
                "analytics: game.build name=stockade",
                "analytics: game.upgrade name=stockade type=decorative level=2",
                "analytics: game.build name=fishHut",
                "analytics: game.upgrade name=fishHut type=capacity level=2",
                "analytics: game.rating.show",
                "analytics: game.rating.success",
                "analytics: purchasing.Call inAppID=No Ads callFrom=gameScene",
                "analytics: InappPurchaseFailed id=No Ads",
                "analytics: purchasing.Fail inAppID=No Ads",
                "analytics: ads.VideoCall source=purchaseFail",
            }, events);
        }
    }
}
