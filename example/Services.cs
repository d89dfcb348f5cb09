/*
 * Builds the two objects that persist across scenes. BuildServices puts the service components on
 * one object and wires them to data from Prefabs, so Prefabs.BuildAll has to run before it.
 * BuildOverlayUI builds a 1080 by 1920 canvas with one child per service, each showing its panel
 * through a TransitionGroup. It then adds three fly effects whose destinations are the status
 * bar's numbers and rank text, so the status bar is built first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The two kept objects both scenes hold: "Services" (the game's service components) and
    /// "OverlayUI" (status bar, toast, spinner and the fly effects). The copy a later scene builds
    /// destroys itself in its first Awake.
    /// </summary>
    public static class Services
    {
        /// <summary>Ping target of ConnectionManager.</summary>
        public const string PingAddress = "127.0.0.1";

        /// <summary>The "Services" object.</summary>
        public static GameObject BuildServices()
        {
            var go = new GameObject("Services");
            go.AddComponent<ApplicationContext>();

            // PoolPrefabs is read at this moment, so prefabs built later are not included.
            go.AddComponent<ObjectPool>().prefabs = Prefabs.PoolPrefabs();

            // AirframeManager gets its own fresh copy of the frame data.
            go.AddComponent<AirframeManager>().frameData = Prefabs.FrameData();
            go.AddComponent<SaveDataManager>();
            go.AddComponent<DataManager>().killMessages = KillMessages();
            go.AddComponent<GameAdManager>();
            go.AddComponent<SocialManager>();
            go.AddComponent<MissionSystem>();
            // The invincible shader is a new Shader object named "Invincible".
            go.AddComponent<GameShaderManager>().invincibleShader = new Shader { name = "Invincible" };
            go.AddComponent<HapticManager>();
            go.AddComponent<ConnectionManager>().pingAddress = PingAddress;
            return go;
        }

        private static List<KillMessage> KillMessages()
        {
            // The bands run without gaps or overlaps: 1, 2, 3, 4 to 5, and 6 to 999 kills.
            return new List<KillMessage>
            {
                Kill(1, 1, "Nice Shot!", KillMessageColor.White),
                Kill(2, 2, "Double Kill!", KillMessageColor.Yellow),
                Kill(3, 3, "Triple Kill!", KillMessageColor.Yellow),
                Kill(4, 5, "Rampage!", KillMessageColor.Red),
                Kill(6, 999, "Unstoppable!", KillMessageColor.Red),
            };
        }


        private static KillMessage Kill(int min, int max, string message, KillMessageColor color)
        {
            return new KillMessage { minKills = min, maxKills = max, message = message, color = color };
        }

        /// <summary>
        /// The "OverlayUI" canvas. Each service (StatusBar, Toast, Spinner, the three fly effects)
        /// sits on a child that stays active, and is shown through a TransitionGroup below it.
        /// </summary>
        public static GameObject BuildOverlayUI()
        {
            var root = Ui.Rect("OverlayUI", null, 0, 0, 1080, 1920, typeof(OverlayUI));
            Transform t = root.transform;

            // Status bar: rank with its progress bar, golds, diamonds.
            var statusBar = Ui.Rect("StatusBar", t, 0, 0, 1080, 1920).AddComponent<StatusBar>();
            // The panel is a 1080 by 120 strip centred at y = 1840, near the top of the 1920-high
            // canvas.
            var panel = Ui.Group("StatusBarPanel", statusBar.transform, 540, 1840, 1080, 120, false);
            statusBar.transitionGroup = panel.GetComponent<TransitionGroup>();
            statusBar.rankText = Ui.Tmp("RankText", panel.transform, -340, 20);
            var progressFrame = Ui.Image("RankProgressFrame", panel.transform, -340, -30, 300, 16);
            // The rank progress starts at width 0 inside a 300-wide frame.
            statusBar.rankProgress = (RectTransform)Ui.Image("RankProgress", progressFrame.transform, 0, 0, 0, 16).transform;
            statusBar.goldsNumber = Number("Golds", panel.transform, 110);
            statusBar.diamondsNumber = Number("Diamonds", panel.transform, 380);

            // Toast.
            var toastGo = Ui.Rect("Toast", t, 0, 0, 1080, 1920);
            var toast = toastGo.AddComponent<Toast>();
            toastGo.AddComponent<ToastTester>();
            var toastPanel = Ui.Group("ToastPanel", toastGo.transform, 540, 1500, 800, 120, true);
            toast.transitionGroup = toastPanel.GetComponent<TransitionGroup>();
            toast.messageText = Ui.Tmp("ToastText", toastPanel.transform, 0, 0);

            // Spinner.
            var spinnerGo = Ui.Rect("Spinner", t, 0, 0, 1080, 1920);
            var spinner = spinnerGo.AddComponent<Spinner>();
            var spinnerPanel = Ui.Group("SpinnerPanel", spinnerGo.transform, 540, 960, 1080, 1920, true);
            spinner.transitionGroup = spinnerPanel.GetComponent<TransitionGroup>();
            Ui.Image("SpinnerCircle", spinnerPanel.transform, 0, 0, 120, 120).gameObject.AddComponent<SpinnerCircle>();
            Ui.Tmp("SpinnerText", spinnerPanel.transform, 0, -120, "Loading...");

            // The testers' start point, mid-screen.
            Transform testPivot = Ui.Rect("EffectTestPivot", t, 540, 960, 10, 10).transform;

            // Each effect flies its prefab icon to the matching status bar element, and every
            // tester starts from the shared mid-screen pivot.
            FlyEffect<GoldEffect, GoldEffectTester>("GoldEffect", t, Prefabs.GoldIcon, statusBar.goldsNumber.transform).testPivot = testPivot;
            FlyEffect<DiamondsEffect, DiamondsEffectTester>("DiamondsEffect", t, Prefabs.DiamondIcon, statusBar.diamondsNumber.transform).testPivot = testPivot;
            FlyEffect<RankPointEffect, RankPointEffectTester>("RankPointEffect", t, Prefabs.RankPointIcon, statusBar.rankText.transform).testPivot = testPivot;
            return root;
        }

        private static StatusBarNumber Number(string name, Transform parent, float x)
        {
            // Inside each number, the icon sits at x = -80 and the text at x = 40, starting at
            // "0".
            var go = Ui.Rect(name + "Number", parent, x, 0, 240, 80);
            Ui.Image(name + "Icon", go.transform, -80, 0, 48, 48);
            var number = go.AddComponent<StatusBarNumber>();
            number.valueText = Ui.Tmp(name + "Text", go.transform, 40, 0, "0");
            return number;
        }

        /// <summary>A fly effect with its test button; returns the tester.</summary>
        private static TTester FlyEffect<TEffect, TTester>(string name, Transform parent, GameObject icon, Transform destination)
            where TEffect : ItemFlyEffect
            where TTester : TestableBehavior
        {
            // Each effect gets a full-screen rect, and the tester is returned so the caller can
            // set its test pivot.
            var go = Ui.Rect(name, parent, 0, 0, 1080, 1920);
            var effect = go.AddComponent<TEffect>();
            effect.itemSource = icon;
            effect.destination = destination;
            return go.AddComponent<TTester>();
        }
    }
}
