// The zones: the tutorial zone (8), Zone1 (3) and the zones its portals lead to (4, 5, 6), as
// their scene files hold them. Each zone holds the run's objects kept across zones (GameController
// with the input, the player and QuestManager; the camera rig; the HUD: copies made when they
// already exist remove themselves) and its own level: music, pools, ground, parallax, LevelManager with
// its waves, platforms and items, the portals.
using System;
using System.Linq;
using System.Reflection;
using CustomPool;
using GameScripts;
using GameUtils;
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        public static void Zone1() => Zone("Zone1");
        public static void Zone2() => Zone("Zone2");
        public static void Zone3() => Zone("Zone3");
        public static void Zone4() => Zone("Zone4");
        public static void TutorialZone() => Zone("TutorialZone");

        static void Zone(string name)
        {
            var data = Object.Instantiate(Resources.Load<ZoneData>("Zones/" + name));
            Run();
            CameraAndHud();
            Make<MusicPlay>("Music").listAudio = Clips(data.music);
            Pools();
            Ground();
            Parallax();
            Weather();

            var level = Make<LevelManager>("LevelManager");
            level.startGameSpawnPoint = Make("StartGameSpawnPoint", level.transform).transform;
            level.startGameSpawnPoint.position = new Vector3(0f, -1.5f, 0f);
            level.postYSpawnPlatform = data.postYSpawnPlatform;
            level.rangePosYSpawnItem = data.rangePosYSpawnItem;
            level.listGroupItemSetting = data.listGroupItemSetting;
            level.specialItemSetting = data.specialItemSetting;
            level.listWaveSetting = data.listWaveSetting;
            var platforms = data.platforms.Select(Platform).ToArray();
            foreach (var wave in data.listWaveSetting)
                wave.listPlatform = platforms;
            level.prefabBoss = Boss(name);
            if (data.isTutorial)
            {
                var end = Portal<EndTutorialZonePortal>();
                end.offsetX = 4f;
                level.tfLevelPortal = end.transform;
            }
            else
            {
                var portal = Portal<LevelPortal>();
                portal.offsetX = 4f;
                portal.nextZone = data.nextZone;
                level.tfLevelPortal = portal.transform;
            }
            if (data.bonusZoneLength > 0f)
                BonusZone(data.bonusZoneLength);
        }

        // The zone's weather: one of its effects, or none, at random as a run starts, restarts or comes out of a portal; simulated in the camera rig's space.
        static void Weather()
        {
            var weather = Make<RandomEvironmentEfx>("EnvironmentEfx");
            weather.arrEfxEnvironment = new[] { Make<ParticleSystem>("Rain", weather.transform, false).gameObject, Make<ParticleSystem>("Leaves", weather.transform, false).gameObject };
            weather.gameObject.AddComponent<SetParticleSimulationCamSpace>().listParticle = weather.GetComponentsInChildren<ParticleSystem>(true);
        }

        // The zone's boss prefab: LevelManager instantiates it in Awake, the waves' end wakes it (AwakeBoss).
        static GameObject Boss(string zone) => BossPrefab(zone);

        // The run's controller with the input, the heroes' player prefabs and QuestManager, kept across
        // the zones of a run. The scene a run starts from (LoadingStory) holds it, as each zone does:
        // the copy made when one already exists removes itself.
        public static GameController Run()
        {
            var game = Make<GameController>("GameController");
            Make<InputController>("InputController", game.transform);
            game.playerPrefabs = PlayerPrefabs();
            var quests = Object.Instantiate(Resources.Load<QuestData>("Quests"));
            var questManager = Make<QuestManager>("QuestManager", game.transform);
            questManager.listTotalValueTracking = quests.listTotalValueTracking;
            questManager.listQuest = quests.listQuest;
            return game;
        }

        // The camera rig and the HUD, kept across the zones too.
        static void CameraAndHud()
        {
            var rig = Make<CameraController>("CameraRig");
            rig.soundPlay = rig.gameObject.AddComponent<SoundPlay>();
            rig.soundPlay.listAudio = Clips("Earthquake");
            rig.bonusBG = Make<SpriteRenderer>("BonusBG", rig.transform);
            var scroller = rig.bonusBG.gameObject.AddComponent<OffsetScroller>();
            scroller.m_Renderer = rig.bonusBG;
            scroller.sortingLayerName = "Background";
            scroller.scrollSpeed = 0.5f;
            rig.sprRdOverlay = Make<SpriteRenderer>("Overlay", rig.transform);
            var cam = MainCamera();
            cam.orthographicSize = 4.5f;
            cam.transform.SetParent(rig.transform, false);

            var ui = UIObject("GamePlayUI", null).AddComponent<GamePlayUIController>();
            ui.pnlGamePlay = Panel<PanelGamePlay>("PanelGamePlay", ui.transform, true);
            ui.pnlGamePlay.boss1Pos = new Vector2(150f, 0f);
            ui.pnlGamePlay.boss2Pos = new Vector2(300f, 0f);
            ui.pnlGamePlay.boss3Pos = new Vector2(450f, 0f);
            ui.pnlGamePlay.boss4Pos = new Vector2(600f, 0f);
            ui.questInfo = Panel<UIQuestInfo>("QuestInfo", ui.transform, true);
            ui.pnlPause = Panel<PanelPause>("PanelPause", ui.transform, false);
            ui.pnlReborn = Panel<PanelReborn>("PanelReborn", ui.transform, false);
            ui.pnlGameOver = Panel<PanelGameOver>("PanelGameOver", ui.transform, false);
            ui.pnlGameOver.pnlTryCharacter.gameObject.SetActive(false);
            Backdrop(ui.pnlPause);
            Backdrop(ui.pnlReborn);
            Backdrop(ui.pnlGameOver);
            var hud = ui.pnlGamePlay;
            hud.txtCombo.transform.SetParent(hud.cvgCombo.transform, false);
            foreach (var fill in new[] { hud.imgOverlayBaseAttack, hud.imgOverlaySkill1, hud.imgOverlaySkill2, hud.playerHealthBar.imgHealthBar, hud.playerHealthBar.imgFadeHealthBar })
                fill.type = UnityEngine.UI.Image.Type.Filled;
            hud.rtfPlayerMark.gameObject.AddComponent<UnityEngine.UI.Image>();
        }

        static T Panel<T>(string name, Transform parent, bool active) where T : Component
        {
            return (T)Wire(UIObject(name, parent, active).AddComponent<T>());
        }

        // A UI child named as each empty field of the panel that holds one (the panel's own m_ components on itself).
        static Component Wire(Component panel)
        {
            foreach (var f in panel.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (f.GetValue(panel) != null || t.IsValueType)
                    continue;
                if (t == typeof(GameObject))
                    f.SetValue(panel, UIObject(f.Name, panel.transform));
                else if (t == typeof(GameObject[]))
                    f.SetValue(panel, Enumerable.Range(0, 3).Select(i => UIObject(f.Name + i, panel.transform)).ToArray());
                else if (t == typeof(Button))
                    f.SetValue(panel, Button(f.Name, panel.transform));
                else if (t == typeof(RectTransform))
                    f.SetValue(panel, UIObject(f.Name, panel.transform).GetComponent<RectTransform>());
                else if (f.Name.StartsWith("m_") && typeof(Component).IsAssignableFrom(t))
                    f.SetValue(panel, panel.gameObject.AddComponent(t));
                else if (typeof(Component).IsAssignableFrom(t))
                    f.SetValue(panel, Wire(UIObject(f.Name, panel.transform).AddComponent(t)));
            }
            return panel;
        }

        static void Pools()
        {
            var pools = Make<PoolManager>("Pools");
            void Add(PoolName pool, PoolKey key, GameObject prefab) =>
                pools.listPoolPrefab.Add(new PoolManager.PoolPrefab { poolName = pool, poolKey = key, prefab = prefab });
            Add(PoolName.PoolAllScene, PoolKey.Efx_Player_ColGround, Effect(PoolKey.Efx_Player_ColGround));
            Add(PoolName.PoolAllScene, PoolKey.Efx_Player_DoubleJump, Effect(PoolKey.Efx_Player_DoubleJump));
            Add(PoolName.PoolItem, PoolKey.Coin, Item(PoolKey.Coin, CollectiblesItemType.CoinItem));
            Add(PoolName.PoolItem, PoolKey.Magnet, Item(PoolKey.Magnet, CollectiblesItemType.MagnetItem));
            Add(PoolName.PoolItem, PoolKey.Shield, Item(PoolKey.Shield, CollectiblesItemType.ShieldItem));
            Add(PoolName.PoolItem, PoolKey.SoulBox, Item(PoolKey.SoulBox, CollectiblesItemType.HealthItem));
            EnemyPools(Add);
        }

        static GameObject Effect(PoolKey key)
        {
            var go = Host.MakePrefab(new GameObject(key.ToString()));
            go.AddComponent<ParticleSystem>();
            var cull = go.AddComponent<CullPoolGameObjectByMessage>();
            cull.cullType = CullGameObject.CullType.DespawnByTime;
            cull.delayDespawnTime = 0.5f;
            cull.poolKey = key;
            return go;
        }

        static GameObject Item(PoolKey key, CollectiblesItemType type)
        {
            var go = Host.MakePrefab(new GameObject(key.ToString()));
            go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/" + key);
            var circle = go.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;
            circle.radius = 0.4f;
            var item = go.AddComponent<CollectibleItem>();
            item.itemType = type;
            item.poolKey = key;
            if (key == PoolKey.Coin)
            {
                var spin = new SpriteAnimator.SprAnimation { name = "spin", fps = 12, frames = Enumerable.Range(0, 6).Select(i => Resources.Load<Sprite>("Sprites/Coin_" + i)).ToArray() };
                go.AddComponent<SpriteAnimator>().allAnimation = new[] { spin };
            }
            var cull = go.AddComponent<CullPoolGameObject>();
            cull.cullType = CullGameObject.CullType.DespawnOnOutOfLeftScreen;
            cull.poolName = PoolName.PoolItem;
            cull.poolKey = key;
            return go;
        }

        static void Ground()
        {
            var ground = Make<GroundController>("Ground");
            ground.spawnPos = new Vector3(-20f, -4f, 0f);
            ground.listGrounds = Enumerable.Range(0, 3).Select(i =>
            {
                var piece = Make<ObjectBounds>("Ground" + i, ground.transform);
                piece.gameObject.layer = groundLayer;
                piece.size = new Vector2(20f, 2f);
                piece.gameObject.AddComponent<BoxCollider2D>().size = piece.size;
                piece.gameObject.AddComponent<SpriteRenderer>();
                return piece;
            }).ToArray();
        }

        static void Parallax()
        {
            var parallax = Make<ParallaxController>("Parallax");
            var follower = new ParallaxFollower { parallaxScales = 0.5f };
            follower.backgrounds = Enumerable.Range(0, 2).Select(i =>
            {
                var bg = Make<ObjectBounds>("Background" + i, parallax.transform);
                bg.size = new Vector2(20f, 9f);
                bg.gameObject.AddComponent<SpriteRenderer>();
                return bg;
            }).ToArray();
            parallax.followers = new[] { follower };
        }

        static PlatformController Platform(PlatformData data, int index)
        {
            var platform = Make<PlatformController>("Platform" + index);
            platform.transform.position = new Vector3(-100f, 0f, 0f);
            platform.gameObject.layer = groundLayer;
            platform.bound = platform.GetComponent<ObjectBounds>();
            platform.bound.size = new Vector2(data.width, 1f);
            var box = platform.gameObject.AddComponent<BoxCollider2D>();
            box.size = platform.bound.size;
            box.offset = new Vector2(data.width / 2f, -0.5f);
            platform.gameObject.AddComponent<EnableAllChildObject>();
            var torch = Make<ParticleSystem>("Torch", platform.transform);
            torch.transform.localPosition = new Vector3(data.width, 0.5f, 0f);
            torch.gameObject.AddComponent<CullGameObject>().cullType = CullGameObject.CullType.DespawnOnOutOfLeftScreen;
            for (int i = 0; i < data.coins.Length; i++)
            {
                var coin = Make<SpawnItemPooling>("CoinPoint" + i, platform.transform);
                coin.transform.localPosition = data.coins[i];
                coin.listItemSpawn = new[] { PoolKey.Coin };
            }
            var enemies = platform.gameObject.AddComponent<SpawnEnemyOnPlatform>();
            enemies.poolEnemy = PoolName.PoolEnemy;
            enemies.listEnemySpawnPos = data.enemies;
            return platform;
        }

        // A portal; it starts hidden (LevelManager shows the one at the zone's end).
        static T Portal<T>() where T : MonoBehaviour
        {
            var portal = Make<T>(typeof(T).Name, null, false);
            portal.gameObject.layer = (int)GameConstant.Layer.Portal;
            portal.transform.position = new Vector3(0f, -1f, 0f);
            var box = portal.gameObject.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            // from below the ground (-3) past the double jump's top (3.8): each jump rises v²/g = 10²/(3 x 9.81),
            // as PlayerController's Translate and the body both move by the jump's velocity
            box.size = new Vector2(1f, 10f);
            Make<SpriteRenderer>("Swirl", portal.transform).gameObject.AddComponent<TransformAutoRotate>();
            portal.gameObject.AddComponent<SoundPlayOnTrigger>().listAudio = Clips("Portal");
            return portal;
        }

        // The run from the portal into the zone: coin columns, then EndBonusZonePortal.
        static void BonusZone(float length)
        {
            for (float x = 15f; x < length - 5f; x += 10f)
            {
                var column = Make<SpawnItemController>("CoinColumn", null);
                column.transform.position = new Vector3(x, 0f, 0f);
                column.poolName = PoolName.PoolItem;
                column.rangePosSpawnY = new Vector2(-2.4f, 1.5f);
                column.poolKeys = new[] { PoolKey.Coin };
                column.objectNumber = 5;
                column.delaySpawnTimeMin = 0.05f;
                column.delaySpawnTimeMax = 0.05f;
            }
            var end = Portal<EndBonusZonePortal>();
            end.transform.position = new Vector3(length, -1f, 0f);
            end.gameObject.SetActive(true);
        }
    }
}
