/*
 * Builds in code every prefab the game clones at run time, and keeps each in a static field or
 * list where other builders can reach it. BuildAll has to run first, because it fills those
 * fields. PoolPrefabs and the Services builders read them afterwards, and before BuildAll they see
 * nulls and empty lists. Every root passes through Asset, which gives it to EngineHost.MarkAsset
 * before it is stored. Player and Enemy share the parts BuildAirplane makes, and the six airframes
 * follow FrameData, whose frameName is also the object name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The prefab assets (what the project's prefab files hold): planes, airframes, bullet, cube,
    /// heart box, particle effects, clouds, radar dot and fly-item icons. Art is blank.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>The airframe data of AirframeManager; each frameName is also its prefab's name.</summary>
        public static AirframeData[] FrameData()
        {
            // A new array is returned on every call, so BuildAll and the AirframeManager each get
            // their own copy. Entries keep this order because BuildAll pairs entry i with
            // pivotCounts[i]. Fields left unset, such as price on the first entry, keep their
            // default values.
            return new[]
            {
                new AirframeData { frameName = "default", displayName = "Sky Cub" },
                new AirframeData { frameName = "falcon", displayName = "Falcon", price = 100 },
                new AirframeData { frameName = "hornet", displayName = "Hornet", price = 800 },
                new AirframeData { frameName = "raptor", displayName = "Raptor", price = 2500 },
                new AirframeData { frameName = "phoenix", displayName = "Phoenix", diamonds = 1 },
                new AirframeData { frameName = "ghost", displayName = "Ghost", notForSale = true },
            };
        }

        /// <summary>
        /// Null until BuildAll runs.
        /// </summary>
        public static GameObject Player;
        public static GameObject Enemy;
        public static GameObject Bullet;
        public static GameObject Cube;
        public static GameObject HeartBox;
        /// <summary>
        /// These readonly lists are cleared and refilled in place rather than replaced, so a
        /// reference taken earlier still sees the current contents.
        /// </summary>
        public static readonly List<GameObject> Airframes = new List<GameObject>();
        public static readonly List<GameObject> Effects = new List<GameObject>();
        public static GameObject Cloud;
        public static GameObject RainyCloud;
        public static GameObject RadarDot;
        public static GameObject GoldIcon;
        public static GameObject DiamondIcon;
        public static GameObject RankPointIcon;

        /// <summary>Everything the ObjectPool on Services hands out by name.</summary>
        public static List<GameObject> PoolPrefabs()
        {
            // The five fixed prefabs come first, followed by the airframes in FrameData order.
            // Effects, clouds, the radar dot and the icons are not in this list.
            var list = new List<GameObject> { Player, Enemy, Bullet, Cube, HeartBox };
            list.AddRange(Airframes);
            return list;
        }

        /// <summary>Builds every prefab asset; call inside EngineHost.Build.</summary>
        public static void BuildAll()
        {
            // Clearing first means a second BuildAll replaces the entries instead of appending
            // duplicates.
            Airframes.Clear();
            Effects.Clear();

            // This holds one gun pivot count per FrameData entry, in the same order: default 1,
            // falcon 1, hornet 2, raptor 2, phoenix 3, ghost 2. It needs at least as many entries
            // as FrameData returns, or the index below throws.
            int[] pivotCounts = { 1, 1, 2, 2, 3, 2 };
            AirframeData[] data = FrameData();
            for (int i = 0; i < data.Length; i++)
            {
                Airframes.Add(Asset(BuildAirframe(data[i].frameName, pivotCounts[i])));
            }

            Player = Asset(BuildPlayer());
            Enemy = Asset(BuildEnemy());
            Bullet = Asset(BuildBullet());
            Cube = Asset(BuildCube());
            HeartBox = Asset(BuildHeartBox());

            // The second argument becomes the particle system's duration in seconds.
            Effects.Add(Asset(Effect("Explosion", 1.0f)));
            Effects.Add(Asset(Effect("Spark", 0.3f)));
            Effects.Add(Asset(Effect("BulletFire", 0.1f)));
            Effects.Add(Asset(Effect("CubeEffect", 0.5f)));
            Effects.Add(Asset(Effect("HeartEffect", 0.5f)));

            // The second argument is the sprite name passed to Ui.Sprite, while Icon uses the
            // object name itself as the sprite name.
            Cloud = Asset(BuildCloud("Cloud", "cloud"));
            RainyCloud = Asset(BuildCloud("RainyCloud", "rainy_cloud"));
            // The radar dot is an 8-unit square; the three reward icons are 48.
            RadarDot = Asset(Icon("RadarDot", 8));
            GoldIcon = Asset(Icon("GoldIcon", 48));
            DiamondIcon = Asset(Icon("DiamondIcon", 48));
            RankPointIcon = Asset(Icon("RankPointIcon", 48));
        }

        /// <summary>
        /// Returns the same root, so a build call can be wrapped inline.
        /// </summary>
        private static GameObject Asset(GameObject root)
        {
            EngineHost.MarkAsset(root);
            return root;
        }

        /// <summary>
        /// An airframe: body mesh with its material, a collider on the Airplane layer, a
        /// DefaultShooter with its gun pivots, and a spinning propeller.
        /// </summary>
        private static GameObject BuildAirframe(string frameName, int pivotCount)
        {
            var root = new GameObject(frameName);
            // The body child copies this layer, so the root and its mesh both sit on the Airplane
            // layer.
            root.layer = Game.AirplaneLayer;

            var body = Ui.Obj(frameName + "Body", root.transform, typeof(MeshFilter), typeof(MeshRenderer));
            body.layer = root.layer;
            // The mesh is an empty Mesh named after the frame, for example "hornet_mesh".
            body.GetComponent<MeshFilter>().sharedMesh = new Mesh { name = frameName + "_mesh" };
            body.GetComponent<MeshRenderer>().sharedMaterial = Ui.Material(frameName + "_body");

            var collider = root.AddComponent<CircleCollider2D>();
            collider.radius = 1.2f;

            var pivots = new List<Transform>();
            for (int i = 0; i < pivotCount; i++)
            {
                // Pivots spread evenly from y = -0.6 to 0.6 at x = 1.5. Two pivots give -0.6 and
                // 0.6, and three give -0.6, 0 and 0.6. A single pivot is placed at 0 so the
                // (pivotCount - 1) divisor is never zero.
                float y = pivotCount == 1 ? 0f : -0.6f + 1.2f * i / (pivotCount - 1);
                pivots.Add(Ui.Obj("GunPivot" + i, root.transform, new Vector3(1.5f, y, 0f)).transform);
            }
            var shooter = root.AddComponent<DefaultShooter>();
            // "Bullet" matches the name of the prefab BuildBullet makes, which PoolPrefabs hands
            // to the pool.
            shooter.bulletObjectName = "Bullet";
            shooter.shooterPivots = pivots.ToArray();

            // The propeller sits at x = 1.7, just ahead of the gun pivots at 1.5.
            var propeller = Ui.Obj("Propeller", root.transform, new Vector3(1.7f, 0f, 0f), typeof(MeshRenderer), typeof(Propeller));
            propeller.GetComponent<MeshRenderer>().sharedMaterial = Ui.Material("propeller");
            return root;
        }

        /// <summary>The parts Player and Enemy share: body, motor, gun, health, safety, frame, smoke.</summary>
        private static GameObject BuildAirplane(string name)
        {
            // The root has no mesh or collider of its own. FrameContainer is the empty child given
            // to the AirframeReplacer as its container.
            var root = new GameObject(name);
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<AirplaneMotor>();
            root.AddComponent<AirplaneShooterController>();
            root.AddComponent<AirplaneHealth>();
            root.AddComponent<AirplaneSafety>();
            var replacer = root.AddComponent<AirframeReplacer>();
            var airplane = root.AddComponent<Airplane>();
            root.AddComponent<AirplaneTester>();

            replacer.container = Ui.Obj("FrameContainer", root.transform).transform;

            // The smoke sits at x = -1.2, on the side opposite the guns and propeller.
            var smoke = Ui.Obj("Smoke", root.transform, new Vector3(-1.2f, 0f, 0f), typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            smoke.duration = 3600f; // loops while the plane is damaged
            airplane.smokeParticle = smoke;
            return root;
        }

        /// <summary>The player's plane: pad and keyboard input, health and heat bars.</summary>
        private static GameObject BuildPlayer()
        {
            GameObject root = BuildAirplane("Player");
            root.AddComponent<Player>();
            root.AddComponent<PlayerPadConnector>();
            root.AddComponent<PlayerKeyboardConnector>();

            // The HUD is 120 by 40 UI units scaled by 0.02, so in the world it is 2.4 by 0.8
            // units, held 2.5 units below the plane.
            var hud = Ui.Rect("PlayerHud", root.transform, 0, 0, 120, 40, typeof(FixedRelativePosition));
            hud.GetComponent<FixedRelativePosition>().offset = new Vector3(0f, -2.5f, 0f);
            hud.transform.localScale = Vector3.one * 0.02f;

            var healthFrame = Ui.Image("HealthBarFrame", hud.transform, 0, 10, 100, 12);
            // This starts at the full 100 width, equal to maxWidth, so it fills its 100-wide
            // frame.
            var health = Ui.Rect("HealthBar", healthFrame.transform, 0, 0, 100, 12, typeof(Image), typeof(AirplaneHealthBar));
            health.GetComponent<AirplaneHealthBar>().airplaneHealth = root.GetComponent<AirplaneHealth>();
            health.GetComponent<AirplaneHealthBar>().maxWidth = 100f;

            var heatFrame = Ui.Image("HeatBarFrame", hud.transform, 0, -10, 100, 8);
            // The heat bar starts at width 0 inside its frame and can grow to maxWidth 100.
            var heat = Ui.Rect("HeatBar", heatFrame.transform, 0, 0, 0, 8, typeof(Image), typeof(AirplaneHeatBar));
            var heatBar = heat.GetComponent<AirplaneHeatBar>();
            heatBar.shooterController = root.GetComponent<AirplaneShooterController>();
            heatBar.maxWidth = 100f;
            heatBar.normalColor = new Color(1f, 0.8f, 0.2f, 1f);
            heatBar.heatColor = new Color(1f, 0.2f, 0.1f, 1f);
            return root;
        }

        /// <summary>An enemy plane: name label, bot with its three states, steering.</summary>
        private static GameObject BuildEnemy()
        {
            GameObject root = BuildAirplane("Enemy");

            // The label is created at the same 2.5-unit height that FixedRelativePosition keeps as
            // its offset.
            var label = Ui.Obj("NameLabel", root.transform, new Vector3(0f, 2.5f, 0f), typeof(TextMesh), typeof(EnemyName), typeof(FixedRelativePosition));
            label.GetComponent<FixedRelativePosition>().offset = new Vector3(0f, 2.5f, 0f);
            var enemy = root.AddComponent<Enemy>();
            // The label is assigned through Ui.Set by field name instead of a direct field
            // assignment.
            Ui.Set(enemy, "enemyName", label.GetComponent<EnemyName>());

            root.AddComponent<SteeringController>();
            root.AddComponent<SteeringWander>();
            root.AddComponent<SteeringFollow>();
            var avoidance = root.AddComponent<SteeringAvoidance>();
            // Avoidance is limited to the layers in Game.DeathZoneMask.
            avoidance.deathZoneLayer = Game.DeathZoneMask();

            var bot = root.AddComponent<Bot>();
            bot.toDefaultStateOnStart = true;
            // Each bot state lives on its own child object holding one state component.
            Ui.Obj("BotDefaultState", root.transform, typeof(BotDefaultState));
            Ui.Obj("BotAttackState", root.transform, typeof(BotAttackState));
            Ui.Obj("BotRestState", root.transform, typeof(BotRestState));
            return root;
        }

        private static GameObject BuildBullet()
        {
            // The trigger collider has radius 0.3, and the visible mesh is on a separate child.
            var root = new GameObject("Bullet", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Bullet));
            var collider = root.GetComponent<CircleCollider2D>();
            collider.isTrigger = true;
            collider.radius = 0.3f;
            var mesh = Ui.Obj("BulletMesh", root.transform, typeof(MeshRenderer));
            mesh.GetComponent<MeshRenderer>().sharedMaterial = Ui.Material("bullet");
            return root;
        }

        private static GameObject BuildCube()
        {
            var root = new GameObject("Cube", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(MeshRenderer), typeof(Cube));
            // With radius 0.5 on a 0.5 scale, the trigger spans 0.25 world units from the center.
            root.transform.localScale = Vector3.one * 0.5f;
            var collider = root.GetComponent<CircleCollider2D>();
            collider.isTrigger = true;
            collider.radius = 0.5f;
            root.GetComponent<MeshRenderer>().sharedMaterial = Ui.Material("cube");
            return root;
        }

        private static GameObject BuildHeartBox()
        {
            var root = new GameObject("HeartBox", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(MeshRenderer), typeof(HeartBox));
            // The 1 by 1 box on a 0.8 scale covers 0.8 world units per side.
            root.transform.localScale = Vector3.one * 0.8f;
            var collider = root.GetComponent<BoxCollider2D>();
            collider.isTrigger = true;
            collider.size = new Vector2(1f, 1f);
            root.GetComponent<MeshRenderer>().sharedMaterial = Ui.Material("heart");
            // Heart boxes carry a healthIncrement of 3.
            root.GetComponent<HeartBox>().healthIncrement = 3f;
            return root;
        }

        private static GameObject Effect(string name, float duration)
        {
            var root = new GameObject(name, typeof(ParticleSystem));
            root.GetComponent<ParticleSystem>().duration = duration;
            return root;
        }

        private static GameObject BuildCloud(string name, string sprite)
        {
            var root = new GameObject(name, typeof(SpriteRenderer));
            root.GetComponent<SpriteRenderer>().sprite = Ui.Sprite(sprite);
            return root;
        }

        private static GameObject Icon(string name, float size)
        {
            // A null parent makes the icon a root-level rect.
            var go = Ui.Rect(name, null, 0, 0, size, size, typeof(Image));
            go.GetComponent<Image>().sprite = Ui.Sprite(name);
            return go;
        }
    }
}
