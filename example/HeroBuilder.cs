// Each hero's skill system and skill objects, as the hero's prefab holds them: the base attack's
// collider, the skill objects (those that move on their own under the run's controller) and the
// skeleton data of those that play animations. The skill data is the one the menus upgrade.
using System.Linq;
using DigitalRuby.LightningBolt;
using GameScripts;
using Spine.Unity;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        const int enemyMask = 1 << (int)GameConstant.Layer.Enemy;

        static void Hero(PlayerName hero, PlayerController player, Transform parent)
        {
            SkillSystem system;
            switch (hero)
            {
                case PlayerName.Edger: system = Edger(player, parent); break;
                case PlayerName.Thor: system = Thor(player, parent); break;
                case PlayerName.Kenshin: system = Kenshin(player, parent); break;
                case PlayerName.Worgen: system = Worgen(player, parent); break;
                default: system = Raven(player, parent); break;
            }
            system.skillData = Resources.Load<SkillData>("SkillData/SkillData_" + (int)hero);
            system.playerController = player;
            system.playerHealth = player.GetComponent<PlayerHealth>();
            system.playerStatus = player.GetComponent<PlayerStatusEffect>();
            system.endSkillEfx = Efx("EndSkillEfx");
            system.baseAttackCollider = Make("BaseAttack", player.transform, false);
            // an obstacle to the projectiles it strikes: BossLilithSkill1 turns back from it
            system.baseAttackCollider.layer = (int)GameConstant.Layer.Obstacle;
            Trigger(system.baseAttackCollider, new Vector2(2f, 1.6f), new Vector2(1.2f, 0.8f));
            system.baseAttackCollider.AddComponent<PlayerBaseAttackMessage>();
        }

        static SkillSystem Raven(PlayerController player, Transform parent)
        {
            var system = player.gameObject.AddComponent<Char1SkillSystem>();
            system.skill1Aura = Make<Char1Skill1>("Skill1Aura", player.transform, false);
            Trigger(system.skill1Aura.gameObject, new Vector2(3f, 2.5f), new Vector2(0.5f, 1f));

            var ship = Body("Skill2Ship", parent, false);
            Trigger(ship, new Vector2(3f, 1.5f), new Vector2(0f, 0.75f));
            system.skill2Ship = ship.AddComponent<RavenSkill2>();
            system.skill2Ship.spawnTime = 0.5f;
            system.skill2Ship.ptcsEfxSpawn = Make<ParticleSystem>("EfxSpawn", ship.transform);
            system.skill2Ship.ptcsEfxMoveDust = Make<ParticleSystem>("EfxMoveDust", ship.transform);
            system.skill2Ship.skeletonAnimation = Skeleton("Skeleton", ship.transform, "appear 0.5", "move 0.6");

            var meteor = Host.MakePrefab(new GameObject("Skill2Meteor"));
            meteor.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var skill2 = meteor.AddComponent<Char1Skill2>();
            skill2.moveSpeed = 15f;
            skill2.localPosYStopMove = -2.5f;
            skill2.trail = meteor.AddComponent<TrailRenderer>();
            skill2.ptcsExplosion = Make<ParticleSystem>("EfxExplosion", meteor.transform);
            skill2.colDmg = EnemyDamage(Make("Damage", meteor.transform), new Vector2(1f, 1f));
            skill2.colExplosion = EnemyDamage(Make("Explosion", meteor.transform), new Vector2(4f, 2f));
            system.prefabSkill2Meteor = skill2;
            return system;
        }

        static SkillSystem Edger(PlayerController player, Transform parent)
        {
            var system = player.gameObject.AddComponent<EdgerSkillSystem>();
            system.skill1Flash = Flash("Skill1Flash", parent);
            system.skill2Flash = Flash("Skill2Flash", parent);
            return system;
        }

        static EdgerSkill3 Flash(string name, Transform parent)
        {
            var go = Body(name, parent, false);
            EnemyDamage(go, new Vector2(1f, 1.5f));
            var flash = go.AddComponent<EdgerSkill3>();
            flash.m_rigidBody2D = go.GetComponent<Rigidbody2D>();
            flash.targetLayer = enemyMask;
            return flash;
        }

        static SkillSystem Thor(PlayerController player, Transform parent)
        {
            var system = player.gameObject.AddComponent<ThorSkillSystem>();
            var hand = Make("LightningPoint", player.transform).transform;
            hand.localPosition = new Vector3(0.5f, 1f, 0f);

            var lightning = Make("Skill1Lightning", player.transform, false);
            lightning.AddComponent<LineRenderer>();
            system.skill1Lightning = lightning.AddComponent<Char2Skill1>();
            system.skill1Lightning.lightninngBolt = lightning.AddComponent<LightningBoltScript>();
            system.skill1Lightning.tfStartLightningPoint = hand;
            system.skill1Lightning.prefabEfxLightingBolt = Efx("EfxLightningPoint");

            var bolt = Make("Skill1Bolt", player.transform, false);
            system.skill1Bolt = bolt.AddComponent<ZeusSkill1>();
            system.skill1Bolt.lightninngBolt = bolt.AddComponent<LightningBoltScript>();
            system.skill1Bolt.targetLayer = enemyMask;
            system.skill1Bolt.sendDamage = bolt.AddComponent<DamageMessage>();

            var cloud = Make("Skill2Cloud", parent, false);
            cloud.AddComponent<LineRenderer>();
            system.skill2Cloud = cloud.AddComponent<Char2Skill2>();
            system.skill2Cloud.lightingBolt = cloud.AddComponent<LightningBoltScript>();
            system.skill2Cloud.tfCloud1 = Make("Cloud", cloud.transform).transform;
            system.skill2Cloud.tfStartLightningPoint = Make("LightningPoint", system.skill2Cloud.tfCloud1).transform;
            system.skill2Cloud.detectSize = new Vector2(10f, 6f);
            system.skill2Cloud.detectOffset = new Vector2(2f, -4f);
            system.skill2Cloud.prefabEfxLightingBolt = Efx("EfxLightningPoint");
            return system;
        }

        static SkillSystem Kenshin(PlayerController player, Transform parent)
        {
            var system = player.gameObject.AddComponent<KenshinSkillSystem>();
            var data = Resources.Load<HeroData>("Heroes/" + PlayerName.Kenshin);
            var go = Body("Skill1Clone", parent, true, 3f);
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.8f, 1.5f);
            box.offset = new Vector2(0f, 0.75f);
            var clone = go.AddComponent<DominoSkill1>();
            Runner(clone, player, Skeleton("Skeleton", go.transform, "attackSkill1 0.5 eventAttackSkill2@0.25"));
            foreach (var a in data.animations)
                clone.skeletonAnimation.skeletonDataAsset.AddAnimation(a.name, a.duration, a.events.Select(e => (e.name, e.time)).ToArray());
            clone.baseAttackAnimationName = data.baseAttackAnimationName;
            clone.itemCollect = go.AddComponent<HelpPlayerItemCollect>();
            clone.efxSpawnAndDeathPrefab = Make<ParticleSystem>("EfxSpawnAndDeath", go.transform);
            var efx = clone.efxSpawnAndDeathPrefab.main;
            efx.loop = false;
            efx.duration = 0.5f;
            clone.baseAttackCollider = Make("BaseAttack", go.transform, false);
            EnemyDamage(clone.baseAttackCollider, new Vector2(2f, 1.6f)).offset = new Vector2(1.2f, 0.8f);
            clone.spawnSkill2Point = Make("Skill2Point", go.transform).transform;
            clone.spawnSkill2Point.localPosition = new Vector3(0.5f, 1f, 0f);

            var dart = Host.MakePrefab(new GameObject("Skill2Dart"));
            dart.AddComponent<Rigidbody2D>().gravityScale = 0f;
            dart.AddComponent<TrailRenderer>();
            clone.prefabSkill2 = dart.AddComponent<DominoSkill2>();
            clone.prefabSkill2.m_rigidBody2d = dart.GetComponent<Rigidbody2D>();
            clone.prefabSkill2.damageMessage = EnemyDamage(dart, new Vector2(0.5f, 0.5f)).GetComponent<SendTriggerDamageMessage>();
            clone.prefabSkill2.moveSpeed = 15f;
            system.skill1Clone = clone;

            var shuriken = Body("Skill2Shuriken", parent, false);
            system.skill2Shuriken = shuriken.AddComponent<DominoSkillTemp>();
            system.skill2Shuriken.m_rigidBody2D = shuriken.GetComponent<Rigidbody2D>();
            system.skill2Shuriken.targetLayer = enemyMask;
            system.skill2Shuriken.sendDamage = EnemyDamage(shuriken, new Vector2(0.6f, 0.6f)).GetComponent<SendTriggerDamageMessage>();
            return system;
        }

        static SkillSystem Worgen(PlayerController player, Transform parent)
        {
            var system = player.gameObject.AddComponent<WorgenSkillSystem>();
            system.skill1Rage = player.gameObject.AddComponent<WorgenSkill1>();
            system.skill1Rage.enabled = false;
            var rage = Skeleton("RageSkeleton", player.transform, "Run 0.5", "Jump 0.5", "DoubleJump 0.4", "Fall 0.5", "animSkill1 0.6", "animationMeleeAttack 0.4 eventAttack@0.2");
            rage.gameObject.SetActive(false);
            Runner(system.skill1Rage, player, rage);

            var skillData = Resources.Load<SkillData>("SkillData/SkillData_" + (int)PlayerName.Worgen);
            system.skill2Feast = Enumerable.Range(0, skillData.skill2.upgradeInfo.Max(u => u.addtionalDataInt1)).Select(i =>
            {
                var go = Body("Skill2Wolf" + i, parent, true, 3f);
                var box = go.AddComponent<BoxCollider2D>();
                box.size = new Vector2(1.2f, 1f);
                box.offset = new Vector2(0f, 0.5f);
                Trigger(go, new Vector2(1.4f, 1f), new Vector2(0.2f, 0.5f));
                var wolf = go.AddComponent<WorgenSkill2>();
                Runner(wolf, player, Skeleton("Skeleton", go.transform, "Run 0.5", "Jump 0.5", "DoubleJump 0.4", "Fall 0.5"));
                wolf.damageMessage = go.AddComponent<DamageMessage>();
                wolf.frontOffsetX = 3f;
                wolf.backOffsetX = 3f;
                wolf.prefabEfxDespawn = Host.MakePrefab(new GameObject("EfxWolfDespawn")).AddComponent<ParticleSystem>();
                return wolf;
            }).ToArray();
            return system;
        }

        #region Parts

        static void Runner(BaseCharacterController runner, PlayerController player, SkeletonAnimation skeleton)
        {
            runner.skeletonAnimation = skeleton;
            runner.groundLayerMask = player.groundLayerMask;
            runner.jumpVelocity = player.jumpVelocity;
            runner.doubleJumpVelocity = player.doubleJumpVelocity;
        }

        static GameObject Body(string name, Transform parent, bool active, float gravityScale = 0f)
        {
            var go = Make(name, parent, active);
            go.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
            return go;
        }

        static BoxCollider2D Trigger(GameObject go, Vector2 size, Vector2 offset)
        {
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = size;
            box.offset = offset;
            return box;
        }

        // A trigger that damages the enemies it meets.
        static BoxCollider2D EnemyDamage(GameObject go, Vector2 size)
        {
            go.AddComponent<SendTriggerDamageMessage>().messageName = DamageMessageType.EnemyTakenDamage;
            return Trigger(go, size, Vector2.zero);
        }

        static Transform Efx(string name)
        {
            var go = Host.MakePrefab(new GameObject(name));
            go.AddComponent<ParticleSystem>();
            return go.transform;
        }

        // A skeleton with its animations, each "name duration [event@time ...]".
        static SkeletonAnimation Skeleton(string name, Transform parent, params string[] animations)
        {
            var skeleton = Make<SkeletonAnimation>(name, parent);
            skeleton.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            foreach (var a in animations.Select(a => a.Split(' ')))
                skeleton.skeletonDataAsset.AddAnimation(a[0], Number(a[1]),
                    a.Skip(2).Select(e => e.Split('@')).Select(e => (e[0], Number(e[1]))).ToArray());
            return skeleton;
        }

        static float Number(string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

        #endregion
    }
}
