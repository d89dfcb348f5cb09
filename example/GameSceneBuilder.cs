/*
 * Lays out the game scene in code. It builds services and overlay UI first, then a following
 * camera that carries the sky plane and an inactive rain system, a cloud generator sized from the
 * arena, and the safe zone ringed by four walls on the death-zone layer. The manager objects and
 * the UI canvases follow. Each Build* helper returns the component a state needs and hands back
 * extra widgets through out parameters. The last block creates the GameScene object with its
 * SceneStateManager and three state children and wires those references in, so all UI must exist
 * before it. ArenaExtent sizes both the zone and the cloud bounds.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// GameScene as the scene file holds it: the scene's three states, camera and sky, clouds,
    /// rain, the safe zone with its walls, the managers, and the play, revive, result and rate
    /// canvases.
    /// </summary>
    public static class GameSceneBuilder
    {
        /// <summary>Half width and half height of the safe zone (world units).</summary>
        public static readonly Vector2 ArenaExtent = new Vector2(100f, 100f);

        /// <summary>Builds the scene; EngineHost runs it inside a Build.</summary>
        public static void Build()
        {
            // Both scene builders start with this same pair of calls.
            Services.BuildServices();
            Services.BuildOverlayUI();

            // Camera following the player, with the sky plane and the rain in front of it.
            var cameraGo = Ui.Obj("GameCamera", null, new Vector3(0f, 0f, -95f), typeof(Camera), typeof(GameCamera));
            var camera = cameraGo.GetComponent<Camera>();
            camera.fieldOfView = 60f;
            var gameCamera = cameraGo.GetComponent<GameCamera>();
            // 95 equals the distance of the camera's starting z of -95 from the plane at z 0.
            gameCamera.distance = 95f;
            gameCamera.followingTime = 0.5f;

            // The sky is a child of the camera, so it moves with it. Local z 595 plus the camera's
            // -95 puts it at world z 500, the same value given as fixedZ below. Its mesh is a new,
            // empty mesh named "sky_plane".
            var sky = Ui.Obj("Sky", cameraGo.transform, new Vector3(0f, 0f, 595f), typeof(MeshFilter), typeof(MeshRenderer), typeof(FixedBackground), typeof(ReshapeBounds));
            sky.transform.localScale = new Vector3(1000f, 1f, 1f);
            sky.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = "sky_plane" };
            var skyRenderer = sky.GetComponent<MeshRenderer>();
            skyRenderer.sharedMaterial = Ui.Material("sky");
            var background = sky.GetComponent<FixedBackground>();
            background.cam = camera;
            background.fixedZ = 500f;
            sky.GetComponent<ReshapeBounds>().expandSize = new Vector3(1000f, 1000f, 0f);

            var rain = Ui.Obj("Rain", cameraGo.transform, new Vector3(0f, 0f, 20f), typeof(ParticleSystem));
            // The rain starts inactive with a 3600-second duration; GameScene receives its
            // ParticleSystem below as rainParticle.
            rain.GetComponent<ParticleSystem>().duration = 3600f;
            rain.SetActive(false);

            var clouds = Ui.Obj("Clouds", null, new Vector3(0f, 0f, 30f), typeof(CloudsGenerator));
            var generator = clouds.GetComponent<CloudsGenerator>();
            // No clouds are made when the object is created. GameScene receives this generator and
            // the rainy cloud prefab. The bounds are 100 × 2.6 = 260 wide and high and 40 deep, so
            // clouds reach 30 units past each edge of the safe zone.
            generator.generateOnAwake = false;
            generator.bounds = new Bounds(Vector3.zero, new Vector3(ArenaExtent.x * 2.6f, ArenaExtent.y * 2.6f, 40f));
            generator.cloudPrefab = Prefabs.Cloud;

            // The arena: safe zone, and the four danger-zone walls around it.
            var zoneGo = Ui.Obj("SafeZone", null, typeof(SafeZone));
            var zone = zoneGo.GetComponent<SafeZone>();
            zone.extent = ArenaExtent;
            zone.deathPadding = new Vector2(10f, 10f);
            // wallX = 105: each 10-thick wall is centred 5 past the zone edge, so it spans 100 to
            // 110. Top and bottom are 2 × 105 + 10 = 220 long (-110 to 110), so they cover the
            // corners where the side walls end.
            float wallX = ArenaExtent.x + 5f;
            float wallY = ArenaExtent.y + 5f;
            Wall("DangerZoneTop", zoneGo.transform, new Vector2(0f, wallY), new Vector2(wallX * 2f + 10f, 10f));
            Wall("DangerZoneBottom", zoneGo.transform, new Vector2(0f, -wallY), new Vector2(wallX * 2f + 10f, 10f));
            Wall("DangerZoneLeft", zoneGo.transform, new Vector2(-wallX, 0f), new Vector2(10f, wallY * 2f + 10f));
            Wall("DangerZoneRight", zoneGo.transform, new Vector2(wallX, 0f), new Vector2(10f, wallY * 2f + 10f));

            // An empty object whose transform is handed to AirplaneGenerator below.
            var foreground = Ui.Obj("Foreground", null);

            // Managers.
            var managers = Ui.Obj("Managers", null);
            Ui.Obj("AirplaneManager", managers.transform, typeof(AirplaneManager));
            Ui.Obj("AirplaneGenerator", managers.transform, typeof(AirplaneGenerator)).GetComponent<AirplaneGenerator>().foreground = foreground.transform;
            var enemyGo = Ui.Obj("EnemyManager", managers.transform, typeof(EnemyData), typeof(EnemyManager));
            // The JSON is read from disk while the scene is built; File.ReadAllText throws if the
            // file is missing, and the build fails with it.
            enemyGo.GetComponent<EnemyData>().peopleJson = new TextAsset(File.ReadAllText(PeopleJsonPath()));
            // Ui.Set takes the member as a string here, so a rename in EnemyManager is not caught
            // by the compiler.
            Ui.Set(enemyGo.GetComponent<EnemyManager>(), "enemyData", enemyGo.GetComponent<EnemyData>());
            Ui.Set(enemyGo.GetComponent<EnemyManager>(), "maxAirplaneCount", 30);
            Ui.Obj("CubeManager", managers.transform, typeof(CubeManager)).GetComponent<CubeManager>().maxCubeCount = 1000;
            Ui.Obj("HeartBoxManager", managers.transform, typeof(HeartBoxManager)).GetComponent<HeartBoxManager>().maxHeartCount = 50;
            var particles = Ui.Obj("ParticlePool", managers.transform, typeof(ParticlePool)).GetComponent<ParticlePool>();
            // Each effect prefab is turned into its ParticleSystem component for the pool, in the
            // same order as Prefabs.Effects.
            particles.prefabs = Prefabs.Effects.ConvertAll(e => e.GetComponent<ParticleSystem>());
            Ui.Obj("MissionPlayer", managers.transform, typeof(MissionPlayer));

            // UI.
            var ui = Ui.Rect("GameUI", null, 0, 0, 1080, 1920);
            Transform t = ui.transform;
            // Each helper adds its canvas under GameUI in this call order.
            TransitionGroup controls = BuildControls(t);
            RadarCanvas radar = BuildRadar(t);
            RankingCanvas rankingCanvas = BuildRanking(t, out RankingUI rankingUi);
            ReviveCanvas revive = BuildRevive(t, out Button reviveButton);
            PlayStatusController playStatus = BuildPlayStatus(t);
            ResultCanvas result = BuildResult(t, out Button continueButton, out Button rewardsButton, out TextMeshProUGUI rewardsText);
            RateCanvas rate = BuildRate(t);

            // The scene object and its states.
            var sceneGo = new GameObject("GameScene", typeof(SceneStateManager), typeof(GameScene));
            var scene = sceneGo.GetComponent<GameScene>();
            scene.skyRenderer = skyRenderer;
            scene.cloudsGenerator = generator;
            scene.rainyCloudPrefab = Prefabs.RainyCloud;
            scene.rainySkyMaterial = Ui.Material("rainy_sky");
            scene.rainParticle = rain.GetComponent<ParticleSystem>();

            // The ready state only needs the play toast, which is why PlayStatus has to be built
            // before this.
            Ui.Obj("GameReadyState", sceneGo.transform, typeof(GameReadyState)).GetComponent<GameReadyState>().playToast = playStatus.playToast;

            var play = Ui.Obj("GamePlayState", sceneGo.transform, typeof(GamePlayState)).GetComponent<GamePlayState>();
            play.joystickTransitionGroup = controls;
            play.rankingUi = rankingUi;
            play.radarCanvas = radar;
            play.rankingCanvas = rankingCanvas;
            play.reviveCanvas = revive;
            play.reviveButton = reviveButton;
            play.playStatusController = playStatus;

            var resultState = Ui.Obj("GameResultState", sceneGo.transform, typeof(GameResultState)).GetComponent<GameResultState>();
            resultState.resultCanvas = result;
            resultState.rateCanvas = rate;
            resultState.continueButton = continueButton;
            resultState.rewardsButton = rewardsButton;
            // This is the TransitionElement that BuildResult added to the continue button.
            resultState.continueElement = continueButton.GetComponent<TransitionElement>();
            resultState.rewardsText = rewardsText;
        }

        /// <summary>The enemy-name list that ships with the game (copied next to the program).</summary>
        public static string PeopleJsonPath()
        {
            // AppContext.BaseDirectory is the running program's directory, so the file is found
            // there whatever the working directory is.
            return Path.Combine(AppContext.BaseDirectory, "Resources", "people.json");
        }

        private static void Wall(string name, Transform parent, Vector2 position, Vector2 size)
        {
            // Walls sit at z 0 on DeathZoneLayer, the layer DeathZoneMask selects.
            var go = Ui.Obj(name, parent, new Vector3(position.x, position.y, 0f), typeof(BoxCollider2D), typeof(DangerZone));
            go.layer = Game.DeathZoneLayer;
            go.GetComponent<BoxCollider2D>().size = size;
        }

        /// <summary>The joystick pad and the shoot button, shown while playing.</summary>
        private static TransitionGroup BuildControls(Transform parent)
        {
            var controls = Ui.Group("Controls", parent, 0, 0, 1080, 1920, true);
            var pad = Ui.Rect("GamePad", controls.transform, 540, 960, 1080, 1920, typeof(MobileGamePad));
            var gamePad = pad.GetComponent<MobileGamePad>();
            // The knob is a child of the base, so it moves with it. maxControlDistance is 0.35.
            gamePad.bg = (RectTransform)Ui.Image("JoystickBg", pad.transform, -270, -560, 240, 240).transform;
            gamePad.fg = (RectTransform)Ui.Image("JoystickFg", gamePad.bg, 0, 0, 100, 100).transform;
            gamePad.maxControlDistance = 0.35f;

            var shoot = Ui.Rect("ShootButton", controls.transform, 900, 400, 220, 220, typeof(Image), typeof(ShootButton));
            // The shoot button is a sibling of the pad under Controls, but the pad holds a
            // reference to it.
            gamePad.shootButton = shoot.GetComponent<ShootButton>();
            return controls.GetComponent<TransitionGroup>();
        }

        private static RadarCanvas BuildRadar(Transform parent)
        {
            var go = Ui.Group("RadarCanvas", parent, 0, 0, 1080, 1920, true, typeof(RadarCanvas));
            // pixelRadius 80 is half the 160-pixel background. maxDistance is 50. Dots are made
            // from the RadarDot prefab.
            var radar = Ui.Rect("Radar", go.transform, 900, 1580, 200, 200).AddComponent<Radar>();
            radar.background = (RectTransform)Ui.Image("RadarBackground", radar.transform, 0, 0, 160, 160).transform;
            radar.pointObjTemplate = Prefabs.RadarDot;
            radar.pixelRadius = 80f;
            radar.maxDistance = 50f;
            return go.GetComponent<RadarCanvas>();
        }

        private static RankingCanvas BuildRanking(Transform parent, out RankingUI rankingUi)
        {
            var go = Ui.Group("RankingCanvas", parent, 0, 0, 1080, 1920, true, typeof(RankingCanvas));
            rankingUi = Ui.Rect("RankingUI", go.transform, 200, 1650, 360, 260).AddComponent<RankingUI>();
            // The top three rows sit 50 apart at y 0, -50 and -100. The player's row is set apart
            // at -170 and starts with rank 4.
            rankingUi.items = new[]
            {
                RankRow("Rank1", rankingUi.transform, 0, 1),
                RankRow("Rank2", rankingUi.transform, -50, 2),
                RankRow("Rank3", rankingUi.transform, -100, 3),
            };
            rankingUi.myItem = RankRow("MyRank", rankingUi.transform, -170, 4);
            return go.GetComponent<RankingCanvas>();
        }

        private static RankingItem RankRow(string name, Transform parent, float y, int rank)
        {
            // Each row starts with an empty plane name and score 0. Its fields are set through
            // name strings, like the enemy manager's.
            var go = Ui.Rect(name, parent, 0, y, 360, 44);
            var bg = Ui.Image(name + "Bg", go.transform, 0, 0, 360, 44);
            var item = go.AddComponent<RankingItem>();
            Ui.Set(item, "playerBg", bg);
            Ui.Set(item, "rankText", Ui.Label(name + "Rank", go.transform, -140, 0));
            Ui.Set(item, "nameText", Ui.Label(name + "Name", go.transform, 0, 0));
            Ui.Set(item, "scoreText", Ui.Label(name + "Score", go.transform, 140, 0));
            Ui.Set(item, "rank", rank);
            Ui.Set(item, "planeName", "");
            Ui.Set(item, "score", 0);
            return item;
        }

        private static ReviveCanvas BuildRevive(Transform parent, out Button reviveButton)
        {
            var go = Ui.Group("ReviveCanvas", parent, 0, 0, 1080, 1920, true, typeof(ReviveCanvas));
            var revive = go.GetComponent<ReviveCanvas>();
            Ui.Tmp("ReviveTitle", go.transform, 540, 1200, "Continue?");
            var frame = Ui.Image("ReviveTimerFrame", go.transform, 540, 1050, 600, 30);
            // The bar is a child of the frame and has the same 600 × 30 size.
            revive.bar = (RectTransform)Ui.Image("ReviveTimerBar", frame.transform, 0, 0, 600, 30).transform;
            reviveButton = Ui.Button("ReviveButton", go.transform, 540, 850, "Revive (watch a video)");
            return revive;
        }

        /// <summary>Mission banner, kill counter, danger warning and the play toasts.</summary>
        private static PlayStatusController BuildPlayStatus(Transform parent)
        {
            var go = Ui.Rect("PlayStatus", parent, 0, 0, 1080, 1920);
            var status = go.AddComponent<PlayStatusController>();
            Transform t = go.transform;

            // The mission banner and the kill counter share one position (540, 1450). Each has its
            // own TransitionGroup.
            var banner = Ui.Group("MissionBanner", t, 540, 1450, 900, 120, true, typeof(MissionStatus));
            var mission = banner.GetComponent<MissionStatus>();
            mission.transitionGroup = banner.GetComponent<TransitionGroup>();
            mission.iconImage = Ui.Image("MissionIcon", banner.transform, -380, 0, 80, 80);
            mission.missionText = Ui.Tmp("MissionText", banner.transform, 60, 0);
            mission.iconNormal = Ui.Sprite("mission_normal");
            mission.iconSuccess = Ui.Sprite("mission_success");
            mission.iconFailure = Ui.Sprite("mission_failure");
            status.missionStatus = mission;

            var counter = Ui.Group("KillCounter", t, 540, 1450, 400, 80, true, typeof(KillCounter));
            var killCounter = counter.GetComponent<KillCounter>();
            killCounter.transitionGroup = counter.GetComponent<TransitionGroup>();
            killCounter.killsText = Ui.Tmp("KillsText", counter.transform, 0, 0);
            status.killCounter = killCounter;

            var danger = Ui.Group("DangerWarning", t, 540, 1100, 800, 120, true);
            Ui.Tmp("DangerText", danger.transform, 0, 0, "Danger! Back to the arena");
            status.dangerWarning = danger.GetComponent<TransitionGroup>();

            var toastGo = Ui.Rect("PlayToast", t, 0, 0, 1080, 1920);
            var toast = toastGo.AddComponent<PlayToast>();
            toastGo.AddComponent<PlayToastTester>();
            var panel = Ui.Group("PlayToastPanel", toastGo.transform, 540, 1250, 900, 160, true);
            // The toast fades through the panel's group, not one on PlayToast's own object.
            toast.transitionGroup = panel.GetComponent<TransitionGroup>();
            toast.toastText = Ui.Tmp("PlayToastText", panel.transform, 0, 20);
            toast.complimentText = Ui.Tmp("ComplimentText", panel.transform, 0, -40);
            status.playToast = toast;
            return status;
        }

        private static ResultCanvas BuildResult(Transform parent, out Button continueButton, out Button rewardsButton, out TextMeshProUGUI rewardsText)
        {
            var go = Ui.Group("ResultCanvas", parent, 0, 0, 1080, 1920, true, typeof(ResultCanvas));
            var result = go.GetComponent<ResultCanvas>();
            Transform t = go.transform;

            Ui.Tmp("ResultTitle", t, 540, 1600, "Result");
            // Each row is named "Result" plus its name. The Point row shows the label "Rank
            // Points".
            result.hitsRow = Row(t, "Hits", "Hits", 1450);
            result.killsRow = Row(t, "Kills", "Kills", 1350);
            result.sizeRow = Row(t, "Size", "Size", 1250);
            result.timeRow = Row(t, "Time", "Time", 1150);
            result.pointRow = Row(t, "Point", "Rank Points", 1050);
            result.goldsRow = Row(t, "Golds", "Golds", 950);

            var mission = Ui.Rect("ResultMission", t, 540, 850, 900, 80);
            Ui.Tmp("ResultMissionLabel", mission.transform, -300, 0, "Mission Diamonds");
            result.missionValueText = Ui.Tmp("ResultMissionValue", mission.transform, 100, 0);

            // Rewards above continue; without rewards continue takes the rewards' place (0, 130).
            var buttons = Ui.Rect("ResultButtons", t, 540, 200, 1080, 400);
            // No label is given; the button's text is the separate RewardsText object returned to
            // the caller.
            rewardsButton = Ui.Button("RewardsButton", buttons.transform, 0, 130, null);
            rewardsText = Ui.Tmp("RewardsText", rewardsButton.transform, 0, 0);
            continueButton = Ui.Button("ContinueButton", buttons.transform, 0, -30, "Continue");
            var element = continueButton.gameObject.AddComponent<TransitionElement>();
            // Both ends of the transition are the same (0, -200) offset.
            element.from = new Vector2(0f, -200f);
            element.to = new Vector2(0f, -200f);
            return result;
        }

        private static ResultRow Row(Transform parent, string name, string label, float y)
        {
            var go = Ui.Rect("Result" + name, parent, 540, y, 900, 80);
            var row = go.AddComponent<ResultRow>();
            Ui.Tmp("Result" + name + "Label", go.transform, -300, 0, label);
            row.valueText = Ui.Tmp("Result" + name + "Value", go.transform, 100, 0);
            // The BEST badge sits at x 330, right of the value. Its transform is kept as bestTr.
            var best = Ui.Rect("Result" + name + "Best", go.transform, 330, 0, 120, 60);
            Ui.Tmp("Result" + name + "BestText", best.transform, 0, 0, "BEST");
            row.bestTr = best.transform;
            return row;
        }

        private static RateCanvas BuildRate(Transform parent)
        {
            // RateCanvasTester sits on the same object as RateCanvas.
            var go = Ui.Group("RateCanvas", parent, 0, 0, 1080, 1920, true, typeof(RateCanvas), typeof(RateCanvasTester));
            var rate = go.GetComponent<RateCanvas>();
            Ui.Tmp("RateText", go.transform, 540, 1100, "Enjoying the game? Rate us!");
            // Rate and Later sit side by side at x 340 and 740.
            rate.yesButton = Ui.Button("RateYesButton", go.transform, 340, 850, "Rate");
            rate.noButton = Ui.Button("RateNoButton", go.transform, 740, 850, "Later");
            return rate;
        }
    }
}
