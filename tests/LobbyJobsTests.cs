/*
 * Tests the lobby end to end by starting the game with a config string and a seeded save, then
 * driving it with text commands and reading back a text dump of the screen. StartGame, StartWith
 * and Relaunch set up or restart a session, Do sends one command such as a click, drag, type,
 * press or wait, and Screen returns the current dump. Get reaches live components so a test can
 * check or change state mid-run. Each test works through one feature in order, and later
 * assertions rely on the state that earlier commands left behind.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's jobs, driven through the example's commands: what the lobby shows at start, the
/// pilot's name, the shop, the stats screen, the leaderboard, free golds and a tester button.
/// </summary>
public class LobbyJobsTests : TestWorld
{
    /// <summary>
    /// Config JSON that turns on the ranking feature; the ranking button also needs at least one
    /// finished match.
    /// </summary>
    private const string Ranking = "{\"showRanking\": true}";
    /// <summary>
    /// The free-golds cooldown in seconds, 21600.
    /// </summary>
    private const int SixHours = 6 * 3600;

    [Fact]
    public void LobbyShowsStatusNameAndButtonsRankingAndStatsAfterFirstMatch()
    {
        // A fresh save with no match played: the lowest rank, no currency, a generated Player####
        // name, and neither the ranking, stats nor free-golds buttons.
        StartGame(Ranking);
        string screen = Screen();
        Assert.Contains("RankText: COPPER 4", screen);
        Assert.Contains("GoldsNumber (row): 0", screen);
        Assert.Contains("DiamondsNumber (row): 0", screen);
        Assert.Matches("NameInput \\(input field\\): \"Player[0-9]{4}\"", screen);
        Assert.Contains("PlayButton (button): Play", screen);
        Assert.Contains("ShopButton (button): Shop", screen);
        Assert.DoesNotContain("RankingButton", screen);
        Assert.DoesNotContain("StatsButton", screen);
        Assert.DoesNotContain("FreeGoldsButton", screen);

        // Rank thresholds are spaced at the average points per game times 15, so 28 × 15 = 420.
        int step = RewardCalculator.GetAvgPointPerGame() * 15;
        // One match played but ranking left off in the config: the button still stays hidden.
        StartWith("{}", d => d.totalPlay = 1);
        Assert.DoesNotContain("RankingButton", Screen());

        StartWith(Ranking, d =>
        {
            d.totalPlay = 1;
            d.golds = 150;
            d.diamonds = 2;
            // 420 points is exactly the second rank's threshold, so the rank reads COPPER 3
            // instead of COPPER 4.
            d.rankPoint = step;
        });
        screen = Screen();
        Assert.Contains("RankText: COPPER 3", screen);
        Assert.Contains("GoldsNumber (row): 150", screen);
        Assert.Contains("DiamondsNumber (row): 2", screen);
        Assert.Contains("NameInput (input field): \"Ace\"", screen);
        Assert.Contains("RankingButton (button): Ranking", screen);
        Assert.Contains("StatsButton (button): Stats", screen);
    }

    [Fact]
    public void RenamedPilotIsSavedAndShownOnTheNextLaunch()
    {
        StartGame();
        // The type command echoes what it typed, and the name reaches the save manager at once.
        Assert.Equal("typed \"Maverick 2\" into NameInput", Do("type NameInput Maverick 2"));
        Assert.Equal("Maverick 2", Get<SaveDataManager>().PlayerName);

        // Relaunch keeps the save file, so the new name must come back from disk.
        Relaunch();
        Assert.Contains("NameInput (input field): \"Maverick 2\"", Screen());
    }

    [Fact]
    public void ShopBuysWithGoldsSelectsOwnedFramesAndRefusesWhatCannotBePaid()
    {
        // The save is seeded with 100 golds, which is below Hornet's 800 and exactly Falcon's
        // price.
        StartWith(null, d => d.golds = 100);
        var save = Get<SaveDataManager>();
        Do("click ShopButton");
        Do("wait 0.5");
        string screen = Screen();
        // The shop opens on the equipped default frame, and its select button is shown as Selected
        // and cannot be clicked.
        Assert.Contains("DefaultItem (airframe, in view): default", screen);
        Assert.Contains("SelectButton (button, not interactable): Selected", screen);

        // Not for sale: no golds taken, nothing owned, the shop stays.
        Do("click GhostItem");
        // Buying GhostItem changes nothing, and the Buy button stays on screen.
        Do("click BuyButton");
        screen = Screen();
        Assert.Contains("GhostItem (airframe, in view)", screen);
        Assert.Contains("BuyButton (button): Buy", screen);
        Assert.Equal(100, save.Golds);
        Assert.False(save.IsOwnedAirframe("ghost"));

        // Too dear: a toast, no golds taken, nothing owned, the shop stays.
        Do("click HornetItem");
        Do("wait 0.5");
        Assert.Contains("HornetItem (airframe, in view)", Screen());
        Do("click BuyButton");
        Do("wait 0.5");
        screen = Screen();
        Assert.Contains("ToastText: Not enough golds", screen);
        Assert.Contains("GoldsNumber (row): 100", screen);
        Assert.Contains("HornetPriceText: 800", screen);
        Assert.Contains("BuyButton (button): Buy", screen);
        Assert.False(save.IsOwnedAirframe("hornet"));
        // This pause runs before scrolling on toward the Falcon.
        Do("wait 1");

        // Falcon for exactly the 100 golds left: bought, equipped, the shop closes.
        Do("drag ShopScroll 1200");
        Do("drag ShopScroll -600");
        Do("wait 0.5");
        Assert.Contains("FalconItem (airframe, in view)", Screen());
        Do("click BuyButton");
        Do("wait 0.5");
        screen = Screen();
        Assert.Contains("ToastText: You bought Falcon", screen);
        Assert.Contains("GoldsNumber (row): 0", screen);
        Assert.Contains("PlanePivot (plane): falcon", screen);
        // A successful purchase closes the shop and returns to the menu, and the new frame is
        // shown on the plane.
        Assert.Contains("[MenuCanvas]", screen);
        Assert.DoesNotContain("[ShopCanvas]", screen);
        Assert.Equal(0, save.Golds);
        Assert.True(save.IsOwnedAirframe("falcon"));
        Assert.Equal("falcon", save.AirframeName);

        // Reopened on the equipped frame, now without a price; the default is selected again.
        Do("wait 2");
        Do("click ShopButton");
        Do("wait 0.5");
        screen = Screen();
        Assert.Contains("FalconItem (airframe, in view)", screen);
        // Once a frame is owned, its price text is no longer shown.
        Assert.DoesNotContain("FalconPriceText", screen);
        Assert.Contains("SelectButton (button, not interactable): Selected", screen);
        Do("click DefaultItem");
        Do("wait 0.5");
        Assert.Contains("SelectButton (button): Select", Screen());
        Do("click SelectButton");
        Do("wait 0.5");
        screen = Screen();
        // Selecting a frame shows a toast naming it and spends no golds.
        Assert.Contains("ToastText: Sky Cub Selected", screen);
        Assert.Contains("PlanePivot (plane): default", screen);
        Assert.Contains("GoldsNumber (row): 0", screen);
        Assert.Equal("default", save.AirframeName);
    }

    [Fact]
    public void StatsScreenShowsBestAndTotalsReadAtEachOpening()
    {
        StartWith(Ranking, d =>
        {
            // The totals and bests are seeded so that each stats row can be checked as best |
            // total.
            d.totalPlay = 3;
            d.bestHits = 4;
            d.totalHits = 9;
            d.bestKills = 7;
            d.totalKills = 20;
            d.bestSize = 12;
            d.totalSize = 30;
            d.bestTime = 65;
            d.totalTime = 6000;
        });
        Do("click StatsButton");
        Do("wait 0.5");
        string screen = Screen();
        Assert.Contains("StatsHitsRow (row): Hits | 4 | 9", screen);
        Assert.Contains("StatsKillsRow (row): Kills | 7 | 20", screen);
        Assert.Contains("StatsSizeRow (row): Size | 12 | 30", screen);
        // Times are shown as minutes:seconds. The best of 65 s reads 01:05, and the total of 6000
        // s reads 100:00, because minutes do not wrap at 60.
        Assert.Contains("StatsTimeRow (row): Time | 01:05 | 100:00", screen);

        Do("click StatsBackButton");
        Do("wait 0.5");
        Assert.DoesNotContain("[StatsCanvas]", Screen());
        // The save is changed while the stats screen is closed. The kills total then reads 21, so
        // the screen is filled in again on each opening and not kept from the first one.
        Get<SaveDataManager>().TotalKills = 21;
        Do("click StatsButton");
        Do("wait 0.5");
        Assert.Contains("StatsKillsRow (row): Kills | 7 | 21", Screen());
    }

    [Fact]
    public void RankingSignsInReportsTheBestsAndShowsTheBoards()
    {
        StartWith(Ranking, d =>
        {
            d.totalPlay = 1;
            d.bestKills = 7;
            d.bestSize = 12;
        });
        // The test starts signed out, so the sign-in seen after the click comes from the ranking
        // button.
        Assert.False(Social.localUser.authenticated);

        // Console output is captured during the click and the wait, then restored before the
        // asserts, so that the printed score report can be checked.
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        Do("click RankingButton");
        // The screen is read right after the click, while the loading spinner is still up; after
        // one second it is gone.
        string spinning = Screen();
        Do("wait 1");
        Console.SetOut(console);

        Assert.Contains("SpinnerText: Loading...", spinning);
        Assert.DoesNotContain("SpinnerText", Screen());
        Assert.True(Social.localUser.authenticated);
        // The best kills and best size are sent to their two leaderboards, and the board UI is
        // opened once.
        Assert.Equal(7, Social.Scores["LEADERBOARD_MOST_KILLED_ID"]);
        Assert.Equal(12, Social.Scores["LEADERBOARD_LARGEST_SIZE_ID"]);
        Assert.Equal(1, Social.LeaderboardShows);
        Assert.Contains("LEADERBOARD_MOST_KILLED_ID: 7", printed.ToString());
        Assert.True(Get<SaveDataManager>().SocialAuthenticated);

        // Signed in once: the next launch signs in by itself.
        Relaunch(Ranking);
        Assert.True(Social.localUser.authenticated);
    }

    [Fact]
    public void FreeGoldsPayAfterTheVideoThenCountDownSixHours()
    {
        StartWith(null, d => d.totalPlay = 1);
        // With one match played and no claim made yet, the button offers up to 400 golds, the
        // default maximum.
        Assert.Contains("FreeGoldsButton (button): Free Golds | Up to 400 Golds", Screen());

        Do("click FreeGoldsButton");
        // The button is disabled as soon as it is clicked, while the video runs.
        Assert.Contains("FreeGoldsButton (button, not interactable)", Screen());
        Do("wait 1");
        var save = Get<SaveDataManager>();
        int golds = save.Golds;
        // The reward is random, but it is checked to lie between 133 and 399.
        Assert.InRange(golds, 133, 399);
        Assert.InRange(TimeUtils.UnixTimeSecondsUtc() - save.LastFreeGoldsTime, 0, 2);
        string screen = Screen();
        Assert.Contains("ToastText: You've got " + golds + " golds", screen);
        // The countdown starts at 06:00:00. One or more seconds may already have passed when the
        // screen is read, hence the 05:59:5x alternative.
        Assert.Matches("FreeGoldsButton \\(button, not interactable\\): Free Golds \\| 0(6:00:00|5:59:5[0-9])", screen);
        Do("wait 1.2");
        // The status bar count catches up with the saved golds only after a short animation.
        Assert.Contains("GoldsNumber (row): " + golds, Screen());

        // A click during the countdown gives nothing.
        Do("click FreeGoldsButton");
        Do("wait 1.5");
        Assert.Equal(golds, save.Golds);
        Assert.Contains("GoldsNumber (row): " + golds, Screen());

        // The countdown follows the clock (7384 s left, read within one wall-clock second, shows
        // 02:03:04) and ends in a new offer.
        long now;
        // The claim time is set so that 7384 s remain, and the loop repeats until the clock's
        // second has not changed across the wait. Then the display reads exactly 7384 s = 2 h 3
        // min 4 s.
        do
        {
            now = TimeUtils.UnixTimeSecondsUtc();
            save.LastFreeGoldsTime = now - SixHours + 7384;
            Do("wait 1");
        }
        while (TimeUtils.UnixTimeSecondsUtc() != now);
        Assert.Contains("Free Golds | 02:03:04", Screen());
        // Moving the claim time back by the remaining 7384 s ends the cooldown, and the next
        // update shows the offer again.
        save.LastFreeGoldsTime -= 7384;
        Do("wait 1");
        Assert.Contains("FreeGoldsButton (button): Free Golds | Up to 400 Golds", Screen());
    }

    [Fact]
    public void TesterButtonsPlayTheGoldEffectAndAToast()
    {
        StartWith(null, d => d.golds = 5);
        // Each press launches 20 flying icons toward the golds counter, and a second press while
        // they fly brings the total to 40.
        Do("press GoldEffect Test");
        Assert.Contains("GoldEffect (flying): 20 icons to GoldsNumber", Screen());
        Do("press GoldEffect Test");
        Assert.Contains("GoldEffect (flying): 40 icons to GoldsNumber", Screen());
        Do("wait 2");
        string screen = Screen();
        // The two presses together add 2000 golds (5 → 2005) once the icons land, and nothing is
        // left flying.
        Assert.Contains("GoldsNumber (row): 2005", screen);
        Assert.DoesNotContain("(flying)", screen);

        Do("press Toast Test");
        Do("wait 0.3");
        Assert.Contains("ToastText: Hello!", Screen());
    }
}
