/*
 * Airframe shop. Each AirframeItem builds a display-only copy of its airframe and shows its price,
 * and ShopCanvas watches which item ScrollSnap has active in order to offer buy or select. When
 * the group is shown, the shop scrolls to the saved airframe and enlarges it, and each index
 * change refreshes the buttons and moves the enlargement. Buying deducts golds or diamonds from
 * SaveDataManager, records ownership, and then selects the airframe. Selecting saves the choice,
 * swaps the lobby model and pops the shop off the canvas stack.
 */
using ActionEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A single shop entry. frameName keys both the model picked from AirframeManager and the sale data
/// shown.
/// </summary>
public sealed class AirframeItem : MonoBehaviour, IPointerClickHandler
{
    [Header("Components")]
    public Transform frameContainer;
    public TextMeshProUGUI nameText;
    public GameObject priceGo;
    public TextMeshProUGUI priceText;
    public GameObject diamondPriceGo;
    public TextMeshProUGUI diamondPriceText;

    AirframeManager airframeManager;
    SaveDataManager saveDataManager;
    ScrollSnap scrollSnap;

    public string frameName = "";

    void Start()
    {
        airframeManager = ServiceLocator.GetService<AirframeManager>();
        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
        scrollSnap = GetComponentInParent<ScrollSnap>();

        CreateAirframe();
        RefreshUI();
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Items are addressed by sibling index, the same index the shop passes to SetActiveItem,
        // so hierarchy order has to match scroll order.
        int selectedIndex = transform.GetSiblingIndex();
        scrollSnap.ScrollTo(selectedIndex);
    }

    void CreateAirframe()
    {
        // Clearing the container first keeps a repeated call from stacking models.
        TransformUtils.RemoveAllChildren(frameContainer);

        var frame = airframeManager.PickAirframe(frameName, Vector3.zero);

        Transform tr = frame.transform;
        tr.SetParent(frameContainer, false);
        tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.one;
        tr.localRotation = Quaternion.identity;

        // Particle systems, Propeller components and 2D colliders are removed so the copy is only
        // displayed.
        frame.RemoveComponents<ParticleSystem>();
        frame.RemoveComponents<Propeller>();
        frame.RemoveComponents<Collider2D>();

        frame.SetLayerRecursively(Layers.ThreeDUILayer);

        frame.SetActive(true);
    }

    public void RefreshUI()
    {
        var data = airframeManager.GetAirframeData(frameName);
        nameText.text = data.displayName;

        bool isOwned = saveDataManager.IsOwnedAirframe(frameName);
        // An owned airframe shows no price at all, whatever its sell type.
        if (isOwned)
        {
            priceGo.SetActive(false);
            diamondPriceGo.SetActive(false);
            return;
        }

        // There is no default branch, so any other sell type leaves both price objects as they
        // were.
        switch (data.GetSellType())
        {
            case AirframeSellType.Golds:
                {
                    priceGo.SetActive(true);
                    diamondPriceGo.SetActive(false);
                    priceText.text = data.price.ToString();
                    break;
                }

            case AirframeSellType.Diamonds:
                {
                    priceGo.SetActive(false);
                    diamondPriceGo.SetActive(true);
                    diamondPriceText.text = data.diamonds.ToString();
                    break;
                }

            case AirframeSellType.NotForSale:
                {
                    priceGo.SetActive(false);
                    diamondPriceGo.SetActive(false);
                    break;
                }
        }
    }
}

public sealed class ShopCanvas : CanvasBase, ITransitionGroupHandler
{
    public ScrollSnap scrollSnap;
    public Button backButton;
    public Button buyButton;
    public Button selectButton;
    public TextMeshProUGUI selectText;

    SaveDataManager saveDataManager;
    AirframeManager airframeManager;
    StatusBar statusBar;
    Toast toast;
    LobbyScene lobbyScene;

    readonly List<AirframeItem> airframeItems = new List<AirframeItem>();
    readonly ActionInstance focusActionInstance = new ActionInstance();

    AirframeItem lastFocusedItem;

    protected override void OnAwake()
    {
        base.OnAwake();

        saveDataManager = ServiceLocator.GetService<SaveDataManager>();
        airframeManager = ServiceLocator.GetService<AirframeManager>();
        statusBar = ServiceLocator.GetService<StatusBar>();
        toast = ServiceLocator.GetService<Toast>();
        lobbyScene = ServiceLocator.GetService<LobbyScene>();

        backButton.onClick.AddListener(HandleBackClick);
        buyButton.onClick.AddListener(HandleBuyClick);
        selectButton.onClick.AddListener(HandleSelectClick);

        // Scroll index changes refresh the buttons and focus but never change the saved selection.
        scrollSnap.OnCurrentIndexChanged += HandleCurrentIndexChanged;

        // Items are gathered once at Awake and only active ones are included, so items inactive at
        // that moment never take part in selection or buying.
        GetComponentsInChildren(false, airframeItems);
    }

    #region ITransitionGroupHandler implementation

    void ITransitionGroupHandler.OnGroupShow()
    {
        // Each time the group is shown, the shop resyncs to the saved airframe and enlarges it.
        RefreshButtons();
        SetActiveItemToSelectedItem();
        FocusOnActiveItem();
    }

    void ITransitionGroupHandler.OnGroupHide()
    {
    }

    #endregion

    #region Control methods

    void HandleBackClick()
    {
        GoBack();
    }

