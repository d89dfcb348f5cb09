using System;
using System.IO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LobbyJobsTests : TestWorld
{
    private readonly ITestOutputHelper o;
    public LobbyJobsTests(ITestOutputHelper o) { this.o = o; }

    private void StartWith(string config, Action<SaveData> edit)
    {
        var d = new SaveData { playerName = "Ace" };
        edit(d);
        File.WriteAllBytes(Path.Combine(dataPath, "save_data"), CryptoUtils.EncryptStringToBytes(JsonUtility.ToJson(d)));
        StartGame(config);
    }

    [Fact]
    public void Explore2()
    {
        StartWith("{\"showRanking\": true}", d => { d.totalPlay = 3; d.bestKills = 7; d.totalKills = 20; d.bestSize = 12; d.totalTime = 125; d.bestTime = 65; d.bestHits=4; d.totalHits=9; d.totalSize=30; });
        o.WriteLine(Screen());
        o.WriteLine(Do("click StatsButton"));
        Do("wait 1");
        o.WriteLine(Screen());
        o.WriteLine(Do("click StatsBackButton"));
        Do("wait 1");
        o.WriteLine(Do("click RankingButton"));
        o.WriteLine(Screen());
        Do("wait 1");
        o.WriteLine(Screen());
        o.WriteLine(string.Join(",", Social.Scores) + " shows " + Social.LeaderboardShows + " auth " + Get<SaveDataManager>().SocialAuthenticated);
        o.WriteLine(Do("click FreeGoldsButton"));
        o.WriteLine(Screen());
        Do("wait 1");
        o.WriteLine(Screen());
        Do("wait 1");
        o.WriteLine(Screen());
        o.WriteLine(Get<SaveDataManager>().Golds + " " + Get<SaveDataManager>().LastFreeGoldsTime);
        o.WriteLine(Do("click FreeGoldsButton"));
        Do("wait 2");
        o.WriteLine(Screen());
        o.WriteLine(Do("press GoldEffect Test"));
        o.WriteLine(Screen());
        Do("wait 2");
        o.WriteLine(Screen());
        o.WriteLine(Do("press Toast Test"));
        Do("wait 0.3");
        o.WriteLine(Screen());
    }

    [Fact]
    public void Explore()
    {
        StartGame();
        o.WriteLine(Screen());
        Get<SaveDataManager>().TotalPlay = 1;
        Get<SaveDataManager>().Golds = 150;
        EngineHost.Frame();
        Relaunch("{\"showRanking\": true}");
        o.WriteLine(Screen());
        o.WriteLine(Do("click ShopButton"));
        Do("wait 1");
        o.WriteLine(Screen());
        o.WriteLine(Do("drag ShopScroll -600"));
        Do("wait 1");
        o.WriteLine(Screen());
        o.WriteLine(Do("click BuyButton"));
        Do("wait 0.5");
        o.WriteLine(Screen());
    }
}
