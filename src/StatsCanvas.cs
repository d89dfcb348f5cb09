/*
 * Statistics screen that reloads the saved best and total hits, kills, size and time into its rows
 * each time it is shown. The back button pops it off the canvas stack.
 */
using UnityEngine.UI;

public sealed class StatsCanvas : CanvasBase
{
    public Button backButton;
    public StatsRow hitsRow;
    public StatsRow killsRow;
    public StatsRow sizeRow;
    public StatsRow timeRow;

    SaveDataManager saveDataManager;

    protected override void OnAwake()
    {
        base.OnAwake();

        saveDataManager = ServiceLocator.GetService<SaveDataManager>();

        backButton.onClick.AddListener(HandleBackClick);
    }

    void HandleBackClick()
    {
        CanvasStack.PopCanvas();
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Values are read on every show rather than cached, so results from newly finished games
        // appear.
        hitsRow.SetNumber(saveDataManager.BestHits, saveDataManager.TotalHits);
        killsRow.SetNumber(saveDataManager.BestKills, saveDataManager.TotalKills);
        sizeRow.SetNumber(saveDataManager.BestSize, saveDataManager.TotalSize);
        timeRow.SetTime(saveDataManager.BestTime, saveDataManager.TotalTime);
    }
}
