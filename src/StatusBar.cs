/*
 * Drives the top status bar, which shows rank text, a rank progress bar, and the gold and diamond
 * counters fed from SaveDataManager. Rank changes can animate through every rank boundary crossed.
 * The bar fills up to each boundary, the text switches, and filling continues until the target is
 * reached. LastRankPoint exposes the latest target so that other effects can add to it.
 */
using System.Collections;
using ActionEngine;
using TMPro;
using UnityEngine;

public sealed class StatusBar : MonoBehaviour
{
    public TransitionGroup transitionGroup;

    public TextMeshProUGUI rankText;
    
    public StatusBarNumber goldsNumber;
    public StatusBarNumber diamondsNumber;

    public RectTransform rankProgress;

    private SaveDataManager saveDataManager;
    private DataManager dataManager;

    /// <summary>
    /// Holds the target of the latest SetRankPoint call, updated at once even while an animation is
    /// still running.
    /// </summary>
    private int lastRankPoint;
    public int LastRankPoint => lastRankPoint;

    public int LastGolds => goldsNumber.LastValue;
    public int LastDiamonds => diamondsNumber.LastValue;

    private float curRankPoint;
    private readonly ActionInstance rankActionInstance = new ActionInstance();
    private Coroutine animateRankPoint;

    private void Awake()
    {
        dataManager = ServiceLocator.GetService<DataManager>();
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
    }

    private void Start()
    {
        // Shows the saved values without tweening on the first frame.
        RefreshRank(false);
        RefreshGold(false);
        RefreshDiamonds(false);
    }

    public void Show()
    {
        transitionGroup.Show();
    }

    public void Hide(bool tween = true)
    {
        transitionGroup.Hide(tween);
    }

    public void RefreshRank(bool tween = true)
    {
        SetRankPoint(saveDataManager.RankPoint, tween);
    }

    public void RefreshGold(bool tween = true)
    {
        goldsNumber.SetValue(saveDataManager.Golds, tween);
    }

    public void RefreshDiamonds(bool tween = true)
    {
        diamondsNumber.SetValue(saveDataManager.Diamonds, tween);
    }

    /// <summary>
    /// Cancels any rank animation in progress. A tween then starts from the previous target, not
    /// from what is on screen, and the new target is stored immediately.
    /// </summary>
    public void SetRankPoint(int rankPoint, bool tween = true, float delay = 0)
    {
        if (animateRankPoint != null)
        {
            StopCoroutine(animateRankPoint);
            animateRankPoint = null;
        }
        
        if (tween)
        {
            animateRankPoint = StartCoroutine(AnimateRankPoint(lastRankPoint, rankPoint, delay));
        }
        else
        {
            SetRankText(rankPoint);
            SetRankProgress(rankPoint, false);
        }

        lastRankPoint = rankPoint;
    }

    /// <summary>
    /// For example, going from 80 to 250 with rank minimums of 100 and 200 goes like this: the bar
    /// fills to 99, then the text and bar snap to 100. The bar then fills to 199 and snaps to 200.
    /// It finally fills to 250 once the next minimum exceeds 250, or to 250 straight away if there
    /// is no higher rank.
    /// </summary>
    private IEnumerator AnimateRankPoint(int start, int end, float delay)
    {
        SetRankText(start);
        SetRankProgress(start, false);
        
        yield return new WaitForSeconds(delay);

        RankData curRank = dataManager.GetRank(start);
        while (true)
        {
            // 트랜지션을 가져옴
            RankData nextRank = dataManager.GetNextRank(curRank);
            // The last rank has been reached, so the bar tweens straight to end.
            if (nextRank == null)
            {
                SetRankProgress(end, true);
                yield return new WaitForSeconds(0.5f);
                break;
            }
        
            // 바를 채움
            int showPoint = Mathf.Min(end, nextRank.minRankPoint - 1);
            SetRankProgress(showPoint, true);
            yield return new WaitForSeconds(0.8f);

            // If end lies within the current rank, including an end below start, the fill above
            // was the whole animation.
            if (end < nextRank.minRankPoint)
                break;
        
            // 등급 갱신
            curRank = nextRank;
            
            SetRankText(nextRank.minRankPoint);
            SetRankProgress(nextRank.minRankPoint, false);
            yield return new WaitForSeconds(0.3f);
        }

        // Snaps the final text and bar to end so the display matches the target once the animation
        // finishes.
        SetRankText(end);
        SetRankProgress(end, false);
    }

    private void SetRankText(int rankPoint)
    {
        RankData rankData = dataManager.GetRank(rankPoint);
        rankText.text = rankData.ToString();
    }

    private void SetRankProgress(int rankPoint, bool tween = true)
    {
        rankActionInstance.Kill();

        // The bar width is the parent's width times the fraction that DataManager gives for these
        // points.
        float newWidth = rankProgress.parent.GetComponent<RectTransform>().sizeDelta.x * dataManager.GetRankProgress(rankPoint);
        if (tween)
        {
            AE.EnqueueAsForever(rankProgress.AESizeDeltaX(newWidth, 0.4f), rankActionInstance).Play(false);
        }
        else
        {
            rankProgress.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
        }
    }
}
