/*
 * Lays out the lobby in code: a camera on a pivot, a turned plane pivot, drifting clouds, the
 * LobbyScene object with its menu and ready states, and a CanvasStack with the menu, shop and
 * stats canvases plus the free-golds system. The shop is built before the menu because the menu
 * keeps a reference to it. The menu hands back the free-golds button and timer text, which
 * FreeGoldsSystem is wired to at the end. Shop pages come from Prefabs.FrameData, one per
 * airframe, with object names made by ItemPrefix.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// LobbyScene as the scene file holds it: camera, plane pivot, clouds, the scene's states, and
    /// the canvas stack with the menu, shop and stats canvases.
    /// </summary>
    public static class LobbySceneBuilder
    {
        /// <summary>Builds the scene; EngineHost runs it inside a Build.</summary>
        public static void Build()
        {
            // The same two calls start the game scene builder.
            Services.BuildServices();
            Services.BuildOverlayUI();

            // Camera on a pivot: it sways a little and zooms in at start.
            var cameraPivot = Ui.Obj("CameraPivot", null, new Vector3(0f, 1.5f, -10f));
            // The camera sits at its pivot's origin; CameraMovingPivot gets speed 1 and amplitude
            // 0.3.
            var cameraGo = Ui.Obj("MainCamera", cameraPivot.transform, typeof(Camera), typeof(CameraMovingPivot), typeof(CameraDepthTexture));
            var camera = cameraGo.GetComponent<Camera>();
            camera.fieldOfView = 60f;
            var moving = cameraGo.GetComponent<CameraMovingPivot>();
            moving.speed = 1f;
            moving.amplitude = 0.3f;

            var planePivot = Ui.Obj("PlanePivot", null, Vector3.zero);
            // Turned -30 degrees about y. The same transform is given to LobbyScene and
            // LobbyReadyState.
            planePivot.transform.localRotation = Quaternion.Euler(0f, -30f, 0f);

            var clouds = Ui.Obj("LobbyClouds", null, new Vector3(0f, -4f, 0f), typeof(CloudsGenerator), typeof(LobbyClouds));
            var generator = clouds.GetComponent<CloudsGenerator>();
            // 20 to 30 clouds, scale 2 to 6, inside a box centred at z 20, 60 wide, 8 high and 60
            // deep. LobbyClouds speeds range from 1 to 3.
            generator.bounds = new Bounds(new Vector3(0f, 0f, 20f), new Vector3(60f, 8f, 60f));
            generator.cloudPrefab = Prefabs.Cloud;
            generator.minScale = 2f;
            generator.maxScale = 6f;
            generator.minCount = 20;
            generator.maxCount = 30;
            var lobbyClouds = clouds.GetComponent<LobbyClouds>();
            lobbyClouds.minSpeed = 1f;
            lobbyClouds.maxSpeed = 3f;

            // The scene object and its states.
            var sceneGo = new GameObject("LobbyScene", typeof(SceneStateManager), typeof(LobbyScene));
            var lobby = sceneGo.GetComponent<LobbyScene>();
            lobby.mainCamera = camera;
            lobby.planePivot = planePivot.transform;
            Ui.Obj("LobbyMenuState", sceneGo.transform, typeof(LobbyMenuState));
            Ui.Obj("LobbyReadyState", sceneGo.transform, typeof(LobbyReadyState)).GetComponent<LobbyReadyState>().planePivot = planePivot.transform;

            // UI.
            var ui = Ui.Rect("LobbyUI", null, 0, 0, 1080, 1920);
            // The stack's order is menu, shop, stats, which differs from the build order below.
            var stack = ui.AddComponent<CanvasStack>();
            // The shop is built first because BuildMenu needs it. The camera transform goes to the
            // shop's HidePlaneOnVisible.
            ShopCanvas shop = BuildShop(ui.transform, cameraGo.transform);
            MenuCanvas menu = BuildMenu(ui.transform, sceneGo.GetComponent<SceneStateManager>(), shop, out Button freeGoldsButton, out TextMeshProUGUI freeGoldsTimer);
            StatsCanvas stats = BuildStats(ui.transform);
            stack.canvases = new CanvasBase[] { menu, shop, stats };

            var freeGolds = Ui.Rect("FreeGoldsSystem", ui.transform, 0, 0, 10, 10).AddComponent<FreeGoldsSystem>();
            freeGolds.freeGoldsButton = freeGoldsButton;
            freeGolds.timerText = freeGoldsTimer;
        }

        private static MenuCanvas BuildMenu(Transform parent, SceneStateManager states, ShopCanvas shop, out Button freeGoldsButton, out TextMeshProUGUI freeGoldsTimer)
        {
            var go = Ui.Group("MenuCanvas", parent, 0, 0, 1080, 1920, true, typeof(MenuCanvas));
            var menu = go.GetComponent<MenuCanvas>();
            Transform t = go.transform;

            menu.sceneStateManager = states;
            menu.shopCanvas = shop;

            Ui.Tmp("TitleText", t, 540, 1650, "Air Combat");
            Ui.Tmp("PilotText", t, 540, 1450, "Pilot");
            var nameGo = Ui.Rect("NameInput", t, 540, 1380, 600, 100, typeof(Image));
            // The InputField is added to a rect that already has an Image; no text child is
            // created for it here.
            menu.nameInput = nameGo.AddComponent<InputField>();

            freeGoldsButton = Ui.Button("FreeGoldsButton", t, 540, 1150, "Free Golds");
            freeGoldsTimer = Ui.Tmp("FreeGoldsTimerText", freeGoldsButton.transform, 0, -40);

            menu.playButton = Ui.Button("PlayButton", t, 540, 700, "Play");
            // The play button gets a ButtonShaker with shake on.
            menu.playButton.gameObject.AddComponent<ButtonShaker>().shake = true;
            menu.shopButton = Ui.Button("ShopButton", t, 240, 450, "Shop");
            menu.rankingButton = Ui.Button("RankingButton", t, 540, 450, "Ranking");
            menu.statsButton = Ui.Button("StatsButton", t, 840, 450, "Stats");
            return menu;
        }

        private static ShopCanvas BuildShop(Transform parent, Transform cameraTransform)
        {
            var go = Ui.Group("ShopCanvas", parent, 0, 0, 1080, 1920, true, typeof(ShopCanvas), typeof(HidePlaneOnVisible));
            var shop = go.GetComponent<ShopCanvas>();
            go.GetComponent<HidePlaneOnVisible>().cameraTransform = cameraTransform;
            Transform t = go.transform;

            Ui.Tmp("ShopTitle", t, 540, 1650, "Hangar");

            // One page per airframe; the viewport shows one page (ScrollSnap sizes it).
            AirframeData[] frames = Prefabs.FrameData();
            const float pageWidth = 600f;
            // The content is pageWidth × frame count wide, with item i at x = i × 600. With three
            // frames the content is 1800 wide and items sit at 0, 600 and 1200.
            var scroll = Ui.Rect("ShopScroll", t, 540, 1050, pageWidth, 700, typeof(ScrollRect), typeof(ScrollSnap));
            var viewport = Ui.Rect("ShopViewport", scroll.transform, 0, 0, pageWidth, 700);
            var content = Ui.Rect("ShopContent", viewport.transform, 0, 0, pageWidth * frames.Length, 700);
            var scrollRect = scroll.GetComponent<ScrollRect>();
            scrollRect.viewport = (RectTransform)viewport.transform;
            scrollRect.content = (RectTransform)content.transform;
            for (int i = 0; i < frames.Length; i++)
            {
                BuildItem(content.transform, frames[i], i * pageWidth, pageWidth);
            }
            shop.scrollSnap = scroll.GetComponent<ScrollSnap>();

            shop.buyButton = Ui.Button("BuyButton", t, 540, 550, "Buy");
            // Buy and Select share the same position (540, 550).
            shop.selectButton = Ui.Button("SelectButton", t, 540, 550, "Select");
            // The first TextMeshProUGUI under the select button, its label, is kept so its text
            // can be changed.
            shop.selectText = shop.selectButton.GetComponentInChildren<TextMeshProUGUI>();
            shop.backButton = Ui.Button("ShopBackButton", t, 150, 1800, "Back");
            return shop;
        }

        /// <summary>Item names: "default" gives "DefaultItem", "DefaultName", "DefaultPrice", ...</summary>
        public static string ItemPrefix(string frameName)
        {
            // Uppercases only the first character. An empty name throws, since frameName[0] does
            // not exist.
            return char.ToUpperInvariant(frameName[0]) + frameName.Substring(1);
        }

        private static void BuildItem(Transform content, AirframeData data, float x, float width)
        {
            string prefix = ItemPrefix(data.frameName);
            var go = Ui.Rect(prefix + "Item", content, x, 0, width, 700, typeof(Image));
            var item = go.AddComponent<AirframeItem>();
            item.frameName = data.frameName;
            Transform t = go.transform;

            item.frameContainer = Ui.Rect(prefix + "Frame", t, 0, 100, 300, 300).transform;
            // The frame container is scaled by 80 on every axis.
            item.frameContainer.localScale = Vector3.one * 80f;
            item.nameText = Ui.Tmp(prefix + "Name", t, 0, -200);

            item.priceGo = Ui.Rect(prefix + "Price", t, 0, -280, 300, 60);
            Ui.Image(prefix + "PriceIcon", item.priceGo.transform, -80, 0, 40, 40);
            item.priceText = Ui.Tmp(prefix + "PriceText", item.priceGo.transform, 40, 0);

            // The diamond price block shares the coin price block's position (0, -280).
            item.diamondPriceGo = Ui.Rect(prefix + "DiamondPrice", t, 0, -280, 300, 60);
            Ui.Image(prefix + "DiamondPriceIcon", item.diamondPriceGo.transform, -80, 0, 40, 40);
            item.diamondPriceText = Ui.Tmp(prefix + "DiamondPriceText", item.diamondPriceGo.transform, 40, 0);
        }

        private static StatsCanvas BuildStats(Transform parent)
        {
            var go = Ui.Group("StatsCanvas", parent, 0, 0, 1080, 1920, true, typeof(StatsCanvas));
            var stats = go.GetComponent<StatsCanvas>();
            Transform t = go.transform;

            Ui.Tmp("StatsTitle", t, 540, 1650, "Stats");
            Ui.Tmp("StatsBestHeader", t, 600, 1450, "Best");
            Ui.Tmp("StatsTotalHeader", t, 850, 1450, "Total");
            // Child offsets 60 and 310 added to the row's x of 540 give 600 and 850, the x
            // positions of the Best and Total headers above.
            stats.hitsRow = Row(t, "Hits", 1350);
            stats.killsRow = Row(t, "Kills", 1250);
            stats.sizeRow = Row(t, "Size", 1150);
            stats.timeRow = Row(t, "Time", 1050);
            stats.backButton = Ui.Button("StatsBackButton", t, 150, 1800, "Back");
            return stats;
        }

        private static StatsRow Row(Transform parent, string label, float y)
        {
            var go = Ui.Rect("Stats" + label + "Row", parent, 540, y, 900, 80);
            var row = go.AddComponent<StatsRow>();
            Ui.Tmp("Stats" + label + "Label", go.transform, -300, 0, label);
            row.bestText = Ui.Tmp("Stats" + label + "Best", go.transform, 60, 0);
            row.totalText = Ui.Tmp("Stats" + label + "Total", go.transform, 310, 0);
            return row;
        }
    }
}
