/*
 * Tests the start scene's two paths: a first launch shows a loader and then the tutorial, while a
 * later launch shows a Remove Ads countdown whose end, cross or purchase answer leads into the
 * game.
 */
using Xunit;
using static Player;

/// <summary>The start scene.</summary>
public class StartSceneTests
{
    [Fact]
    public void FirstLaunchShowsTheLoaderThenLoadsTheGame()
    {
        using (var player = new Player())
        {
            // The loader still shows at 2.9 s and is gone by 3.1 s, when the tutorial panel is
            // open.
            var output = player.Play("look", "wait 2.9", "look", "wait 0.2", "look");
            var looks = Looks(output);
            Assert.Equal("Loading...", Seen(looks[0], "loaderText"));
            Assert.Equal("Loading...", Seen(looks[1], "loaderText"));
            Assert.Contains("open popups: tutorialPanel", looks[2]);
            Assert.DoesNotContain("ads.ShowStartWindow", output);
        }
    }

    [Fact]
    public void LaterLaunchCountsDownThenShowsAnInterstitialAndLoadsTheGame()
    {
        using (var player = Veteran(launches: 1))
        {
            // The looks fall at 2 s, 11 s and 13.5 s: the countdown reads 10 s at the first and 2
            // s at the second, and by the third the game shows its starting wood of 150.
            var output = player.Play("wait 2", "look", "wait 9", "look", "wait 2.5", "look");
            var looks = Looks(output);
            Assert.Contains("analytics: ads.ShowStartWindow", output);
            Assert.Equal("The game starts in 10 s. Remove the ads to go on at once!", Seen(looks[0], "removeAdsCountdown"));
            Assert.Equal("The game starts in 2 s. Remove the ads to go on at once!", Seen(looks[1], "removeAdsCountdown"));
            Assert.Contains("analytics: ads.VideoCall source=endOfCounter\nad: interstitial shown", looks[1].Replace("\r", ""));
            Assert.Equal("150", Seen(looks[2], "wood"));
        }
    }

    [Fact]
    public void CrossOrAPurchaseAnswerMovesOnToTheGame()
    {
        using (var player = Veteran(launches: 1))
        {
            // The cross and the startRemoveAds button both lead into the game and differ only in
            // the callFrom that is logged.
            var output = player.Play("wait 2", "cross", "look");
            Assert.Contains("analytics: purchasing.Call inAppID=No Ads callFrom=CrossClick", output);
            Assert.Contains("analytics: purchasing.Fail inAppID=No Ads", output);
            Assert.Equal("150", Seen(Looks(output)[0], "wood"));
            NoErrors(output);
        }
        using (var player = Veteran(launches: 1))
        {
            var output = player.Play("wait 2", "tap startRemoveAds", "look");
            Assert.Contains("analytics: purchasing.Call inAppID=No Ads callFrom=startWindow", output);
            Assert.Equal("150", Seen(Looks(output)[0], "wood"));
        }
    }
}
