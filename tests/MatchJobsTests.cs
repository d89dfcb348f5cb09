using System.Linq;
using UnityEngine;
using Xunit;

public class MatchJobsTests : TestWorld
{
    /// <summary>
    /// From the lobby's Play button into a running match (the plane flies off for 1.5 s, then
    /// GameScene loads); the player's plane.
    /// </summary>
    private static Player StartMatch()
    {
        Do("click PlayButton");
        Do("wait 1.6");
        return Get<AirplaneManager>().CurrentPlayer;
    }

    [Fact]
    public void MatchFromPlayToResult()
    {
        StartGame();
        Player player = StartMatch();
        Assert.True(player.gameObject.activeInHierarchy);
        Assert.Contains("(your plane): default", Screen());
        var enemies = Get<EnemyManager>().Enemies;
        Assert.True(enemies.Count >= 20);
        Assert.Equal(enemies.Count + 1, Get<AirplaneManager>().Airplanes.Count);
        // At the centre, so the straight flight below never reaches the death border.
        player.transform.position = new Vector3(0f, 0f, player.transform.position.z);

        // An enemy one bullet from death, flying 5 units ahead of the player the same way: a real
        // bullet hit credits the kill to the player.
        Enemy target = enemies.First(e => !e.Airplane.Health.Invincible);
        float heading = player.Motor.GetCurrentDirection();
        Vector2 ahead = player.Airplane.Position + (Vector2)MathUtils.DirToVec(heading) * 5f;
        target.transform.position = new Vector3(ahead.x, ahead.y, player.transform.position.z);
        target.Airplane.Motor.SetDirectionImmediately(heading);
        target.Airplane.Health.Health = 1f;
        Do("down ShootButton");
        Do("wait 0.2");
        Do("up ShootButton");
        Assert.DoesNotContain(target.Airplane, Get<AirplaneManager>().Airplanes);
        Do("wait 2");
        Assert.Contains("KillsText: 1 Kill", Screen());

        // Death: the revive offer; left alone it runs out (5 s, then 0.5 s) and the result shows.
        Do("press Player Kill");
        Assert.Contains("ReviveButton (button): Revive", Screen());
        Do("wait 5");
        Assert.DoesNotContain("ResultCanvas", Screen());
        Do("wait 1");
        string result = Screen();
        Assert.Contains("ResultKills (row): Kills | 1", result);
        Assert.Contains("ContinueButton (button): Continue", result);
        Assert.DoesNotContain("ReviveButton", result);
        Assert.DoesNotContain("your plane", result);
    }

    [Fact]
    public void ReviveOnceKeepsTheSize()
    {
        StartGame();
        Player player = StartMatch();
        player.Airplane.SetExp(3f);
        float scale = player.transform.localScale.x;

        Do("press Player Kill");
        Assert.Contains("ReviveButton (button): Revive", Screen());
        Do("click ReviveButton");
        // The rewarded video plays, pays, and closes; the reward comes 0.5 s after, then the
        // revive canvas fades out.
        Do("wait 1");
        Player revived = Get<AirplaneManager>().CurrentPlayer;
        Assert.False(revived.Airplane.Killed);
        Assert.True(revived.gameObject.activeInHierarchy);
        // The exp carries over (a cube or two may have been picked up since, +0.1 each).
        Assert.InRange(revived.Airplane.Exp, 3f, 3.5f);
        Assert.InRange(revived.transform.localScale.x, scale, scale * 1.1f);
        Assert.Contains("health 100/100", Screen());
        Assert.DoesNotContain("ReviveButton", Screen());

        // A video is ready again, yet the second death goes straight to the result.
        Assert.True(Get<GameAdManager>().VideoAd.IsReady());
        Do("press Player Kill");
        Assert.DoesNotContain("ReviveButton", Screen());
        Do("wait 0.4");
        Assert.InRange(RowValue(Screen(), "ResultSize"), 30, 35);
    }

    [Fact]
    public void ResultRewardsAreSavedAndShownInTheLobby()
    {
        // COPPER 3 starts at 15 average games' points.
        int copper3 = RewardCalculator.GetAvgPointPerGame() * 15;
        StartWith(null, d =>
        {
            d.golds = 100;
            d.rankPoint = copper3 - 1;
        });
        Assert.Contains("RankText: COPPER 4", Screen());

        StartMatch();
        Do("press Player Kill");
        Do("click ReviveButton");
        Do("wait 0.6");
        Do("press Player Kill");
        Do("wait 0.9");
        string result = Screen();
        int golds = RowValue(result, "ResultGolds");
        int points = RowValue(result, "ResultPoint");
        Assert.True(golds >= 5 && points >= 2);

        Do("click ContinueButton");
        var save = Get<SaveDataManager>();
        Assert.Equal(100 + golds, save.Golds);
        Assert.Equal(copper3 - 1 + points, save.RankPoint);

        // The lobby loads; the gold and rank-point icons land on the status bar.
        Do("wait 2.2");
        string lobby = Screen();
        Assert.Contains("PlayButton (button): Play", lobby);
        Assert.Contains("GoldsNumber (row): " + (100 + golds), lobby);
        Assert.Contains("RankText: COPPER 3", lobby);
        Assert.Equal(100 + golds, save.Golds);
    }

    [Fact]
    public void FiveSecondsInTheBackgroundDisconnects()
    {
        StartGame();
        StartMatch();
        Assert.True(Get<GameAdManager>().VideoAd.IsReady());

        Do("pause 6");
        Assert.Empty(Get<AirplaneManager>().Airplanes);
        Assert.False(Get<EnemyManager>().autoGeneration);
        Do("wait 0.4");
        string screen = Screen();
        Assert.Contains("ToastText: Time has passed away", screen);
        Assert.DoesNotContain("ReviveButton", screen);
        Assert.Contains("ResultTitle: Result", screen);
        Assert.Contains("ContinueButton (button): Continue", screen);
    }

    /// <summary>The number a result row shows, from the screen.</summary>
    private static int RowValue(string screen, string row)
    {
        string line = screen.Split('\n').First(l => l.Contains(row + " (row)"));
        return int.Parse(line.Split('|')[1].Trim());
    }
}
