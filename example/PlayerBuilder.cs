// The player of each hero, as its prefab holds it: body, collider, skeleton, sound, health, items
// and status effects, with the hero's skill system and the skill objects it drives.
using System;
using System.Linq;
using GameScripts;
using Spine.Unity;
using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        public const int groundLayer = 8;

        static GameObject[] _playerPrefabs;

        // The heroes' player prefabs, in PlayerName's order; assets, so made once.
        static GameObject[] PlayerPrefabs()
        {
            if (_playerPrefabs == null || _playerPrefabs[0] == null)
                _playerPrefabs = Enum.GetValues(typeof(PlayerName)).Cast<PlayerName>().Select(hero =>
                {
                    var root = Host.MakePrefab(new GameObject(hero.ToString()));
                    Player(hero, root.transform);
                    return root;
                }).ToArray();
            return _playerPrefabs;
        }

        static PlayerController Player(PlayerName hero, Transform parent)
        {
            var data = Resources.Load<HeroData>("Heroes/" + hero);
            var go = Make("Player", parent);
            go.layer = (int)GameConstant.Layer.Player;
            go.AddComponent<Rigidbody2D>().gravityScale = 3f;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(0.8f, 1.5f);
            box.offset = new Vector2(0f, 0.75f);

            var skeleton = Make<SkeletonAnimation>("Skeleton", go.transform);
            skeleton.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            foreach (var a in data.animations)
                skeleton.skeletonDataAsset.AddAnimation(a.name, a.duration, a.events.Select(e => (e.name, e.time)).ToArray());

            var sound = go.AddComponent<PlayerSound>();
            sound.listAudio = Clips("PlayerDie", "PlayerDieLoop", "PlayerHurt", "PlayerJump", "PlayerGrounding", "ItemCollect", "CoinCollect", "PlayerRun");
            sound.clipBaseAttack = Clips(hero + "Attack");

            var status = go.AddComponent<PlayerStatusEffect>();
            status.gojMagetTrigger = Make("MagnetTrigger", go.transform);
            var magnet = status.gojMagetTrigger.AddComponent<CircleCollider2D>();
            magnet.isTrigger = true;
            magnet.radius = 4f;
            status.gojItemProtectEfx = Make("ItemProtectEfx", go.transform);

            var player = go.AddComponent<PlayerController>();
            player.playerSound = sound;
            player.skeletonAnimation = skeleton;
            player.groundLayerMask = 1 << groundLayer;
            player.jumpVelocity = data.jumpVelocity;
            player.doubleJumpVelocity = data.doubleJumpVelocity;
            player.baseAttackAnimationName = data.baseAttackAnimationName;
            player.deathAnimationName = data.deathAnimationName;
            player.ptcDustRun = Make<ParticleSystem>("DustRun", parent);
            var dust = player.ptcDustRun.gameObject.AddComponent<FollowMovement>();
            dust.target = go.transform;
            dust.distanceOffset = 0.5f;

            var health = go.AddComponent<PlayerHealth>();
            health.playerController = player;
            health.playerStatus = status;
            health.ptcsHurtBlood = Make<ParticleSystem>("HurtBlood", go.transform);
            health.ptcsDeadBlood = Make<ParticleSystem>("DeadBlood", go.transform);

            var items = go.AddComponent<PlayerItemCollect>();
            items.playerStatusEffect = status;
            items.playerHealth = health;
            items.playerSound = sound;
            items.ptsEfxCollectItem = Make<ParticleSystem>("EfxCollectItem", go.transform);
            Hero(hero, player, parent);
            return player;
        }

        static AudioClip[] Clips(params string[] names) => names.Select(n => Resources.Load<AudioClip>("Sounds/" + n)).ToArray();
    }
}
