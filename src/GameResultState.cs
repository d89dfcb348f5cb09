/*
 * Turns a finished match into rewards and a result screen, then returns to the lobby. OnEnter
 * computes rewards and flags new bests against the saved stats before SaveStats overwrites them.
 * It banks golds, rank points and mission diamonds at once and may offer a gold multiplier for a
 * rewarded video. ShowResult may ask for a rating before enabling the buttons. Either button plays
 * the reward effects and loads the lobby. An interstitial is shown first only when no video was
 * just watched, no rating was asked and the RemoteConfig play thresholds are met.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections;

/// <summary>
/// Best flags mean a strict improvement; a tie with the saved best is not a best.
/// </summary>
public sealed class GameResultInfo
{
    public GamePlayInfo playInfo;
    public int rankPoint;
    public int golds;
    public int missionDiamonds;
    public bool hitsBest;
    public bool killsBest;
    public bool sizeBest;
    public bool timeBest;
    public bool pointBest;
    public bool goldsBest;
}

public sealed class GameResultState : SceneState
{
    public ResultCanvas resultCanvas;
    public RateCanvas rateCanvas;
    public Button rewardsButton;
    public Button continueButton;
    public TransitionElement continueElement;
    public TextMeshProUGUI rewardsText;

    private StatusBar statusBar;
    private GoldEffect goldEffect;
    private DiamondsEffect diamondsEffect;
    private RankPointEffect rankPointEffect;
    private AirplaneManager airplaneManager;
    private SaveDataManager saveDataManager;
    private GameAdManager gameAdManager;
    private SocialManager socialManager;
    private MissionSystem missionSystem;

    private GameResultInfo resultInfo;
    private int rewardMultiplier = 2;
    /// <summary>
    /// Set once the rate prompt closes; LoadLobby then skips the interstitial.
    /// </summary>
    private bool askedRateUs;

    public override void OnInitialize()
    {
        base.OnInitialize();

        statusBar = ServiceLocator.GetService<StatusBar>();
        goldEffect = ServiceLocator.GetService<GoldEffect>();
        diamondsEffect = ServiceLocator.GetService<DiamondsEffect>();
        rankPointEffect = ServiceLocator.GetService<RankPointEffect>();
        airplaneManager = ServiceLocator.GetService<AirplaneManager>();
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
        gameAdManager = ServiceLocator.GetService<GameAdManager>();
        socialManager = ServiceLocator.GetService<SocialManager>();
        missionSystem = ServiceLocator.GetService<MissionSystem>();

        continueButton.onClick.AddListener(HandleContinueClick);
        rewardsButton.onClick.AddListener(HandleRewardsClick);
    }

    public override void OnEnter(object args)
    {
        base.OnEnter(args);

        // args must be a GamePlayInfo, or this cast throws.
        var playInfo = (GamePlayInfo)args;
        resultInfo = CreateResultInfo(playInfo);

        // Rank is read before and after adding rank points so that a change of class or level is
        // reported as a rank-up.
        var prevRank = saveDataManager.Rank;
        saveDataManager.Golds += resultInfo.golds;
        saveDataManager.RankPoint += resultInfo.rankPoint;
        saveDataManager.Diamonds += resultInfo.missionDiamonds;
        var currentRank = saveDataManager.Rank;

        if (prevRank.rankClass != currentRank.rankClass
            || prevRank.rankLevel != currentRank.rankLevel)
        {
            CustomEvents.RankUp(currentRank);
        }
        
        // The int overload of Random.Range excludes its maximum, hence the + 1: with min 2 and max
        // 3 the draw is 2 or 3.
        rewardMultiplier = Random.Range(RemoteConfig.RewardMultMin(), RemoteConfig.RewardMultMax() + 1);
        rewardsText.text = string.Format("{0}x Golds", rewardMultiplier);

        // 미션 달성, 진행도 저장
        missionSystem.CompleteMission(playInfo.missionAchieved);

        // 통계 저장
        SaveStats(resultInfo);

        CustomEvents.Result(resultInfo);

        // Needs at least 10 golds, then passes about 70% of the time.
        bool showRewards = resultInfo.golds >= 10 && UnityEngine.Random.value >= 0.3f;
        SetupRewardsButton(showRewards);
        
        SetButtonsInteractable(false);

        StartCoroutine(ShowResult());
    }

    /// <summary>
    /// Asked only while the saved AskedRateUs is false, never after a disconnect, and only after 3
    /// or more kills. Polls every 0.05 s until the prompt's callback fires.
    /// </summary>
    private IEnumerator ShowResult()
    {
        if (!resultInfo.playInfo.disconnected
            && !saveDataManager.AskedRateUs && resultInfo.playInfo.kills >= 3)
        {
            bool rateClosed = false;
            rateCanvas.Show((bool didRate) =>
            {
                rateClosed = true;
            });

            while (!rateClosed)
            {
                yield return new WaitForSeconds(0.05f);
            }

            saveDataManager.AskedRateUs = true;
            askedRateUs = true;
        }

        yield return new WaitForSeconds(0.35f);

        SetButtonsInteractable(true);
        statusBar.Show();
        resultCanvas.Show(resultInfo);
    }

    private GameResultInfo CreateResultInfo(GamePlayInfo playInfo)
    {
        var rankPoint = RewardCalculator.ComputeRankPoint(playInfo);
        var golds = RewardCalculator.ComputeGolds(playInfo);

        return new GameResultInfo
        {
            playInfo   = playInfo,
            rankPoint  = rankPoint,
            golds      = golds,
            missionDiamonds = playInfo.missionAchieved ? 1 : 0,
            hitsBest   = playInfo.hits > saveDataManager.BestHits,
            killsBest  = playInfo.kills > saveDataManager.BestKills,
            sizeBest   = playInfo.size > saveDataManager.BestSize,
            timeBest   = playInfo.time > saveDataManager.BestTime,
            pointBest  = rankPoint > saveDataManager.BestPoint,
            goldsBest  = golds > saveDataManager.BestGolds
        };
    }

    /// <summary>
    /// Runs after CreateResultInfo, so the best flags compare against the old bests. In the reverse
    /// order every flag would be false.
    /// </summary>
    private void SaveStats(GameResultInfo resultInfo)
    {
        var playInfo = resultInfo.playInfo;

        saveDataManager.TotalHits = saveDataManager.TotalHits + playInfo.hits;
        saveDataManager.TotalKills = saveDataManager.TotalKills + playInfo.kills;
        saveDataManager.TotalSize = saveDataManager.TotalSize + playInfo.size;
        saveDataManager.TotalGolds = saveDataManager.TotalGolds + resultInfo.golds;
        saveDataManager.TotalTime = saveDataManager.TotalTime + playInfo.time;

        saveDataManager.BestHits = Mathf.Max(saveDataManager.BestHits, playInfo.hits);
        saveDataManager.BestKills = Mathf.Max(saveDataManager.BestKills, playInfo.kills);
        saveDataManager.BestSize = Mathf.Max(saveDataManager.BestSize, playInfo.size);
        saveDataManager.BestTime = Mathf.Max(saveDataManager.BestTime, playInfo.time);
        saveDataManager.BestPoint = Mathf.Max(saveDataManager.BestPoint, resultInfo.rankPoint);
        saveDataManager.BestGolds = Mathf.Max(saveDataManager.BestGolds, resultInfo.golds);

        socialManager.ReportScores();
    }

    public override void OnExit()
    {
        base.OnExit();

        resultCanvas.SetVisible(false);
    }

    //
    // BUTTONS
    //

    private void HandleContinueClick()
    {
        CustomEvents.CustomEvent("result:continue_click");
        SetButtonsInteractable(false);
        PresentRewardsAndGoLobby(bypassAd: false, continueButton.transform);
    }

    /// <summary>
    /// Match golds were already added in OnEnter, so only the extra max(1, multiplier − 1) × golds
    /// is granted. With multiplier 3 and 40 golds the extra is 80, and the effect shows 120. A
    /// multiplier of 1 still doubles. On failure the buttons come back.
    /// </summary>
    private void HandleRewardsClick()
    {
        CustomEvents.CustomEvent("result:rewards_click");
        SetButtonsInteractable(false);

        var additionalMult = Mathf.Max(1, rewardMultiplier - 1);
        var extraGolds = additionalMult * resultInfo.golds;

        gameAdManager.VideoAd.Show(() =>
        {
            CustomEvents.CustomEvent("result:rewards_success");
            PresentRewardsAndGoLobby(bypassAd: true, rewardsButton.transform, extraGolds);
        }, () =>
        {
            CustomEvents.CustomEvent("result:rewards_failure");
            SetButtonsInteractable(true);
        });
    }

    /// <summary>
    /// Without the rewards button, continue moves to y 130 and appears at once. With it, continue
    /// appears after 1.5 s.
    /// </summary>
    private void SetupRewardsButton(bool showRewards)
    {
        rewardsButton.gameObject.SetActive(showRewards);

        // continue 버튼 수직 위치 변경
        if (!showRewards)
        {
            continueButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 130f);
            continueElement.Refresh();
        }

        continueElement.showDelay = showRewards ? 1.5f : 0f;
    }

    private void SetButtonsInteractable(bool interactable)
    {
        continueButton.interactable = interactable;
        rewardsButton.interactable = interactable;
    }

    /// <summary>
    /// Effects start at the tapped button, each only for a positive amount.
    /// </summary>
    private void PresentRewardsAndGoLobby(bool bypassAd, Transform source, int extraGolds = 0)
    {
        var totalGolds = resultInfo.golds + extraGolds;

        if (extraGolds > 0)
        {
            saveDataManager.Golds += extraGolds;
        }
        
        if (totalGolds > 0)
        {
            goldEffect.Play(source.position, totalGolds);
        }
        
        if (resultInfo.missionDiamonds > 0)
        {
            diamondsEffect.Play(source.position, resultInfo.missionDiamonds);
        }
        
        if (resultInfo.rankPoint > 0)
        {
            rankPointEffect.Play(source.position, resultInfo.rankPoint);
        }

        StartCoroutine(LoadLobby(bypassAd));
    }

    /// <summary>
    /// Waits 0.5 s first. bypassAd is true after a rewarded video. The lobby scene loads
    /// asynchronously while the coroutine waits for the operation to report done.
    /// </summary>
    private IEnumerator LoadLobby(bool bypassAd)
    {
        yield return new WaitForSeconds(0.5f);

        // 광고 가능 조건 검사
        if (bypassAd || askedRateUs)
        {
             CustomEvents.CustomEvent("result_bypass_ad_2");
        }
        else
        {
            var promotionTimeEnough = resultInfo.playInfo.time >= RemoteConfig.MinPlayTimeForAd();
            var playCountEnough = saveDataManager.TotalPlay >= RemoteConfig.MinPlayCountForAd();

            if (promotionTimeEnough && playCountEnough)
            {
                gameAdManager.FullScreenAd.Show();
            }
            else
            {
                CustomEvents.CustomEvent("result_bypass_ad_play_condition");
            }
        }

        AsyncOperation op = SceneManager.LoadSceneAsync("LobbyScene");

        while (!op.isDone)
        {
            yield return null;
        }

        op.allowSceneActivation = true;
    }
}