    void HandleBuyClick()
    {
        var item = GetActiveFrameItem();
        if (item == null)
            return;

        // The item is refreshed whether or not the purchase went through; after a purchase its
        // price disappears because it is now owned.
        BuyItem(item.frameName);
        item.RefreshUI();
    }

    void HandleSelectClick()
    {
        var item = GetActiveFrameItem();
        if (item == null)
            return;

        SelectItem(item.frameName);
    }

    void HandleCurrentIndexChanged(int index)
    {
        RefreshButtons();
        FocusOnActiveItem();
    }

    #endregion

    #region Private methods

    void SetActiveItemToSelectedItem()
    {
        AirframeItem selectedItem = null;

        foreach (var item in airframeItems)
        {
            // The first item whose name matches the saved airframe wins. If none matches, the
            // scroll falls back to index 0.
            if (saveDataManager.AirframeName == item.frameName)
            {
                selectedItem = item;
                break;
            }
        }

        if (selectedItem != null)
        {
            int selectedIndex = selectedItem.transform.GetSiblingIndex();
            scrollSnap.SetActiveItem(selectedIndex);
        }
        else
        {
            scrollSnap.SetActiveItem(0);
        }
    }

    void RefreshButtons()
    {
        var item = GetActiveFrameItem();
        if (item == null)
            return;

        string frameName = item.frameName;

        bool isOwned = saveDataManager.IsOwnedAirframe(frameName);
        bool isSelected = saveDataManager.AirframeName == frameName;

        // Exactly one of buy or select is shown. For the airframe already in use, select is
        // disabled and reads Selected.
        buyButton.gameObject.SetActive(!isOwned);
        selectButton.gameObject.SetActive(isOwned);

        selectButton.interactable = !isSelected;
        selectText.text = isSelected ? "Selected" : "Select";
    }

    void FocusOnActiveItem()
    {
        var item = GetActiveFrameItem();
        // Returning early when the focus is unchanged keeps repeated index events from restarting
        // the tweens.
        if (lastFocusedItem == item)
            return;

        // Only the grow tween is tracked, so killing it stops a half-finished enlargement. The
        // shrink tween on the previous item runs untracked.
        focusActionInstance.Kill();

        if (lastFocusedItem != null)
            AE.Play(lastFocusedItem.transform.AEScale(1f, 0.25f));

        if (item != null)
            AE.Play(item.transform.AEScale(1.1f, 0.25f), focusActionInstance);

        lastFocusedItem = item;
    }

    void BuyItem(string frameName)
    {
        var data = airframeManager.GetAirframeData(frameName);
        // Missing data or the notForSale flag aborts before any event is logged or any currency is
        // touched.
        if (data == null || data.notForSale)
            return;

        CustomEvents.CustomEvent("shop:buy_item:try");

        bool isTransacted = false;
        var sellType = data.GetSellType();
        // A NotForSale sell type leaves isTransacted false, so nothing is bought.
        if (sellType == AirframeSellType.Golds)
            isTransacted = TransactWithGolds(data.price);
        else if (sellType == AirframeSellType.Diamonds)
            isTransacted = TransactWithDiamonds(data.diamonds);

        if (!isTransacted)
            return;

        // Ownership is saved only after the currency has been deducted.
        saveDataManager.AddAirframe(frameName);

        toast.Enqueue($"You bought {GetFrameDisplayName(frameName)}", 1f);

        // Selecting right after a purchase also pops the shop, so a successful buy closes it.
        SelectItem(frameName);
        CustomEvents.BuyAirframe(frameName);

        CustomEvents.CustomEvent("shop:buy_item:success");
    }

    bool TransactWithGolds(int price)
    {
        int golds = saveDataManager.Golds;
        // A price equal to the balance is allowed and leaves zero; for example, 500 golds buys a
        // 500-gold airframe.
        if (price > golds)
        {
            CustomEvents.CustomEvent("shop:buy_item:no_golds");
            toast.Enqueue("Not enough golds", 1f);
            return false;
        }

        saveDataManager.Golds -= price;
        statusBar.RefreshGold(tween: true);
        return true;
    }

    bool TransactWithDiamonds(int price)
    {
        int diamonds = saveDataManager.Diamonds;
        if (price > diamonds)
        {
            CustomEvents.CustomEvent("shop:buy_item:no_diamonds");
            toast.Enqueue("Not enough diamonds", 1f);
            return false;
        }

        saveDataManager.Diamonds -= price;
        statusBar.RefreshDiamonds(tween: true);
        return true;
    }

    void SelectItem(string frameName)
    {
        saveDataManager.AirframeName = frameName;
        lobbyScene.ChangeAirframe(frameName);
        toast.Enqueue($"{GetFrameDisplayName(frameName)} Selected", 1f);
        // Every selection, including the one after a purchase, leaves the shop by popping it from
        // the stack.
        GoBack();

        CustomEvents.SelectAirframe(frameName);
        CustomEvents.CustomEvent("shop:select_item");
    }

    void GoBack()
    {
        CanvasStack.PopCanvas();
    }

    AirframeItem GetActiveFrameItem()
    {
        var go = scrollSnap.GetActiveItem();
        if (go == null)
            return null;

        return go.GetComponent<AirframeItem>();
    }

    string GetFrameDisplayName(string frameName)
    {
        // Expects data to exist for frameName; there is no null check here.
        return airframeManager.GetAirframeData(frameName).displayName;
    }

    #endregion
}
