/*
 * Tests the village: where the starting stock comes from, building and upgrading huts with their
 * prices and influence, production up to capacity and pick-up, credit for time away, the short
 * number format of the resources bar and the generated yarl name. Each test starts from a Veteran
 * player, often given stock through UseStock or SetPrefs. It then runs commands and compares the
 * named values that Seen reads from each look.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Player;

/// <summary>The village, its huts and its stock.</summary>
public class VillageTests
{
    [Fact]
    public void GameStartsFromTheRemoteConfigOrInScreenshotsFromTheBundledOne()
    {
        using (var player = Veteran())
        {
            // In a normal build the stock set with UseStock is used; with build type screenshot
            // the bundled 150 wood is used instead.
            player.UseStock(999);
            Assert.Equal("999", Seen(Looks(player.Play("wait 4", "look"))[0], "wood"));
        }
        using (var player = Veteran())
        {
            player.UseStock(999);
            player.settings["GAME_BUILD_TYPE"] = "screenshot";
            Assert.Equal("150", Seen(Looks(player.Play("wait 4", "look"))[0], "wood"));
        }
    }

    [Fact]
    public void BuildingPaysAndRaisesInfluenceWhileTooPoorPaysNothing()
    {
        using (var player = Veteran())
        {
            var output = player.Play("wait 4", "tap woodHut", "look", "tap buildBuy", "look", "tap leatherHut", "look", "tap buildBuy", "look");
            var looks = Looks(output);
            Assert.Equal("Woodcutter's Hut", Seen(looks[0], "buildName"));
            Assert.Equal("Produces wood.", Seen(looks[0], "buildDescription"));
            Assert.Equal("20", Seen(looks[0], "buildPriceWood"));
            Assert.Null(Seen(looks[0], "buildPriceStone"));
            Assert.Equal("+ 5", Seen(looks[0], "buildInfluence"));
            Assert.Contains("analytics: game.build name=woodHut", looks[0]);
            // Paying 20 of the 150 wood leaves 130, and the hut adds 5 influence.
            Assert.Equal("130", Seen(looks[1], "wood"));
            Assert.Equal("5", Seen(looks[1], "influence"));
            Assert.Contains("hut woodHut: stage 1", looks[1]);
            // The unaffordable iron price is tagged red, and the error sound plays when this popup
            // opens.
            Assert.Equal("80", Seen(looks[2], "buildPriceWood"));
            Assert.Equal("10 [#FF3600]", Seen(looks[2], "buildPriceIron"));
            Assert.Contains("audio: error plays once", looks[2]);
            Assert.DoesNotContain("game.build name=leatherHut", output);
            // The failed buy shows the error and leaves 130 wood, 80 stone and the leather hut
            // still a build place.
            Assert.StartsWith("Not enough resources!", Seen(looks[3], "buildError"));
            Assert.Equal("130", Seen(looks[3], "wood"));
            Assert.Equal("80", Seen(looks[3], "stone"));
            Assert.Contains("hut leatherHut: build place", looks[3]);
        }
    }

    [Fact]
    public void TowerUpgradesShowTheirOwnBonusAndStopAtTheLastSkin()
    {
        using (var player = Veteran())
        {
            player.UseStock(1000);
            // Builds a wood hut and then a tower, and upgrades the tower twice, with a look before
            // each purchase and one after the last.
            var output = player.Play("wait 4", "tap woodHut", "tap buildBuy", "tap tower", "tap buildBuy",
                "tap woodHut", "tap infoUpgrade", "tap upgradeClose", "tap tower", "tap infoUpgrade", "look",
                "tap upgrade1Buy", "tap tower", "tap infoUpgrade", "look", "tap upgrade1Buy", "tap tower", "look");
            var looks = Looks(output);
            // A tower level shows its influence bonus and description but no Current rate, and
            // only one upgrade row.
            Assert.Equal("+ 30", Seen(looks[0], "upgrade1Influence"));
            Assert.Equal("A taller tower, seen from further away.", Seen(looks[0], "upgrade1Description"));
            Assert.Null(Seen(looks[0], "upgrade1Current"));
            Assert.Null(Seen(looks[0], "upgrade2Level"));
            Assert.Equal("1", Seen(looks[0], "upgrade1Level"));
            Assert.Equal("40", Seen(looks[0], "upgrade1PriceWood"));
            Assert.Contains("analytics: game.upgrade name=tower type=decorative level=2", output);
            Assert.Equal("60", Seen(looks[1], "upgrade1PriceWood"));
            Assert.Equal("45", Seen(looks[1], "upgrade1PriceStone"));
            Assert.Equal("New look!", Seen(looks[1], "upgrade1NewSkin"));
            // Influence is 5 from the wood hut, plus 25 from the tower, plus 30 from its first
            // upgrade, for 60 in all.
            Assert.Equal(Seen(looks[1], "influence"), (5 + 25 + 30).ToString());
            // After the second upgrade the tower is at stage 3 and its info popup no longer offers
            // Upgrade.
            Assert.Contains("hut tower: stage 3", looks[2]);
            Assert.Contains("infoClose", Seen(looks[2], "buttons"));
            Assert.DoesNotContain("infoUpgrade", Seen(looks[2], "buttons"));
        }
    }

    [Fact]
    public void YarlHutAddsInfluenceEverySecondAndItsUpgradeRaisesTheRate()
    {
        using (var player = Veteran())
        {
            player.UseStock(1000);
            var output = player.Play("wait 4", "tap yarlHut", "tap buildBuy", "wait 1.5", "look", "tap yarlHut", "tap infoUpgrade", "look", "tap upgrade1Buy", "wait 2", "look");
            var looks = Looks(output);
            Assert.Equal("15", Seen(looks[0], "influence"));
            Assert.Contains("Text: +2.5", looks[0]);
            // Upgrading adds 2.5 to the rate of 2.5, so after buying, each tick shows +5.
            Assert.Equal("Rate: 2.5", Seen(looks[1], "upgrade1Current"));
            Assert.Equal("Next level: <color=#a0fe5cff> +2.5</color>", Seen(looks[1], "upgrade1Next"));
            Assert.Equal("+ 20", Seen(looks[1], "upgrade1Influence"));
            Assert.Contains("Text: +5", looks[2]);
            Assert.Contains("hut yarlHut: stage 2", looks[2]);
        }
    }

    [Fact]
    public void ProducingHutFillsUpToCapacityAndPickUpMovesItIntoTheStock()
    {
        using (var player = Veteran())
        {
            // At Rate 1 the hut shows 10 after the 9.5 s wait and is full at 30 after 24.5 s more.
            var output = player.Play("wait 4", "tap woodHut", "tap buildBuy", "wait 9.5", "tap woodHut", "look", "wait 24.5", "look",
                "tap infoPickUp", "look", "tap infoUpgrade", "look", "tap upgrade1Buy", "tap woodHut", "tap infoUpgrade", "look",
                "tap upgrade2Buy", "tap woodHut", "look");
            var looks = Looks(output);
            Assert.Equal("10 / 30", Seen(looks[0], "infoFilling"));
            Assert.Null(Seen(looks[0], "infoFull"));
            Assert.Equal("30 / 30", Seen(looks[1], "infoFilling"));
            Assert.Equal("The storage is full!", Seen(looks[1], "infoFull"));
            Assert.Equal("0 / 30", Seen(looks[2], "infoFilling"));
            Assert.Null(Seen(looks[2], "infoFull"));
            // Picking up moves the 30 into stock (130 + 30 = 160) and empties the hut to 0.
            Assert.Equal("160", Seen(looks[2], "wood"));
            Assert.Equal("Rate: 1", Seen(looks[3], "upgrade1Current"));
            Assert.Equal("Capacity: 30", Seen(looks[3], "upgrade2Current"));
            // The capacity upgrade adds 15, so after it the filling reads out of 45.
            Assert.Equal("Next level: <color=#a0fe5cff> +15</color>", Seen(looks[3], "upgrade2Next"));
            Assert.Equal("15", Seen(looks[3], "upgrade1PriceWood"));
            Assert.Equal("15", Seen(looks[3], "upgrade2PriceStone"));
            Assert.Contains("analytics: game.upgrade name=woodHut type=speed level=2", output);
            // Buying the speed upgrade raises the rate from 1 to 1.5, its next wood price from 15
            // to 24 and its level to 2, while capacity stays at level 1.
            Assert.Equal("Rate: 1.5", Seen(looks[4], "upgrade1Current"));
            Assert.Equal("24", Seen(looks[4], "upgrade1PriceWood"));
            Assert.Equal("2", Seen(looks[4], "upgrade1Level"));
            Assert.Equal("1", Seen(looks[4], "upgrade2Level"));
            Assert.EndsWith(" / 45", Seen(looks[5], "infoFilling"));
            Assert.Contains("hut woodHut: stage 3", looks[5]);
        }
    }

    [Fact]
    public void TimeAwayIsCreditedOnRestartAndAfterMoreThanTwoSecondsWithoutFocus()
    {
        using (var player = Veteran())
        {
            // The first run builds a wood hut and a tower; setting launchTime 20 s back then makes
            // the next run credit that gap.
            player.Play("wait 4", "tap woodHut", "tap buildBuy", "tap tower", "tap buildBuy");
            player.SetPrefs("string", "launchTime", DateTime.UtcNow.AddSeconds(-20).Ticks.ToString());
            var output = player.Play("wait 14", "tap woodHut", "look", "tap infoPickUp", "focus off", "focus on", "focus off", "wait 3", "focus on", "look");
            var looks = Looks(output);
            Assert.Equal("100", Seen(looks[0], "wood"));
            Assert.Contains("hut tower: stage 1", looks[0]);
            var credited = int.Parse(Seen(looks[0], "infoFilling").Split(' ')[0]);
            // The hut holds about 20 units, the 20 s gap at Rate 1, with some slack for run time.
            Assert.InRange(credited, 20, 23);
            // The short focus off/on credits nothing, while the one over 3 s logs a PASSED TIME of
            // 3 or 4 exactly once and adds 3 to 5 after the pick-up.
            Assert.Single(Regex.Matches(output, "PASSED TIME = [34]"));
            Assert.InRange(int.Parse(Seen(looks[1], "infoFilling").Split(' ')[0]), 3, 5);
        }
    }

    [Fact]
    public void ResourcesBarShortensBigNumbersAndHidesZeros()
    {
        using (var player = Veteran())
        {
            // The values are chosen to hit each suffix; 999.7 shows as 999, so the fraction is
            // dropped rather than rounded.
            player.SetPrefs("float", "wood", 1500);
            player.SetPrefs("float", "stone", 2500000);
            player.SetPrefs("float", "fish", 3000000000);
            player.SetPrefs("float", "iron", 999.7f);
            var look = Looks(player.Play("wait 4", "look"))[0];
            Assert.Equal("1.5K", Seen(look, "wood"));
            Assert.Equal("2.5M", Seen(look, "stone"));
            Assert.Equal("3B", Seen(look, "fish"));
            Assert.Equal("999", Seen(look, "iron"));
            // Zero meat is hidden, but zero influence is shown.
            Assert.Null(Seen(look, "meat"));
            Assert.Equal("0", Seen(look, "influence"));
        }
    }

    [Fact]
    public void FirstLaunchGeneratesAThreePartYarlNameAndKeepsIt()
    {
        using (var player = Veteran())
        {
            // The first run logs a generated name of two words, then "of", then a third; the
            // second run must not generate again and shows the same name on the board.
            var first = Regex.Match(player.Play("wait 4"), "first generation (\\w+ \\w+ of \\w+)");
            Assert.True(first.Success);
            var output = player.Play("wait 14", "tap openRating", "look");
            Assert.DoesNotContain("first generation", output);
            Assert.Equal(first.Groups[1].Value + " [#FF9600]", Seen(Looks(output)[0], "row1Name"));
        }
    }
}
