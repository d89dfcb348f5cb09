/*
 * Runs one match. It spawns the player and re-raises the player's airplane, shooter and safety
 * events as its own, adding camera shake and vibration. It counts hits and kills and passes a
 * GamePlayInfo to GameResultState when the match ends. On the player's death it either offers one
 * revive through the rewarded video or goes straight to results. Resuming after 5 s or more in the
 * background ends the match: every airplane is killed and enemy spawning stops, and OnEnter turns
 * spawning back on.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

/// <summary>
/// Match summary passed as the argument to GameResultState.
/// </summary>
public sealed class GamePlayInfo
{
    public string airframeName;
    public int hits;
    public int kills;
    public int size;
    public int time; // 초
    public bool disconnected;
    public bool missionAchieved;
}

public sealed class GamePlayState : SceneState
{
    public TransitionGroup joystickTransitionGroup;
    public RankingUI rankingUi;
    public RadarCanvas radarCanvas;
    public RankingCanvas rankingCanvas;
    public ReviveCanvas reviveCanvas;
    public Button reviveButton;
    public PlayStatusController playStatusController;

    [Header("Debug")]
    public Player currentPlayer;
    public bool isPlayerInDangerZone;
    public int hits;
    public int kills;
    public float startTime;

    private GameCamera gameCamera;
    private HapticManager hapticManager;
    private AirplaneManager airplaneManager;
    private EnemyManager enemyManager;
    private AirplaneGenerator airplaneGenerator;
    private SaveDataManager saveDataManager;
    private DataManager dataManager;
    private GameAdManager gameAdManager;
    private Toast toast;
    private MissionPlayer missionPlayer;

    /// <summary>
    /// Set while the revive canvas and its video ad are up, so pauses then are not timed. Cleared
    /// by Revive and by OnEnter.
    /// </summary>
    private bool bypassDisconnectionCheck;
    private bool isDisconnected;
    private bool revivedOnce;
    private string currentLevel;
    private float lastPauseTime;

    public int Hits => hits;
    public int Kills => kills;
    public Player CurrentPlayer => currentPlayer;

    // player shoot
    public event Action OnPlayerShoot;
    // player hit
    public event Shooter.HitHandler OnPlayerHitOther;
    public event Shooter.HitHandler OnPlayerKillOther;
    // player get damage
    public event AirplaneHealth.HealthHandler OnPlayerDamaged;
    // player heal
    public event Action OnPlayerHealthIncreased;
    // player die
    public event Action OnPlayerDeath;
    // player revive
    public event Action OnPlayerRevive;
    // player grow
    public event Action OnPlayerGrow;

    public event Action OnPlayerEnterDangerZone;
    public event Action OnPlayerExitDangerZone;

    public override void OnInitialize()
    {
        gameCamera = ServiceLocator.GetService<GameCamera>();
        hapticManager = ServiceLocator.GetService<HapticManager>();
        airplaneManager = ServiceLocator.GetService<AirplaneManager>();
        enemyManager = ServiceLocator.GetService<EnemyManager>();
        airplaneGenerator = ServiceLocator.GetService<AirplaneGenerator>();
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
        dataManager = ServiceLocator.GetService<DataManager>();
        gameAdManager = ServiceLocator.GetService<GameAdManager>();
        toast = ServiceLocator.GetService<Toast>();
        missionPlayer = ServiceLocator.GetService<MissionPlayer>();

        reviveButton.onClick.AddListener(TryRevive);
    }

    public override void OnEnter(object args)
    {
        base.OnEnter(args);

        joystickTransitionGroup.SetVisible(true, true);

        isPlayerInDangerZone = false;
        hits = 0;
        kills = 0;
        revivedOnce = false;
        // A disconnection in the last match turned enemy generation off.
        if (isDisconnected)
            enemyManager.autoGeneration = true;
        isDisconnected = false;
        bypassDisconnectionCheck = false;
        startTime = Time.time;
        CreatePlayer(0f);

        radarCanvas.SetVisible(true);
        rankingCanvas.SetVisible(true);

        // ranking
        rankingUi.active = true;
        rankingUi.UpdateUi();

        // mission
        missionPlayer.ResetMission(this);
        missionPlayer.OnGameStart();

        // play status
        playStatusController.OnGameStart(missionPlayer, this);

        // analytics
        var totalPlay = saveDataManager.TotalPlay + 1;
        saveDataManager.TotalPlay = totalPlay;
        currentLevel = string.Format("level_{0}", totalPlay);
        CustomEvents.StartGame(currentLevel);
    }

    /// <summary>
    /// Refuses to spawn while the current player is alive. The new player is subscribed, and the
    /// camera is retargeted and updated at once.
    /// </summary>
    private void CreatePlayer(float exp)
    {
        if(currentPlayer != null && !currentPlayer.Airplane.Killed)
        {
            Debug.LogWarning("Can't create player again");
            return;
        }

        currentPlayer = airplaneGenerator.CreatePlayer(playerName: saveDataManager.PlayerName, frameName: saveDataManager.AirframeName);
        currentPlayer.Airplane.SetExp(exp);

        // player event listen
        ListenToPlayer();

        // camera
        gameCamera.target = currentPlayer.transform;
        gameCamera.UpdateImmediately();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    /// <summary>
    /// Uses real time since startup, which keeps counting while paused. A pause at 100 s and a
    /// resume at 106 s calls Disconnect, while a 4 s pause does nothing. An inactive state or the
    /// bypass skips both recording and checking.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        // 이 씬에 돌아왔을 때 이미 끊었어야 할 시간이 지났으면 끊어준다
        if (IsActiveState == false || bypassDisconnectionCheck)
        {
            return;
        }

        if (pause)
        {
            lastPauseTime = Time.realtimeSinceStartup;
        }
        else if(Time.realtimeSinceStartup - lastPauseTime >= 5f)
        {
            Disconnect();
        }
    }

    /// <summary>
    /// isDisconnected is set first. When the player's death reaches HandlePlayerDeath, the revive
    /// offer is skipped and GamePlayInfo.disconnected is true.
    /// </summary>
    private void Disconnect()
    {
        isDisconnected = true;

        CustomEvents.CustomEvent("game:disconnected");

        toast.Enqueue("Time has passed away");

        // 모든 비행기 무적 처리 및 즉시 사망 처리
        airplaneManager.KillAll();
        // 추후 적 비행기 생성도 비활성화
        enemyManager.autoGeneration = false;

        // 로비 씬 전환은 비행기 사망 시점에 수행됨
    }

    private void ListenToPlayer()
    {
        currentPlayer.Airplane.OnDeath += HandlePlayerDeath;
        currentPlayer.Airplane.Health.OnDamaged += HandlePlayerDamaged;
        currentPlayer.Airplane.Health.OnHealthIncreased += HandlePlayerHealthIncreased;
        currentPlayer.Airplane.OnExpIncreased += HandlePlayerExpIncreased;
        currentPlayer.ShooterController.OnShoot += HandlePlayerShoot;
        currentPlayer.ShooterController.OnHitOther += HandlePlayerHitOther;
        currentPlayer.ShooterController.OnKillOther += HandlePlayerKillOther;
        currentPlayer.Safety.OnEnterDangerZone += HandleEnterDangerZone;
        currentPlayer.Safety.OnExitDangerZone += HandleExitDangerZone;
    }

    /// <summary>
    /// Must mirror ListenToPlayer. It runs on death, so the dead airplane's handlers are removed
    /// before a revived player is subscribed.
    /// </summary>
    private void UnlistenToPlayer()
    {
        currentPlayer.Airplane.OnDeath -= HandlePlayerDeath;
        currentPlayer.Airplane.Health.OnDamaged -= HandlePlayerDamaged;
        currentPlayer.Airplane.Health.OnHealthIncreased -= HandlePlayerHealthIncreased;
        currentPlayer.Airplane.OnExpIncreased -= HandlePlayerExpIncreased;
        currentPlayer.ShooterController.OnShoot -= HandlePlayerShoot;
        currentPlayer.ShooterController.OnHitOther -= HandlePlayerHitOther;
        currentPlayer.ShooterController.OnKillOther -= HandlePlayerKillOther;
        currentPlayer.Safety.OnEnterDangerZone -= HandleEnterDangerZone;
        currentPlayer.Safety.OnExitDangerZone -= HandleExitDangerZone;
    }

    /// <summary>
    /// time truncates, so 83.7 s becomes 83. missionAchieved is read here, before OnExit calls
    /// missionPlayer.OnGameEnd.
    /// </summary>
    private void GoResult()
    {
        var info = new GamePlayInfo
        {
            airframeName = currentPlayer.Airplane.LastFrameName,
            hits = hits,
            kills = kills,
            size = currentPlayer.Airplane.SizeScore,
            time = (int)(Time.time - startTime),
            disconnected = isDisconnected,
            missionAchieved = missionPlayer.IsAchived
        };

        StateContext.SetState<GameResultState>(info);
    }

    public override void OnExit()
    {
        base.OnExit();

        rankingUi.active = false;
        rankingCanvas.SetVisible(false);
        radarCanvas.SetVisible(false);
        missionPlayer.OnGameEnd();
        playStatusController.OnGameEnd();

        joystickTransitionGroup.SetVisible(false, true);
        CustomEvents.EndGame(currentLevel);
    }

    private void HandlePlayerShoot()
    {
        gameCamera.AddShake(0.04f, 30f, 0.5f);
        hapticManager.Vibrate(5);
        OnPlayerShoot?.Invoke();
    }

    /// <summary>
    /// Revive is offered only when three things hold: no revive has succeeded this match, no
    /// disconnect ended it, and a rewarded video is loaded right now. Otherwise results follow at
    /// once.
    /// </summary>
    private void HandlePlayerDeath(Airplane airplane)
    {
        gameCamera.target = null;
        gameCamera.AddShake(1f, 50f, 0.7f);
        hapticManager.Vibrate(200);
        UnlistenToPlayer();
        OnPlayerDeath?.Invoke();

        // 1회 부활 가능한지 체크 (부활은 조건이 만족하건 안 만족하건 딱 한 번만 기회를 준다)
        // 연결 끊어진 상태는 부활시키지 않음
        if (!revivedOnce && !isDisconnected
            && gameAdManager.VideoAd.IsReady())
        {
            ShowReviveCanvas();
        }
        else
        {
            GoResult();
        }
    }

    /// <summary>
    /// If 5 s pass without TryRevive stopping the timer, the canvas closes and results are shown.
    /// The button is re-enabled here because TryRevive disables it.
    /// </summary>
    private void ShowReviveCanvas()
    {
        CustomEvents.CustomEvent("revive_canvas_show");

        joystickTransitionGroup.SetVisible(false, true);
        bypassDisconnectionCheck = true;

        reviveCanvas.Show(5f, () =>
        {
            CustomEvents.CustomEvent("revive_canvas_timeout");
            reviveCanvas.Hide();
            GoResult();
        });

        reviveButton.interactable = true;
    }

    /// <summary>
    /// Disabling the button and stopping the countdown first keeps a second tap or the timeout from
    /// starting another path while the ad runs. Any failure, including a close without reward,
    /// leads to results.
    /// </summary>
    private void TryRevive()
    {
        CustomEvents.CustomEvent("revive_try");

        reviveButton.interactable = false;
        reviveCanvas.StopTimer();
        gameAdManager.VideoAd.Show(() =>
        {
            CustomEvents.CustomEvent("revive_success");

            Revive();
        }, () =>
        {
            CustomEvents.CustomEvent("revive_failure");

            reviveCanvas.Hide();
            GoResult();
        });
    }

    /// <summary>
    /// currentPlayer still refers to the dead player when Exp is read, so its experience carries to
    /// the new one.
    /// </summary>
    private void Revive()
    {
        bypassDisconnectionCheck = false;
        joystickTransitionGroup.SetVisible(true, true);
        reviveCanvas.Hide();

        revivedOnce = true;
        // 부활하면 이전 경험치 유지하도록 경험치 전달
        CreatePlayer(currentPlayer.Airplane.Exp);

        OnPlayerRevive?.Invoke();
    }

    /// <summary>
    /// No shake or vibration after the player is dead or gone.
    /// </summary>
    private void HandlePlayerDamaged(float damage, Airplane attacker)
    {
        if(currentPlayer == null || currentPlayer.Airplane.Killed)
            return;

        gameCamera.AddShake(0.15f, 20f, 0.5f);
        hapticManager.Vibrate(10);
        OnPlayerDamaged?.Invoke(damage, attacker);
    }

    private void HandlePlayerHealthIncreased()
    {
        OnPlayerHealthIncreased?.Invoke();
    }

    private void HandlePlayerExpIncreased()
    {
        OnPlayerGrow?.Invoke();
    }

    private void HandlePlayerHitOther(Airplane other)
    {
        hits++;
        hapticManager.Vibrate(3);
        OnPlayerHitOther?.Invoke(other);
    }

    private void HandlePlayerKillOther(Airplane other)
    {
        kills++;
        gameCamera.AddShake(0.5f, 30f, 0.5f);
        hapticManager.Vibrate(10);
        OnPlayerKillOther?.Invoke(other);
    }

    private void HandleEnterDangerZone()
    {
        OnPlayerEnterDangerZone?.Invoke();
    }

    private void HandleExitDangerZone()
    {
        OnPlayerExitDangerZone?.Invoke();
    }
}
