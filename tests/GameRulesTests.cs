/*
 * Runs the game's flow rules end to end on the headless engine host. Each test starts the game
 * through TestWorld and moves time on with EngineHost.Run, EngineHost.Frame or a scripted Do
 * command. It then checks the scene state, save data, on-screen texts and analytics events. Match
 * is the usual entry: it loads GameScene with the chosen save data and ad fill, then fills the
 * play, missions and counter fields that Player, State, ShootEnemy and the asserts read. It must
 * therefore run before them, and again for each new match. Mission generation and rotation are
 * checked on MissionGenerator and MissionSystem directly, without a match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game-flow rules: missions (and the revive offer, which needs a video), short pauses, result,
/// ranking, ready toast, status bar. The shop's and free golds' rules are checked along their jobs
/// in LobbyJobsTests.
/// </summary>
public class GameRulesTests : TestWorld
{
    private GamePlayState play;
    private MissionPlayer missions;
    /// <summary>
    /// Counts of OnMissionAchieved and OnMissionFailed events, set back to zero by each Match so
    /// asserts see only the latest match.
    /// </summary>
    private int achieved;
    private int failed;

    /// <summary>GameScene loaded straight away, with the saved mission, match count and ad fill chosen before its first frame.</summary>
    private void Match(string mission = "TimeMission", string parameters = "{\"seconds\":99}", bool video = true, int plays = 0)
    {
        // The lobby is skipped so GameScene can be loaded directly and its save fields set before
        // it runs.
        StartGame(loadLobby: false);
        EngineHost.LoadScene(Example.Game.Play);
        var save = Get<SaveDataManager>();
        save.MissionName = mission;
        save.MissionParameters = parameters;
        save.TotalPlay = plays;
        // With video false every ad request fails, which the tests use to take away the revive
        // offer.
        MoPubHost.FailRequests = !video;
        // The first frame comes only after the save fields and ad fill are set, so the scene
        // starts with them in place.
        EngineHost.Frame();
        play = Find("GamePlayState").GetComponent<GamePlayState>();
        missions = Get<MissionPlayer>();
        achieved = failed = 0;
        missions.OnMissionAchieved += () => achieved++;
        missions.OnMissionFailed += () => failed++;
    }

    /// <summary>
    /// Read anew on each use, so it follows whichever airplane the current player holds at that
    /// moment.
    /// </summary>
    private Airplane Player => play.CurrentPlayer.Airplane;

    private SceneState State => play.StateContext.CurrentState;

    private static string Text(string name)
    {
        GameObject go = Find(name);
        // Prefers TextMeshProUGUI and falls back to the legacy UI Text; an object with neither
        // component makes the second lookup throw.
        return go.GetComponent<TextMeshProUGUI>()?.text ?? go.GetComponent<Text>().text;
    }

    /// <summary>Puts a weak enemy in front of the player and fires one volley.</summary>
    private void ShootEnemy(Airplane enemy)
    {
        // Invincibility off and health at 1 let a single hit kill the enemy, which is placed 3
        // units ahead along the player's forward axis.
        enemy.Health.Invincible = false;
        enemy.Health.Health = 1f;
        enemy.transform.position = Player.transform.position + (Vector3)(Player.Forward * 3f);
        Player.ShooterController.StartShoot();
        EngineHost.Run(0.1f);
        Player.ShooterController.StopShoot();
        // The extra 0.2 s after the trigger is released lets the volley land before the caller
        // checks kills.
        EngineHost.Run(0.2f);
    }

    [Fact]
    public void MissionsUnlockAndRotate()
    {
        var generator = new MissionGenerator();
        // The checks rely on 300 random draws reaching every name allowed at levels 4 and 5.
        var early = Enumerable.Range(0, 300).Select(_ => generator.GenerateMissionName(4)).Distinct().ToList();
        Assert.Equal(3, early.Count);
        Assert.DoesNotContain("KillMission", early);
        Assert.DoesNotContain("NoGrowMission", early);
        Assert.Equal(5, Enumerable.Range(0, 300).Select(_ => generator.GenerateMissionName(5)).Distinct().Count());

        // With alwaysNewMission off, a failure keeps the mission until the fail count rotates it.
        StartGame("{\"alwaysNewMission\": false}");
        var system = Get<MissionSystem>();
        var save = Get<SaveDataManager>();
        // Parameters no generator makes: they stay saved until the mission rotates.
        const string old = "{\"seconds\":999}";
        save.MissionParameters = old;
        // Failures 1 to 5 raise the fail count and keep the hand-set parameters. The sixth sets
        // the count back to 0, saves new parameters and stores the new current mission's name.
        for (int i = 1; i <= 5; i++)
        {
            system.CompleteMission(false);
            Assert.Equal(i, save.MissionCurrentFailCount);
            Assert.Equal(old, save.MissionParameters);
        }
        system.CompleteMission(false);
        Assert.Equal(0, save.MissionCurrentFailCount);
        Assert.NotEqual(old, save.MissionParameters);
        Assert.Equal(system.CurrentMission, save.MissionName);
        Assert.Equal(0, system.ClearCount);

        // After a rotation one failure then one success gives ClearCount 1, fail count 0 and fresh
        // parameters, so a success rotates too.
        save.MissionParameters = old;
        system.CompleteMission(false);
        system.CompleteMission(true);
        Assert.Equal(1, system.ClearCount);
        Assert.Equal(0, save.MissionCurrentFailCount);
        Assert.NotEqual(old, save.MissionParameters);
    }

    [Fact]
    public void EachMissionRuleAndOneOutcome()
    {
        // The mission needs two kills, so the first ShootEnemy leaves it unfinished and the second
        // achieves it.
        Match("KillMission", "{\"killCount\":2}");
        var enemies = Get<AirplaneManager>().Airplanes.Where(a => a != Player).ToList();
        ShootEnemy(enemies[0]);
        Assert.Equal(1, play.Kills);
        Assert.False(missions.IsFinished);
        ShootEnemy(enemies[1]);
        Assert.Equal(2, play.Kills);
        Assert.True(missions.IsAchived);

        // Damage before the deadline fails.
        Match("AvoidDamageMission", "{\"seconds\":1}");
        Player.Health.Invincible = false;
        Player.Health.MakeDamage(1f, null);
        Assert.True(missions.IsFailed);

        // Growth while invincible (the start) is allowed, growth after it fails.
        Match("NoGrowMission", "{\"seconds\":5}");
        Player.IncreaseExp(0.1f);
        Assert.False(missions.IsFinished);
        Player.Health.Invincible = false;
        Player.IncreaseExp(0.1f);
        Assert.True(missions.IsFailed);

        Match("TimeMission", "{\"seconds\":1}");
        EngineHost.Run(0.9f);
        Assert.False(missions.IsFinished);
        EngineHost.Run(0.6f);
        Assert.True(missions.IsAchived);

        // Heart pickups reach the count; after that a death (no video: no revive offer, straight
        // to the result) and the end report nothing more.
        Match("HeartBoxMission", "{\"count\":2}", video: false);
        // Three pickups for a count of 2 still give one achieved event. The kill then goes
        // straight to GameResultState because there is no video to offer a revive.
        Player.Health.IncreaseHealth(3f);
        Assert.False(missions.IsFinished);
        Player.Health.IncreaseHealth(3f);
        Player.Health.IncreaseHealth(3f);
        Player.Kill(null);
        Assert.IsType<GameResultState>(State);
        Assert.Equal((1, 0), (achieved, failed));
        Assert.True(missions.IsAchived);

        // A death is a failure at once, while the revive is offered.
        Match();
        EngineHost.Run(0.2f);
        Player.Kill(null);
        Assert.IsType<GamePlayState>(State);
        Assert.Equal((0, 1), (achieved, failed));
    }

    [Fact]
    public void PausesUnderFiveSecondsChangeNothing()
    {
        Match();
        EngineHost.Run(0.2f);
        Airplane first = Player;
        Do("pause 4.9");
        EngineHost.Run(0.1f);
        // A 4.9 s pause must keep the same state, the same unkilled airplane and enemy
        // auto-generation on.
        Assert.Same(play, State);
        Assert.Same(first, Player);
        Assert.False(first.Killed);
        Assert.True(Get<EnemyManager>().autoGeneration);
    }

    [Fact]
    public void ResultBestsStatsRankUpAndRewards()
    {
        Match();
        var save = Get<SaveDataManager>();
        save.BestHits = 10;
        save.BestKills = 1;
        save.BestSize = 70;
        save.BestTime = 30;
        save.BestPoint = 26;
        save.BestGolds = 29;
        save.TotalHits = 100;
        save.TotalKills = 100;
        save.TotalSize = 100;
        save.TotalTime = 100;
        save.TotalGolds = 100;
        // One point below COPPER 3.
        save.RankPoint = 419;
        // 26 rank points, 30 golds.
        var info = new GamePlayInfo { hits = 10, kills = 2, size = 60, time = 31 };
        play.StateContext.SetState<GameResultState>(info);
        // The match ended without the mission: a failure.
        Assert.True(missions.IsFailed);
        EngineHost.Run(0.4f);
        string[] rows = { "Hits", "Kills", "Size", "Time", "Point", "Golds" };
        // The flags read 010101: kills 2 > 1, time 31 > 30 and golds 30 > 29 are new bests, while
        // hits 10 = 10, size 60 < 70 and points 26 = 26 are not.
        Assert.Equal("010101", string.Concat(rows.Select(r => Find("Result" + r + "Best").activeSelf ? "1" : "0")));
        // Totals are each old total plus this match: 100 + 10, 100 + 2, 100 + 60, 100 + 31 and 100
        // + 30 golds.
        Assert.Equal((110, 102, 160, 131, 130), (save.TotalHits, save.TotalKills, save.TotalSize, save.TotalTime, save.TotalGolds));
        Assert.Equal((10, 2, 70, 31, 26, 30), (save.BestHits, save.BestKills, save.BestSize, save.BestTime, save.BestPoint, save.BestGolds));
        Assert.Equal((30, 445), (save.Golds, save.RankPoint));
        Func<int> rankUps = () => GameAnalytics.Events.Count(e => e.StartsWith("design rank_up:"));
        Assert.Contains("design rank_up:copper_3", GameAnalytics.Events);

        // 5 golds and 2 points: no rank change, no multiplier button.
        play.StateContext.SetState<GameResultState>(new GamePlayInfo());
        // Still one rank_up event, so the small empty result changed no rank.
        Assert.Equal(1, rankUps());
        Assert.False(Find("RewardsButton").activeSelf);

        // From 10 golds the button shows on most results.
        for (int i = 0; i < 30 && !Find("RewardsButton").activeSelf; i++)
        {
            play.StateContext.SetState<GameResultState>(info);
        }
        Assert.True(Find("RewardsButton").activeSelf);
        EngineHost.Run(0.4f);
        // The multiplier is the number before 'x' in the button text, read after the 0.4 s the
        // text needs.
        int mult = int.Parse(Text("RewardsText").Split('x')[0]);
        int golds = save.Golds;
        Do("click RewardsButton");
        // Once the rewards button is clicked, neither it nor the continue button can be clicked
        // again.
        Assert.False(PointerHost.IsClickable(Find("RewardsButton")));
        Assert.False(PointerHost.IsClickable(Find("ContinueButton")));
        EngineHost.Run(2f);
        // The 30 golds were already paid, so the click adds (mult - 1) times 30, and at least 30.
        // A 3x text gives golds + 60.
        Assert.Equal(golds + Math.Max(1, mult - 1) * 30, save.Golds);
        // Two seconds after the click the lobby scene is loaded.
        Assert.NotNull(Find("LobbyScene"));
    }

    [Fact]
    public void RankingShowsTopThreeAndOwnRowFromFourth()
    {
        Match();
        var ui = Find("RankingUI").GetComponent<RankingUI>();
        var planes = Get<AirplaneManager>().Airplanes;
        foreach (var plane in planes)
        {
            plane.SetExp(0f);
        }
        var top = planes.Where(a => a != Player).Take(3).ToList();
        for (int i = 0; i < 3; i++)
        {
            top[i].SetAirplaneName("P" + i);
            top[i].SetExp(5 - i);
        }
        Player.SetAirplaneName("Me");
        // Scores show as experience times ten: P0 5 → 50, P1 40, P2 30, and the player's 2 → 20
        // puts them fourth in the own-rank row.
        Player.SetExp(2f);
        Func<string, string> row = r => Text(r + "Rank") + " " + Text(r + "Name") + " " + Text(r + "Score");

        ui.UpdateUi();
        Assert.Equal(new[] { "1st P0 50", "2nd P1 40", "3rd P2 30" }, new[] { row("Rank1"), row("Rank2"), row("Rank3") });
        Assert.True(Find("MyRank").activeSelf);
        Assert.Equal("4. Me 20", row("MyRank"));

        // At 3.5 → 35 the player passes P2's 30 and takes third place, which hides the own-rank
        // row.
        Player.SetExp(3.5f);
        ui.UpdateUi();
        Assert.Equal("2nd P1 40", row("Rank2"));
        Assert.Equal("3rd Me 35", row("Rank3"));
        Assert.False(Find("MyRank").activeSelf);
    }

    [Fact]
    public void ReadyToastNamesTheFlight()
    {
        // The flight number is the saved play count plus one, written as an ordinal: 0 → 1st, 1 →
        // 2nd, 10 → 11th.
        foreach (var (plays, text) in new[] { (0, "- 1st Flight -"), (1, "- 2nd Flight -"), (10, "- 11th Flight -") })
        {
            Match(plays: plays);
            EngineHost.Run(0.2f);
            Assert.Equal(text, Text("PlayToastText"));
        }
    }

    [Fact]
    public void StatusBarStepsThroughEachRank()
    {
        StartGame();
        var bar = Get<StatusBar>();
        var seen = new List<string>();
        // COPPER 3 starts at 420, COPPER 2 at 840: fill 0.8 s, next rank 0.3 s, twice, then fill
        // 0.8 s and the end's text, about 3.05 s in all.
        bar.SetRankPoint(900);
        // Records each distinct rank text as the bar animates over 190 frames, so every rank shown
        // on the way is caught once.
        for (int i = 0; i < 190; i++)
        {
            if (seen.LastOrDefault() != bar.rankText.text)
            {
                seen.Add(bar.rankText.text);
            }
            EngineHost.Frame();
        }
        Assert.Equal(new[] { "COPPER 4", "COPPER 3", "COPPER 2" }, seen);
    }
}
