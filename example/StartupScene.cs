// The start's scene: it builds in code what the engine would load from the startup scene file, from
// the game's own classes. Art and sounds are blank placeholders with names.
using System.Collections.Generic;
using Cinemachine;
using H.Common;
using H.Games.Slings.Baskets;
using H.Games.Slings.Configs;
using H.Games.Slings.CoreModules;
using H.Games.Slings.Customisation;
using H.Games.Slings.Development;
using H.Games.Slings.Drag;
using H.Games.Slings.Environment;
using H.Games.Slings.Player;
using H.Games.Slings.Utilities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace H.Games.Slings.Example
{
    /// <summary>
    /// Builds the startup scene under an inactive root, then activates it as a loaded scene is.
    /// </summary>
    public class StartupScene
    {
        /// <summary>
        /// Set by Build on every load. Session reads the colliders and renderers below through it.
        /// </summary>
        public static StartupScene Current { get; private set; }

        public Collider2D Ball, LeftWall, RightWall, DeadTrigger;
        public GameObject Tutorial;
        public AudioSource Music;
        public SpriteRenderer Tile, Bottom, Glow;

        /// <summary>
        /// What the framework's Scenes calls to load the startup scene.
        /// </summary>
        public static void Build()
        {
            // Assigned before Create runs, so Current points at this scene while it is built.
            Current = new StartupScene();
            Current.Create();
        }

        private void Create()
        {
            // Sets a portrait 1080 by 2400 screen for the engine host before anything else is
            // made.
            EngineHost.SetScreen(1080, 2400);
            GameConfig config = HCommon.Config.GetGameConfig();
            config.Font = new Font { name = "HudFont" };
            // Fields are set by name through EngineHost.Set. With these values, ShowDots puts its
            // 5 dots at t = 0.1, 0.25, 0.4, 0.55 and 0.7 seconds.
            config.CustomConfig = Asset<SlingsDifficultyConfig>(("verticalSpawnRange", new MinMax { min = 20, max = 30 }),
                ("horizontalBasketsSpeedFactor", 1f), ("verticalBasketsSpeedFactor", 0.5f),
                ("trajectoryDotsCount", 5), ("trajectoryDotsStep", 0.15f), ("trajectoryOriginStep", 0.1f));

            // Templates from Prefab stay inactive, so they are not part of the running scene and
            // FindObjectsOfType, Target and the basket count never see them.
            GameObject smoke = Prefab("Smoke");
            GameObject dot = Prefab("Dot");
            Add<SpriteRenderer>(dot);
            GameObject point = Prefab("ScorePoint");
            Add<Text>(point);
            Add<ScorePoint>(point);
            GameObject coin = Prefab("Coin");
            Add<CircleCollider2D>(coin);
            Add<Coin>(coin);
            BasketOrgans organs = OrgansPrefab();
            Basket basket = BasketPrefab("Basket");
            Basket blocked = BasketPrefab("BlockerBasket");
            // A 6 by 1 bar 9 units above the basket's centre, also stored in the basket's blocker
            // field.
            GameObject blocker = Child("Blocker", blocked.gameObject, new Vector3(0, 9));
            Add<BoxCollider2D>(blocker, ("size", new Vector2(6, 1)));
            EngineHost.Set(blocked, "blocker", Add<Blocker>(blocker));
            Basket moving = BasketPrefab("MovingBasket");
            Add<LineRenderer>(moving.gameObject);
            // Extras reports " moving" from the LineRenderer added here.
            Add<BasketMovement>(moving.gameObject, ("distance", new Vector3(16, 0)), ("speed", 8f));

            // Each entry is (basket, yOffset, x, randomize). The moving preset alone is fixed at
            // yOffset 25, x -10.
            BasketsPreset single = Preset("Single", (basket, 0, 0, true));
            BasketsPreset pair = Preset("Pair", (basket, 0, 0, true), (basket, 0, 0, true));
            BasketsPreset blockers = Preset("Blocker", (blocked, 0, 0, true));
            BasketsPreset movers = Preset("Moving", (moving, 25, -10, false));
            // Weights are 5 for single on either side, 3 for blockers only on the left, and 3 for
            // movers only on the right.
            BasketsDataAsset baskets = Asset<BasketsDataAsset>(("basketsPresets", new List<BasketSpawnConfig>
            {
                Spawn(single, SpawnType.Both, 5), Spawn(blockers, SpawnType.OnLeft, 3), Spawn(movers, SpawnType.OnRight, 3)
            }));
            // The blocker entry here carries a range from 2 to 10. Spawn sets spawnPointsRange
            // only when a range is given.
            BasketsDataAsset presets = Asset<BasketsDataAsset>(("basketsPresets", new List<BasketSpawnConfig>
            {
                Spawn(pair, SpawnType.Both, 5), Spawn(blockers, SpawnType.Both, 4, new Vector2(2, 10))
            }));
            // Two backgrounds, the second with an orange glow (1, 0.5, 0), and two basket skins.
            // Their sprite names, such as "background2-tile", are what Report's skins line shows.
            SlingsCustomisation customisation = Asset<SlingsCustomisation>(
                ("backgrounds", new List<BackgroundCustomisationData> { Background(1, Color.white), Background(2, new Color(1, 0.5f, 0)) }),
                ("baskets", new List<BasketCustomisationData> { BasketSkin(1), BasketSkin(2) }));

            // Everything is parented under this inactive root and activated in one step at the
            // end. Components therefore wake only after all their fields are filled.
            GameObject root = Prefab("StartupScene");
            Add<Camera>(Child("Main Camera", root, new Vector3(0, 0, -10)), ("orthographicSize", 50f));
            GameObject rig = Child("CameraRig", root);
            Add<CameraManager>(rig);
            Add<CinemachineVirtualCamera>(Child("VirtualCamera", rig)).m_Lens.OrthographicSize = 50;

            GameObject core = Child("Core", root);
            // The "Player" tag is what Coin checks before paying out.
            GameObject ball = Child("Ball", root, default, "Player");
            Add<Rigidbody2D>(ball);
            Ball = Add<CircleCollider2D>(ball);
            Cat cat = Add<Cat>(ball);
            cat.boxParts = smoke;
            Music = Add<AudioSource>(Child("Music", core));
            // The clip names are what Report lists under sounds.
            AudioController audio = Add<AudioController>(Child("Audio", core), ("background", Music), ("minAudioVelocity", 5f),
                ("wallBounce", Clip("wallBounce")), ("blockerBounce", Clip("blockerBounce")), ("boxBounce", Clip("boxBounce")),
                ("death", Clip("death")), ("jump", Clip("jump")), ("score", Clip("score")), ("basketDunk", Clip("basketDunk")),
                ("higscore", Clip("highscore")));
            ScoreController score = Add<ScoreController>(Child("Score", core), ("pointPrefab", point.GetComponent<ScorePoint>()));
            // The event is created here, then wired so beating the highscore plays its sound.
            score.OnHighscoreBeatenEvent = new UnityEvent();
            score.OnHighscoreBeatenEvent.AddListener(audio.PlayHighscore);
            GameObject label = Child("PresetName", core);
            Add<Text>(label);
            GameObject bounds = Child("Bounduary", core);
            // The "Dead" tag is what Cat checks to lose the game. The 60 by 10 trigger is also the
            // collider for Session's "fall".
            GameObject dead = Child("DeadTrigger", bounds, default, "Dead");
            DeadTrigger = Add<BoxCollider2D>(dead, ("size", new Vector2(60, 10)));
            Tutorial = Child("Tutorial", core);
            // Core receives every module reference in one call. Each string must match a
            // serialized field name.
            Add<Core>(core, ("gameMaster", Add<GameMaster>(Child("GameMaster", core))), ("player", cat), ("scoreController", score),
                ("swipeController", Add<SwipeController>(Child("Swipe", core), ("dotPrefab", dot), ("forceFactor", 4f), ("minVelocity", 10f), ("collidersDelay", 0.2f))),
                ("basketSpawner", Add<BasketSpawner>(Child("Spawner", core), ("baskets", baskets), ("presets", presets),
                    ("coin", coin.GetComponent<Coin>()), ("basketOrgansPrefab", organs), ("presetName", Add<PresetName>(label)))),
                ("bounduary", Add<BounduaryController>(bounds, ("camAreaTrigger", Add<PolygonCollider2D>(Child("CameraArea", bounds))), ("deadTrigger", DeadTrigger))),
                ("inputController", Add<InputController>(Child("Input", core))), ("audioController", audio),
                ("uiController", Add<UiController>(Child("UI", core), ("tutorial", Tutorial))), ("customAsset", customisation));

            Add<GamestateController>(Child("Gamestate", root));
            Add<SlingsAnalyticsController>(Child("Analytics", root));
            Add<CheatButton>(Child("CheatButton", root));
            // The walls are tagged "Wall", which Cat counts as a wall bounce. They sit 25.5 units
            // either side of the centre.
            LeftWall = Add<BoxCollider2D>(Child("LeftWall", root, new Vector3(-25.5f, 0), "Wall"));
            RightWall = Add<BoxCollider2D>(Child("RightWall", root, new Vector3(25.5f, 0), "Wall"));
            GameObject background = Child("Background", root);
            // The "Tile", "Bottom" and "Glow" renderers are kept so Report can show their sprites
            // and glow colour.
            Tile = Skin<BackgroundTileCustomosation>(background, "Tile", "backgroundTile");
            Bottom = Skin<BackgroundBottonCustomisation>(background, "Bottom", "backgroudBotton");
            Glow = Skin<GlowCustomisation>(background, "Glow", "glow");

            // The first basket is the ball's starting basket low in the view at y -35. The second
            // sits up and to the right at (12, -8).
            Basket first = Object.Instantiate(basket, root.transform);
            first.name = "Basket 1";
            first.isFirst = true;
            first.transform.position = new Vector3(0, -35);
            Basket second = Object.Instantiate(basket, root.transform);
            second.name = "Basket 2";
            second.transform.position = new Vector3(12, -8);
            // Activating the root last starts the whole scene at once, as loading a scene file
            // would.
            root.SetActive(true);
        }

        private static BasketOrgans OrgansPrefab()
        {
            GameObject organs = Prefab("BasketOrgans");
            // Rims 4 units either side of the centre, listed as the organs' colliders.
            var rims = new List<Collider2D>
            {
                Add<CircleCollider2D>(Child("RimLeft", organs, new Vector3(-4, 0))),
                Add<CircleCollider2D>(Child("RimRight", organs, new Vector3(4, 0)))
            };
            GameObject mask = Child("Mask", organs);
            Add<BoxCollider2D>(mask);
            GameObject box = Child("Box", organs, new Vector3(0, -2));
            // The renderer names "Top" and "Front" are what Report searches for.
            Skin<TopBoxCustomisation>(box, "Top", "topBoxSprite");
            Skin<FrontBoxCustomisation>(box, "Front", "frontBox");
            return Add<BasketOrgans>(organs, ("colliders", rims), ("mask", Add<BasketMask>(mask, ("mask", Child("MaskSprite", mask)))),
                ("box", box.transform));
        }

        private static Basket BasketPrefab(string name)
        {
            GameObject basket = Prefab(name);
            Add<BoxCollider2D>(basket, ("size", new Vector2(8, 4)));
            // Each basket has an 8 by 4 landing box and rotation angles 0, 15 and 30.
            return Add<Basket>(basket, ("rotationAngles", new List<int> { 0, 15, 30 }));
        }

        private static BasketsPreset Preset(string name, params (Basket basket, float yOffset, float x, bool randomize)[] entries)
        {
            var preset = ScriptableObject.CreateInstance<BasketsPreset>();
            preset.name = name;
            foreach (var entry in entries)
            {
                // Every entry starts at Vector2.zero and is placed by its offsets.
                preset.AddBasket(new BasketSpawnData(entry.basket, Vector2.zero) { YOffset = entry.yOffset, XPosition = entry.x, Randomize = entry.randomize });
            }
            return preset;
        }

        /// <summary>
        /// A weighted preset entry for one side, in a score range if one is given.
        /// </summary>
        public static BasketSpawnConfig Spawn(BasketsPreset preset, SpawnType type, int weight, Vector2? scoreRange = null)
        {
            var config = new BasketSpawnConfig();
            // Set by name, so the strings must match BasketSpawnConfig's serialized fields.
            EngineHost.Set(config, "basketsPreset", preset);
            EngineHost.Set(config, "type", type);
            EngineHost.Set(config, "spawnPropabilityWeight", weight);
            if (scoreRange.HasValue)
            {
                EngineHost.Set(config, "spawnPointsRange", scoreRange.Value);
            }
            return config;
        }

        private static BackgroundCustomisationData Background(int id, Color glow)
        {
            var data = new BackgroundCustomisationData();
            EngineHost.Set(data, "tileSprite", new Sprite { name = "background" + id + "-tile" });
            EngineHost.Set(data, "bottomSprite", new Sprite { name = "background" + id + "-bottom" });
            EngineHost.Set(data, "glowColor", glow);
            return data;
        }

        private static BasketCustomisationData BasketSkin(int id)
        {
            var data = new BasketCustomisationData();
            EngineHost.Set(data, "topSprite", new Sprite { name = "basket" + id + "-top" });
            EngineHost.Set(data, "frontSprite", new Sprite { name = "basket" + id + "-front" });
            return data;
        }

        private static SpriteRenderer Skin<T>(GameObject parent, string name, string field) where T : CustomisationItem
        {
            SpriteRenderer renderer = Add<SpriteRenderer>(Child(name, parent));
            // The customisation component's named field points back at the renderer it skins.
            Add<T>(renderer.gameObject, (field, renderer));
            return renderer;
        }

        private static AudioClip Clip(string name)
        {
            return new AudioClip { name = name };
        }

        private static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            // Inactive, so the template never runs or shows up in searches.
            prefab.SetActive(false);
            return prefab;
        }

        private static GameObject Child(string name, GameObject parent, Vector3 localPosition = default, string tag = "Untagged")
        {
            var child = new GameObject(name) { tag = tag };
            child.transform.SetParent(parent.transform);
            // Set after SetParent, so the position is relative to the parent.
            child.transform.localPosition = localPosition;
            return child;
        }

        private static T Add<T>(GameObject target, params (string name, object value)[] fields) where T : Component
        {
            return Fill(target.AddComponent<T>(), fields);
        }

        private static T Asset<T>(params (string name, object value)[] fields) where T : ScriptableObject
        {
            return Fill(ScriptableObject.CreateInstance<T>(), fields);
        }

        private static T Fill<T>(T target, (string name, object value)[] fields)
        {
            foreach (var field in fields)
            {
                // Fields are set in the order given.
                EngineHost.Set(target, field.name, field.value);
            }
            return target;
        }
    }
}
