/*
 * Fills the end-of-game rows, each showing this game's value beside the stored best, sets the
 * mission diamond count, and then shows the canvas.
 */
using TMPro;
using UnityEngine;

public sealed class ResultCanvas : CanvasBase
{
    public ResultRow hitsRow;
    public ResultRow killsRow;
    public ResultRow sizeRow;
    public ResultRow timeRow;
    public ResultRow pointRow;
    public ResultRow goldsRow;
    public TextMeshProUGUI missionValueText;

    public void Show(GameResultInfo resultInfo)
    {
        GamePlayInfo playInfo = resultInfo.playInfo;

        hitsRow.SetNumber(playInfo.hits, resultInfo.hitsBest, false);
        killsRow.SetNumber(playInfo.kills, resultInfo.killsBest, false);
        sizeRow.SetNumber(playInfo.size, resultInfo.sizeBest, false);
        timeRow.SetTime(playInfo.time, resultInfo.timeBest);
        // The point and gold rows pass true as the last argument while the play statistics pass
        // false. Time uses its own setter.
        pointRow.SetNumber(resultInfo.rankPoint, resultInfo.pointBest, true);
        goldsRow.SetNumber(resultInfo.golds, resultInfo.goldsBest, true);
        missionValueText.text = resultInfo.missionDiamonds.ToString();

        SetVisible(true);
    }
}
