/*
 * Announces the upcoming flight number, one more than the stored TotalPlay, then hides the status
 * bar and switches straight to GamePlayState.
 */
using UnityEngine;

public sealed class GameReadyState : SceneState
{
    public PlayToast playToast;

    private StatusBar statusBar;
    private SaveDataManager saveDataManager;

    public override void OnInitialize()
    {
        base.OnInitialize();

        statusBar = ServiceLocator.GetService<StatusBar>();
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
    }

    public override void OnEnter(object args)
    {
        base.OnEnter(args);

        var playNum = saveDataManager.TotalPlay + 1;
        var ordinalString = StringUtils.ToOrdinal(playNum);
        var playStr = string.Format("- {0}{1} Flight -", playNum, ordinalString);
        playToast.EnqueueText(playStr, 1.2f);

        statusBar.Hide();

        StateContext.SetState<GamePlayState>();
    }
}
