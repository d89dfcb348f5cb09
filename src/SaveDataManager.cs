/*
 * Owns the single SaveData instance for the running game, loading it from disk in Awake and
 * exposing each field through a property. Every setter only changes the field and marks the data
 * dirty. Update then writes in the next frame, so several changes in one frame cost only one
 * write. Save clears the dirty flag only when the serializer reports success, so a failed write is
 * retried on every following frame. Rank and Difficulty are not stored; DataManager computes them
 * from rankPoint, and that DataManager is fetched through ServiceLocator in Awake.
 */
using System;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

public sealed class SaveDataManager : MonoBehaviour
{
    /// <summary>
    /// Serialized so the loaded values can be inspected in the editor; Awake replaces whatever the
    /// scene holds.
    /// </summary>
    [SerializeField]
    private SaveData saveData;

    [Header("Test Properties")]
    public string testAirframe;

    private DataManager dataManager;
    private SaveDataSerializer serializer = new SaveDataSerializer();

    /// <summary>
    /// Set by any property setter, by SetDirty or by a failed Save, and cleared only by a
    /// successful Save.
    /// </summary>
    private bool isDirty;

    /// <summary>
    /// Every property below follows the same rule: the getter reads the field directly, and the
    /// setter writes it and calls SetDirty even when the value is unchanged.
    /// </summary>
    public int RankPoint
    {
        get { return saveData.rankPoint; }
        set
        {
            saveData.rankPoint = value;
            SetDirty();
        }
    }

    public int Golds
    {
        get { return saveData.golds; }
        set
        {
            saveData.golds = value;
            SetDirty();
        }
    }

    public int Diamonds
    {
        get { return saveData.diamonds; }
        set
        {
            saveData.diamonds = value;
            SetDirty();
        }
    }

    public string PlayerName
    {
        get { return saveData.playerName; }
        set
        {
            saveData.playerName = value;
            SetDirty();
        }
    }

    public string AirframeName
    {
        get { return saveData.airframeName; }
        set
        {
            saveData.airframeName = value;
            SetDirty();
        }
    }

    public int TotalPlay
    {
        get { return saveData.totalPlay; }
        set
        {
            saveData.totalPlay = value;
            SetDirty();
        }
    }

    public int TotalHits
    {
        get { return saveData.totalHits; }
        set
        {
            saveData.totalHits = value;
            SetDirty();
        }
    }

    public int TotalKills
    {
        get { return saveData.totalKills; }
        set
        {
            saveData.totalKills = value;
            SetDirty();
        }
    }

    public int TotalSize
    {
        get { return saveData.totalSize; }
        set
        {
            saveData.totalSize = value;
            SetDirty();
        }
    }

    public int TotalGolds
    {
        get { return saveData.totalGolds; }
        set
        {
            saveData.totalGolds = value;
            SetDirty();
        }
    }

    public int TotalTime
    {
        get { return saveData.totalTime; }
        set
        {
            saveData.totalTime = value;
            SetDirty();
        }
    }

    public int BestHits
    {
        get { return saveData.bestHits; }
        set
        {
            saveData.bestHits = value;
            SetDirty();
        }
    }

    public int BestKills
    {
        get { return saveData.bestKills; }
        set
        {
            saveData.bestKills = value;
            SetDirty();
        }
    }

    public int BestSize
    {
        get { return saveData.bestSize; }
        set
        {
            saveData.bestSize = value;
            SetDirty();
        }
    }

    public int BestTime
    {
        get { return saveData.bestTime; }
        set
        {
            saveData.bestTime = value;
            SetDirty();
        }
    }

    public int BestPoint
    {
        get { return saveData.bestPoint; }
        set
        {
            saveData.bestPoint = value;
            SetDirty();
        }
    }

    public int BestGolds
    {
        get { return saveData.bestGolds; }
        set
        {
            saveData.bestGolds = value;
            SetDirty();
        }
    }

    public long LastFreeGoldsTime
    {
        get { return saveData.lastFreeGoldsTime; }
        set
        {
            saveData.lastFreeGoldsTime = value;
            SetDirty();
        }
    }

    public bool AskedRateUs
    {
        get { return saveData.askedRateUs; }
        set
        {
            saveData.askedRateUs = value;
            SetDirty();
        }
    }

    public bool SocialAuthenticated
    {
        get { return saveData.socialAuthenticated; }
        set
        {
            saveData.socialAuthenticated = value;
            SetDirty();
        }
    }

    /// <summary>
    /// Read and written by MissionSystem, which increments it on each success and passes it to the
    /// mission generator as ClearCount.
    /// </summary>
    public int MissionClearCount
    {
        get { return saveData.missionClearCount; }
        set
        {
            saveData.missionClearCount = value;
            SetDirty();
        }
    }

    /// <summary>
    /// MissionSystem raises this on each failure and resets it to 0 whenever the mission changes.
    /// </summary>
    public int MissionCurrentFailCount
    {
        get { return saveData.missionCurrentFailCount; }
        set
        {
            saveData.missionCurrentFailCount = value;
            SetDirty();
        }
    }

    public string MissionName
    {
        get { return saveData.missionName; }
        set
        {
            saveData.missionName = value;
            SetDirty();
        }
    }

    public string MissionParameters
    {
        get { return saveData.missionParameters; }
        set
        {
            saveData.missionParameters = value;
            SetDirty();
        }
    }

    /// <summary>
    /// Computed again on each read from rankPoint, so changing RankPoint changes both Rank and
    /// Difficulty at once. Both need Awake to have run first.
    /// </summary>
    public RankData Rank
    {
        get { return dataManager.GetRank(saveData.rankPoint); }
    }

    public float Difficulty
    {
        get { return dataManager.GetDifficulty(saveData.rankPoint); }
    }

    private void Awake()
    {
        dataManager = ServiceLocator.GetService<DataManager>();
        // Loads the disk file, or builds and writes a starting save if the file is absent or
        // unreadable (an unreadable file is kept as save_data.bak).
        saveData = serializer.Load(CreateInitialData);

        // The editor override writes the field without calling SetDirty, so it reaches disk only
        // when some other change triggers a later save.
        if (Application.isEditor && !testAirframe.IsEmpty())
        {
            saveData.airframeName = testAirframe;
        }
    }

    public bool IsOwnedAirframe(string frameName)
    {
        // The default airframe is owned by every player without appearing in ownedAirframes.
        if (frameName == "default")
        {
            return true;
        }

        return saveData.ownedAirframes.Contains(frameName);
    }

    public void AddAirframe(string frameName)
    {
        // Duplicates are ignored and do not mark the data dirty.
        if (saveData.ownedAirframes.Contains(frameName))
        {
            return;
        }

        saveData.ownedAirframes.Add(frameName);
        SetDirty();
    }

    private SaveData CreateInitialData()
    {
        // Used only when no readable save exists. The integer range excludes 10000, so names run
        // from Player1000 to Player9999.
        return new SaveData
        {
            playerName = "Player" + UnityEngine.Random.Range(1000, 10000),
        };
    }

    public void Save()
    {
        // The serializer's Save returns false on a write error, so the flag stays set and Update
        // tries again next frame.
        isDirty = !serializer.Save(saveData);
    }

    public void SetDirty()
    {
        isDirty = true;
    }

    /// <summary>
    /// Saving from Update batches all setter calls made since the last frame into one write.
    /// </summary>
    private void Update()
    {
        if (isDirty)
        {
            Save();
        }
    }
}
