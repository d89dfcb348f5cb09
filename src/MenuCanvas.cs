/*
 * Main menu that wires its buttons and name field to play, shop, leaderboard and stats actions.
 * The ranking and stats buttons and the banner ad appear only when remote configuration allows and
 * the player has played enough games. Because the configuration may not be loaded yet, each
 * dependent step runs at once or subscribes to FirebaseProxy.ConfigLoadHandlers. Both
 * subscriptions are removed on destroy, and the banner subscription is also removed on hide.
 */
using UnityEngine.UI;

public sealed class MenuCanvas : CanvasBase
{
    public SceneStateManager sceneStateManager;
    public ShopCanvas shopCanvas;
    public Button playButton;
    public Button shopButton;
    public Button rankingButton;
    public Button statsButton;
    public InputField nameInput;

    SaveDataManager saveDataManager;
    SocialManager socialManager;
    GameAdManager gameAdManager;
    Toast toast;
    Spinner spinner;
    bool isBannerVisible;


    protected override void OnAwake()
    {
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
        socialManager = ServiceLocator.GetService<SocialManager>();
        gameAdManager = ServiceLocator.GetService<GameAdManager>();
        toast = ServiceLocator.GetService<Toast>();
        spinner = ServiceLocator.GetService<Spinner>();

        playButton.onClick.AddListener(HandlePlayClick);
        shopButton.onClick.AddListener(HandleShopClick);
        rankingButton.onClick.AddListener(HandleRankingClick);
        statsButton.onClick.AddListener(HandleStatsClick);
        nameInput.onEndEdit.AddListener(HandleNameInputSubmit);
    }

    protected override void OnStart()
    {
        nameInput.text = saveDataManager.PlayerName;

        // Both buttons start hidden so they cannot be used before the configuration decides
        // whether they appear.
        rankingButton.gameObject.SetActive(false);
        statsButton.gameObject.SetActive(false);

        // If the configuration is already loaded the buttons update now; otherwise the update
        // waits for the load event.
        if (FirebaseProxy.IsConfigLoaded)
            UpdateButtons();
        else
            FirebaseProxy.ConfigLoadHandlers += UpdateButtons;
    }

    void OnDestroy()
    {
        FirebaseProxy.ConfigLoadHandlers -= UpdateButtons;
        FirebaseProxy.ConfigLoadHandlers -= ShowBanner;
    }

    private void UpdateButtons()
    {
        // Ranking and stats always appear together, and only when ranking is enabled remotely and
        // at least one game has been played.
        bool showRanking = RemoteConfig.ShowRanking() && saveDataManager.TotalPlay >= 1;
        rankingButton.gameObject.SetActive(showRanking);
        statsButton.gameObject.SetActive(showRanking);
    }

    protected override void OnShow()
    {
        base.OnShow();

        if (FirebaseProxy.IsConfigLoaded)
            ShowBanner();
        else
            FirebaseProxy.ConfigLoadHandlers += ShowBanner;
    }

    protected override void OnHide()
    {
        base.OnHide();

        // Unsubscribing here keeps a late configuration load from showing the banner while the
        // menu is hidden.
        FirebaseProxy.ConfigLoadHandlers -= ShowBanner;
        // The banner is popped only if this canvas pushed it, so push and pop calls stay paired.
        if (isBannerVisible)
        {
            gameAdManager.BannerAd.PopToHide();
            isBannerVisible = false;
        }
    }

    private void ShowBanner()
    {
        // Showing the banner needs the remote flag and at least three plays. The stored flag tells
        // OnHide whether a push happened.
        isBannerVisible = RemoteConfig.ShowBanner() && saveDataManager.TotalPlay >= 3;
        if (isBannerVisible)
            gameAdManager.BannerAd.PushToVisible();
    }

    void HandlePlayClick()
    {
        sceneStateManager.SetState<LobbyReadyState>();
    }

    void HandleShopClick()
    {
        CanvasStack.PushCanvas<ShopCanvas>();
    }

    void HandleRankingClick()
    {
        CustomEvents.CustomEvent("ranking_click");
        socialManager.ShowLeaderboard();
    }

    void HandleStatsClick()
    {
        CustomEvents.CustomEvent("stats_click");
        CanvasStack.PushCanvas<StatsCanvas>();
    }

    void HandleNameInputSubmit(string value)
    {
        saveDataManager.PlayerName = value;
    }
}
