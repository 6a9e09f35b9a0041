// The zones' enemies as their prefabs hold them: the enemies and traps that SpawnEnemyOnPlatform
// places on the platforms, each zone's boss with its skeleton data (as an exported skeleton holds
// it), and the bosses' projectiles and effects for the pools.
using System;
using System.Reflection;
using CustomPool;
using GameScripts;
using Spine.Unity;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        static readonly (string name, float duration, (string, float)[] events)[] bossAnimations =
        {
            ("appear", 2f, new (string, float)[0]), ("idle", 1f, new (string, float)[0]), ("hurt", 0.3f, new (string, float)[0]),
            ("gonna_die", 1.5f, new (string, float)[0]), ("death", 1.5f, new (string, float)[0]),
            ("meleAttack", 0.8f, new[] { ("eventAttack", 0.45f) }), ("rangeAttack", 1f, new[] { ("eventAttack", 0.5f) }),
            ("ready", 0.6f, new (string, float)[0]),
            ("rangeAttack1_1", 0.5f, new (string, float)[0]), ("rangeAttack1_2", 0.3f, new[] { ("eventAttack", 0.15f) }),
            ("rangeAttack1_3", 0.5f, new (string, float)[0]), ("rangeAttack2", 1f, new[] { ("eventAttack", 0.5f) }),
        };

        // The enemies, the bosses' projectiles and their effects, for the zone's pools.
        static void EnemyPools(Action<PoolName, PoolKey, GameObject> add)
        {
            add(PoolName.PoolEnemy, PoolKey.EnemyUnit, Enemy(PoolKey.EnemyUnit, EnemyHealth.EnemyType.Unit, 1));
            var trap = Enemy(PoolKey.EnemyTrap, EnemyHealth.EnemyType.Trap, 2);
            var bob = trap.AddComponent<PingPongMovement>();
            bob.moveDirection = PingPongMovement.MoveDirection.Vertical;
            bob.m_Velocity = new Vector2(0f, 1.5f);
            add(PoolName.PoolEnemy, PoolKey.EnemyTrap, trap);

            var horseManSkill = Projectile(PoolKey.HorseManBossSkill1, CullGameObject.CullType.DespawnOnOutOfLeftScreen);
            horseManSkill.AddComponent<ProjectileSpeed>().velocity = new Vector2(-8f, 0f);
            horseManSkill.AddComponent<DestroyOnRestartGame>();
            add(PoolName.PoolEnemy, PoolKey.HorseManBossSkill1, horseManSkill);

            var lilithSkill1 = Host.MakePrefab(new GameObject(PoolKey.LilithSkill1.ToString()));
            lilithSkill1.AddComponent<CircleCollider2D>().isTrigger = true;
            lilithSkill1.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var skill1 = lilithSkill1.AddComponent<BossLilithSkill1>();
            // faster than the run (up to 10 in Zone4), so that one the hero turns back catches her up
            skill1.velocity = new Vector2(-14f, 0f);
            skill1.damage = 1;
            skill1.cullOffsetX = 4f;
            skill1.poolName = PoolName.PoolEnemy;
            skill1.poolKey = PoolKey.LilithSkill1;
            add(PoolName.PoolEnemy, PoolKey.LilithSkill1, lilithSkill1);

            var lilithSkill2 = Projectile(PoolKey.LilithSkill2, CullGameObject.CullType.DespawnByTime);
            lilithSkill2.GetComponent<CullPoolGameObject>().delayDespawnTime = 3f;
            lilithSkill2.AddComponent<ProjectileSpeedAutoTargetPlayer>().speed = 7f;
            add(PoolName.PoolEnemy, PoolKey.LilithSkill2, lilithSkill2);

            foreach (var key in new[] { PoolKey.Efx_HorseMan_Die, PoolKey.Efx_Medusa_Die })
                add(PoolName.PoolEfx, key, Effect(key));
        }

        // An enemy or a trap standing on a platform: it hurts the player it touches.
        static GameObject Enemy(PoolKey key, EnemyHealth.EnemyType type, int health)
        {
            var go = Host.MakePrefab(new GameObject(key.ToString()));
            go.layer = (int)GameConstant.Layer.Enemy;
            go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/" + key);
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.8f, 1.2f);
            box.offset = new Vector2(0f, 0.6f);
            var damage = go.AddComponent<SendTriggerDamageMessage>();
            damage.messageName = DamageMessageType.PlayerTakenDamage;
            damage.damage = 1;
            var enemyHealth = go.AddComponent<EnemyHealth>();
            enemyHealth.enemyType = type;
            enemyHealth.originHealth = health;
            enemyHealth.poolName = PoolName.PoolEnemy;
            enemyHealth.poolKey = key;
            var enemy = go.AddComponent<NormalEnemy>();
            enemy.soundPlay = go.AddComponent<SoundPlay>();
            enemy.soundPlay.listAudio = Clips(key + "Die");
            enemyHealth.baseEnemy = enemy;
            SetField(enemy, "health", enemyHealth);
            var cull = go.AddComponent<CullPoolGameObject>();
            cull.cullType = CullGameObject.CullType.DespawnOnOutOfLeftScreen;
            cull.poolName = PoolName.PoolEnemy;
            cull.poolKey = key;
            return go;
        }

        // A boss's projectile that hurts the player it touches.
        static GameObject Projectile(PoolKey key, CullGameObject.CullType cullType)
        {
            var go = Host.MakePrefab(new GameObject(key.ToString()));
            go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/" + key);
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(0.8f, 0.5f);
            go.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var damage = go.AddComponent<SendTriggerDamageMessage>();
            damage.messageName = DamageMessageType.PlayerTakenDamage;
            damage.damage = 1;
            var cull = go.AddComponent<CullPoolGameObject>();
            cull.cullType = cullType;
            cull.poolName = PoolName.PoolEnemy;
            cull.poolKey = key;
            return go;
        }

        // The zone's boss prefab: HorseMan, Lilith, Medusa, then Lilith again; none in the tutorial.
        static GameObject BossPrefab(string zone)
        {
            switch (zone)
            {
                case "Zone1": return HorseMan();
                case "Zone2": return Lilith();
                case "Zone3": return Medusa();
                case "Zone4": return Lilith();
                default: return null;
            }
        }

        static GameObject HorseMan()
        {
            var boss = Boss<BossHorseMan>("BossHorseMan", 20, new Vector2(-3f, -3f));
            boss.offsetRangeAttackPosY = -3f;
            boss.damageObjectSpawnPoint = Make("DamageObjectSpawnPoint", boss.transform).transform;
            boss.damageObjectSpawnPoint.localPosition = new Vector3(-1f, 0.8f, 0f);
            return boss.gameObject;
        }

        static GameObject Medusa()
        {
            var boss = Boss<BossMedusa>("BossMedusa", 25, new Vector2(-3f, -3f));
            boss.offsetRangeAttackPosY = -3f;
            boss.rangeAttackLazer1 = Make<LineRenderer>("Lazer1", boss.transform);
            boss.rangeAttackLazer1.transform.localPosition = new Vector3(-0.6f, 0.9f, 0f);
            boss.rangeAttackLazer2 = Make<LineRenderer>("Lazer2", boss.transform);
            boss.rangeAttackLazer2.transform.localPosition = new Vector3(-0.6f, 1f, 0f);
            boss.efxHitPlayer = Make<ParticleSystem>("EfxHitPlayer", boss.transform);
            return boss.gameObject;
        }

        static GameObject Lilith()
        {
            var boss = Boss<BossLilith>("BossLilith", 20, new Vector2(-1.8f, -1f));
            boss.offsetSpawnPos = new Vector2(3f, 1f);
            boss.damageObjectSpawnPoint = Make("DamageObjectSpawnPoint", boss.transform).transform;
            boss.damageObjectSpawnPoint.localPosition = new Vector3(-0.8f, 0.2f, 0f);
            boss.listRangeOffsetYAttackSkill1 = new[] { new Vector2(-2.6f, -2.2f), new Vector2(-1.4f, -1f) };
            return boss.gameObject;
        }

        // What every boss holds: body, health, sound, skeleton, blood, health bar, its melee hit.
        static T Boss<T>(string name, int health, Vector2 rangeIdlePosY) where T : BaseBoss
        {
            var go = Host.MakePrefab(new GameObject(name));
            go.layer = (int)GameConstant.Layer.Enemy;
            var body = go.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(1.6f, 2.4f);
            box.offset = new Vector2(0f, 1.2f);
            var enemyHealth = go.AddComponent<EnemyHealth>();
            enemyHealth.enemyType = EnemyHealth.EnemyType.Boss;
            enemyHealth.originHealth = health;
            var sound = go.AddComponent<BossSound>();
            sound.listAudio = Clips("BossHurt", "BossMeleAttack");
            sound.listClipSkillAttack = Clips(name + "Skill1", name + "Skill2");

            var skeleton = Make<SkeletonAnimation>("Skeleton", go.transform);
            skeleton.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            foreach (var a in bossAnimations)
                skeleton.skeletonDataAsset.AddAnimation(a.name, a.duration, a.events);

            var bar = Make<HealthBar>("HealthBar", go.transform);
            bar.transform.localPosition = new Vector3(0f, 2.8f, 0f);
            bar.imgHealthBar = Image("Fill", bar.transform);
            bar.imgHealthBar.type = UnityEngine.UI.Image.Type.Filled;

            var boss = go.AddComponent<T>();
            boss.soundPlay = sound;
            boss.skeletonAnimation = skeleton;
            boss.efxBloodHurt = Make<ParticleSystem>("EfxBloodHurt", go.transform);
            boss.healthBar = bar;
            boss.moveSpeed = new BossSpeed();
            boss.offsetSpawnPos = new Vector2(3f, rangeIdlePosY.x);
            boss.rangeOffsetIdlePosX = new Vector2(-4f, -2.5f);
            boss.rangeOffsetIdlePosY = rangeIdlePosY;
            boss.meleAttackOffsetX = 1.8f;
            boss.meleAttackOffsetY = 0f;
            enemyHealth.baseEnemy = boss;
            SetField(boss, "health", enemyHealth);
            SetField(boss, "m_Rigidbody2D", body);

            if (boss is BossTypeA typeA)
            {
                var hit = Make("MeleAttackDamage", go.transform);
                hit.transform.localPosition = new Vector3(-1f, 1f, 0f);
                var damage = hit.AddComponent<SendExplosionDamageMessage>();
                damage.messageName = DamageMessageType.PlayerTakenDamage;
                damage.damage = 1;
                damage.radius = 1.2f;
                damage.damageEffectLayerMask = 1 << (int)GameConstant.Layer.Player;
                typeA.meleAttackDamageObject = hit;
            }
            return boss;
        }

        // An inspector value the component keeps in a protected serialized field.
        static void SetField(object target, string field, object value)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
        }
    }
}
