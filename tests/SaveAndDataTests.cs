/*
 * Checks persistence and static game data. The save is stored as plain JSON in the editor and
 * encrypted on the device. An unreadable save is set aside and a fresh one is written. The tests
 * also cover rank lookups, rank progress, difficulty, kill messages, and the mission kept between
 * launches. EngineHost.Frame is run after changing a value so that the save is written before the
 * file is read.
 */
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SaveAndDataTests : TestWorld
{
    [Fact]
    public void EditorSaveIsPlainJsonAndRoundTrips()
    {
        StartGame(editor: true);
        var save = Get<SaveDataManager>();
        save.Golds = 1234;
        save.AddAirframe("Jet");
        // Adding the same frame twice stores it once. The default frame counts as owned without
        // being written to the list.
        save.AddAirframe("Jet");
        Assert.True(save.IsOwnedAirframe("default"));
        EngineHost.Frame();

        var stored = JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
        Assert.Equal(1234, stored.golds);
        Assert.Equal(new[] { "Jet" }, stored.ownedAirframes);

        StartGame(editor: true);
        save = Get<SaveDataManager>();
        Assert.Equal(1234, save.Golds);
        Assert.True(save.IsOwnedAirframe("Jet"));
        Assert.False(save.IsOwnedAirframe("Other"));
    }

    [Fact]
    public void DeviceSaveIsEncryptedAndCorruptFileStartsFresh()
    {
        StartGame();
        var save = Get<SaveDataManager>();
        string firstName = save.PlayerName;
        save.Golds = 77;
        EngineHost.Frame();

        byte[] bytes = File.ReadAllBytes(SavePath);
        // The device file must not parse as JSON, but it must decrypt into a valid save.
        Assert.ThrowsAny<JsonException>(() => JsonDocument.Parse(bytes));
        Assert.Equal(77, JsonUtility.FromJson<SaveData>(CryptoUtils.DecryptStringFromBytes(bytes)).golds);

        Relaunch();
        Assert.Equal(77, Get<SaveDataManager>().Golds);
        Assert.Equal(firstName, Get<SaveDataManager>().PlayerName);

        // After a corrupt file, the next launch starts with zero golds and a new random name. The
        // rewritten save matches that name, and the old bytes are kept unchanged in a .bak file.
        File.WriteAllBytes(SavePath, Encoding.UTF8.GetBytes("not a save"));
        Relaunch();
        save = Get<SaveDataManager>();
        Assert.Equal(0, save.Golds);
        Assert.Matches(new Regex("^Player[0-9]{4}$"), save.PlayerName);
        var rewritten = JsonUtility.FromJson<SaveData>(CryptoUtils.DecryptStringFromBytes(File.ReadAllBytes(SavePath)));
        Assert.Equal(save.PlayerName, rewritten.playerName);
        Assert.Equal("not a save", File.ReadAllText(SavePath + ".bak"));
    }

    [Fact]
    public void RankTableAndKillMessages()
    {
        StartGame();
        var data = Get<DataManager>();
        // 28 × 15 = 420 points between neighbouring ranks.
        int step = RewardCalculator.GetAvgPointPerGame() * 15;
        var ranks = data.rankDataList;

        Assert.Equal(28, ranks.Count);
        for (int i = 0; i < ranks.Count; i++)
        {
            Assert.Equal(i * step, ranks[i].minRankPoint);
        }
        // The table starts at COPPER 4 and counts down, so index 3 is COPPER 1, and the last
        // entry, index 27, is Master 1.
        Assert.Equal((RankClass.Copper, 4), (ranks[0].rankClass, ranks[0].rankLevel));
        Assert.Equal((RankClass.Copper, 1), (ranks[3].rankClass, ranks[3].rankLevel));
        Assert.Equal((RankClass.Master, 1), (ranks[27].rankClass, ranks[27].rankLevel));

        // A rank starts exactly at its threshold. Negative points clamp to the first rank, and
        // points past the top clamp to the last.
        Assert.Same(ranks[1], data.GetRank(step));
        Assert.Same(ranks[0], data.GetRank(step - 1));
        Assert.Same(ranks[1], data.GetRank(step + 1));
        Assert.Same(ranks[0], data.GetRank(-50));
        Assert.Same(ranks[27], data.GetRank(30 * step));
        Assert.Same(ranks[2], data.GetNextRank(ranks[1]));
        Assert.Null(data.GetNextRank(ranks[27]));

        // 630 points lies halfway from 420 to the next threshold at 840, so the progress is 0.5.
        // At the top rank the progress stays at 1.
        Assert.Equal(0.5f, data.GetRankProgress(step + step / 2), 3);
        Assert.Equal(1f, data.GetRankProgress(30 * step));

        Assert.Equal(0f, data.GetDifficulty(-100));
        // Difficulty is 27 × 420 / 2 = 5670 measured against the last threshold of 11340, which
        // gives 0.5. It clamps at 0 below and at 1 above.
        Assert.Equal(0.5f, data.GetDifficulty(27 * step / 2), 3);
        Assert.Equal(1f, data.GetDifficulty(30 * step));

        // Example messages: 1, 2, 3, 4..5 "Rampage!", 6..999 "Unstoppable!".
        Assert.Equal("Rampage!", data.PickKillMessages(4).message);
        Assert.Equal("Rampage!", data.PickKillMessages(5).message);
        Assert.Equal("Unstoppable!", data.PickKillMessages(6).message);
        Assert.Equal("Unstoppable!", data.PickKillMessages(999).message);
        // Kill counts outside the table's 1..999 rows give no message.
        Assert.Null(data.PickKillMessages(0));
        Assert.Null(data.PickKillMessages(1000));
    }

    [Fact]
    public void MissionChosenOnFirstLaunchIsPlayedOnTheNext()
    {
        StartGame();
        var first = Get<MissionSystem>();
        string name = first.CurrentMission;
        string description = first.CreateMissionInstance().GetDescription();
        Assert.False(string.IsNullOrEmpty(name));

        // The mission picked at first launch must come back by name, and with the same
        // description, after a relaunch.
        Relaunch();
        var second = Get<MissionSystem>();
        Assert.Equal(name, second.CurrentMission);
        MissionBase mission = second.CreateMissionInstance();
        Assert.Equal(name, mission.GetType().Name);
        Assert.Equal(description, mission.GetDescription());

        // An unknown saved mission name is replaced by a real mission, and the replacement is
        // written back to the save.
        StartWith(null, d => d.missionName = "RetiredMission");
        name = Get<MissionSystem>().CurrentMission;
        Assert.Equal(name, Get<MissionSystem>().CreateMissionInstance().GetType().Name);
        Assert.Equal(name, Get<SaveDataManager>().MissionName);
    }
}
