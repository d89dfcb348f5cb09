/*
 * Keeps the current mission's name and parameters, restores them from save data at startup, and
 * moves to a new mission when one is completed. In the editor a debugMissionName forces that
 * mission. Otherwise LoadMission reuses the stored mission if its name still builds one, or else
 * generates and saves a new one. CreateMissionInstance builds a fresh mission from the current
 * name and parameters for each game. CompleteMission updates the clear and fail counts before
 * choosing whether to replace the mission.
 */
using JetBrains.Annotations;
using UnityEngine;

public sealed class MissionSystem : MonoBehaviour
{
    public string debugMissionName = "";

    private string missionName;
    private object missionParameters;
    private SaveDataManager saveDataManager;
    private readonly MissionGenerator missionGenerator = new MissionGenerator();

    public string CurrentMission
    {
        get { return missionName; }
    }

    public object CurrentMissionParameters
    {
        get { return missionParameters; }
    }

    public int ClearCount
    {
        get { return saveDataManager.MissionClearCount; }
    }

    private void Awake()
    {
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
    }

    private void Start()
    {
        if (Application.isEditor && !debugMissionName.IsEmpty())
        {
            NewMission(debugMissionName);
        }
        else
        {
            LoadMission();
        }
    }

    private void LoadMission()
    {
        if (missionGenerator.GenerateMission(saveDataManager.MissionName) == null)
        {
            // first run, or a stored name that matches no mission.
            NewMission();
            SaveMission();
        }
        else
        {
            missionName = saveDataManager.MissionName;
            missionParameters = MiniJSON.Json.Deserialize(saveDataManager.MissionParameters);
        }
    }

    private void NewMission(string newMissionName = null)
    {
        Debug.Log("MissionSystem: NewMission");
        missionName = newMissionName == null ? missionGenerator.GenerateMissionName(ClearCount) : newMissionName;
        // A debug name that matches no mission gets a generated one instead.
        if (missionGenerator.GenerateMission(missionName) == null)
            missionName = missionGenerator.GenerateMissionName(ClearCount);
        missionParameters = missionGenerator.GenerateMissionParameters(missionName, ClearCount);
    }

    private void SaveMission()
    {
        Debug.Log("MissionSystem: SaveMission");
        saveDataManager.MissionName = missionName;
        saveDataManager.MissionParameters = MiniJSON.Json.Serialize(missionParameters);
    }

    public MissionBase CreateMissionInstance()
    {
        var mission = missionGenerator.GenerateMission(missionName);
        // Every instance is handed the same parameters object held in missionParameters.
        mission.OnInitialize(missionParameters);

        return mission;
    }

    public void CompleteMission(bool success)
    {
        Debug.LogFormat("MissionSystem: NextMission: {0}", success);
        // Uses the fail count from before this call. Starting at 0, failures one through five keep
        // the mission, and the sixth, with the count already at 5, replaces it, unless
        // AlwaysNewMission forces a change anyway.
        var changed = success || saveDataManager.MissionCurrentFailCount >= 5;

        if (RemoteConfig.AlwaysNewMission())
        {
            // always new mission regardless of success or fail.
            changed = true;
        }

        if (success)
        {
            // Incremented before NewMission runs, so the next mission is generated with the new
            // clear count.
            saveDataManager.MissionClearCount++;
        }
        else
        {
            saveDataManager.MissionCurrentFailCount++;
        }

        if (changed)
        {
            // move to next mission.
            saveDataManager.MissionCurrentFailCount = 0;
            NewMission();
            // Setting the save properties marks the save data dirty, and SaveDataManager writes it
            // on its next Update.
            SaveMission();
        }
    }
}
