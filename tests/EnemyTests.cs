using System.Collections.Generic;
using System.Linq;
using CustomMessage;
using CustomPool;
using Example;
using GameScripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Enemies, traps and bosses in the zones built by the example, hit through damage messages as the heroes' skills send them.
    public class EnemyTests : GameTest
    {
        readonly List<GameState> states = new List<GameState>();

        GameController run => GameController.instance;
        Transform player => run.player.transform;
        Image playerBar => GamePlayUIController.instance.pnlGamePlay.playerHealthBar.imgHealthBar;

        void Zone(int scene)
        {
            Start(0);
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, states.Add);
            Host.LoadScene(scene);
            Host.Step();
        }

        T Boss<T>() where T : BaseBoss => Host.Objects.Select(o => o.GetComponent<T>()).First(b => b != null);

        // The boss woken without waiting for the waves, then past its appearance.
        T AwakeBoss<T>() where T : BaseBoss
        {
            MessageManager.Broadcast(MessageName.GameStateChange, GameState.AwakeBoss);
            Do("wait 2.5");
            return Boss<T>();
        }

        Transform Spawn(PoolName pool, PoolKey key, float ahead)
        {
            return PoolManager.GetPool(pool).Spawn(key, player.position + new Vector3(ahead, 0f, 0f), true);
        }

        // A skill's explosion: a damage message to the enemies around a point.
        static void Hit(Vector3 at, int damage)
        {
            var go = new GameObject("Hit");
            go.SetActive(false);
            go.transform.position = at;
            var hit = go.AddComponent<SendExplosionDamageMessage>();
            hit.messageName = DamageMessageType.EnemyTakenDamage;
            hit.damage = damage;
            hit.radius = 0.5f;
            hit.damageEffectLayerMask = 1 << (int)GameConstant.Layer.Enemy;
            go.SetActive(true);
            Object.Destroy(go);
        }

        void WaitFor(GameState state, int seconds)
        {
            for (int i = 0; i < seconds * 10 && !states.Contains(state); i++)
                Do("wait 0.1");
            Assert.Contains(state, states);
        }

        #region Jobs

        [Fact]
        public void EnemiesOnThePlatformsHurtThePlayerAndAHitToDeathCountsTheKillAndTheComboThenTheyGoBackToTheirPool()
        {
            Zone(3);
            Do("wait 6");
            Assert.Contains(Host.Objects, o => o.activeSelf && o.GetComponent<NormalEnemy>() != null && o.transform.position.y == -0.5f);

            var unit = Spawn(PoolName.PoolEnemy, PoolKey.EnemyUnit, 2f);
            Do("wait 1");
            Assert.Equal(0.8f, playerBar.fillAmount, 3);

            Hit(unit.position, 1);
            var trap = Spawn(PoolName.PoolEnemy, PoolKey.EnemyTrap, 6f);
            Hit(trap.position, 1);
            Assert.True(trap.gameObject.activeSelf);
            Hit(trap.position, 1);
            Do("wait 0.1");
            Assert.False(unit.gameObject.activeSelf);
            Assert.False(trap.gameObject.activeSelf);
            Assert.Equal(1, run.unitKillCount);
            Assert.Equal(1, run.trapKillCount);
            Assert.Equal(2, run.combo);
            Assert.Equal("2", Commands.Find("txtCombo").GetComponent<Text>().text);
            Assert.Same(unit, Spawn(PoolName.PoolEnemy, PoolKey.EnemyUnit, 20f));
        }

        [Theory]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        public void EachBossAppearsOnAwakeBossAttacksIsHurtDiesAndOpensThePortal(int zone)
        {
            Zone(zone);
            var boss = Boss<BaseBoss>();
            Assert.False(boss.gameObject.activeSelf);
            WaitFor(GameState.AwakeBoss, 90);
            Assert.True(boss.gameObject.activeSelf);
            WaitFor(GameState.StartBossBattle, 3);
            Assert.True(boss.healthBar.gameObject.activeSelf);

            for (int i = 0; i < 150 && playerBar.fillAmount == 1f; i++)
                Do("wait 0.1");
            Assert.True(playerBar.fillAmount < 1f);

            int origin = boss.GetComponent<EnemyHealth>().originHealth;
            Hit(boss.transform.position, 1);
            Assert.Equal((origin - 1f) / origin, boss.healthBar.imgHealthBar.fillAmount, 3);
            Hit(boss.transform.position, 100);
            Assert.Equal(GameState.KilledBoss, states.Last());
            Assert.Equal(1, run.bossKillCount);
            Do("wait 3.1");
            Assert.Contains(GameState.BossExplose, states);
            Assert.True(boss == null);
            Do("wait 8");
            Assert.Contains(GameState.ClearStage, states);
            Assert.Contains(GameState.SwitchStage, states);
            Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
        }

        #endregion

        #region Rules

        [Fact]
        public void AnAppearingBossAndADeadEnemyTakeNoHit()
        {
            Zone(3);
            MessageManager.Broadcast(MessageName.GameStateChange, GameState.AwakeBoss);
            var health = Boss<BossHorseMan>().GetComponent<EnemyHealth>();
            Assert.True(health.isImmuneDamage);
            Assert.False(health.TakenDamage(1));
            Do("wait 2.5");
            Assert.True(health.TakenDamage(1));

            var unit = Spawn(PoolName.PoolEnemy, PoolKey.EnemyUnit, 20f).GetComponent<EnemyHealth>();
            Assert.True(unit.TakenDamage(1));
            Assert.False(unit.TakenDamage(1));
            Assert.Equal(1, run.unitKillCount);
            Assert.Equal(1, run.combo);
        }

        [Fact]
        public void AShieldedPlayerIsNotHurtByAnEnemyOrABossProjectile()
        {
            Zone(3);
            Do("wait 1");
            Spawn(PoolName.PoolItem, PoolKey.Shield, 1f);
            Do("wait 0.5");
            Spawn(PoolName.PoolEnemy, PoolKey.EnemyUnit, 2f);
            Spawn(PoolName.PoolEnemy, PoolKey.HorseManBossSkill1, 6f).position += new Vector3(0f, 0.7f, 0f);
            Do("wait 1.5");
            Assert.Equal(1f, playerBar.fillAmount);
        }

        [Fact]
        public void LilithThrowsMoreProjectilesAsHerHealthFalls()
        {
            Zone(4);
            Do("wait 1");
            Spawn(PoolName.PoolItem, PoolKey.Shield, 1f);
            var lilith = AwakeBoss<BossLilith>();
            Assert.Equal(5, lilith.numberProjectileRangeAttackType1);
            lilith.GetComponent<EnemyHealth>().TakenDamage(14);
            Assert.Equal(8, lilith.numberProjectileRangeAttackType1);

            lilith.fsm.ChangeState(lilith.stateRangeAttack1);
            var active = new HashSet<BossLilithSkill1>();
            int thrown = 0;
            for (int i = 0; i < 60; i++)
            {
                Do("wait 0.05");
                var now = Object.FindObjectsOfType<BossLilithSkill1>();
                thrown += now.Count(p => !active.Contains(p));
                active = new HashSet<BossLilithSkill1>(now);
            }
            Assert.Equal(8, thrown);
        }

        [Fact]
        public void LilithIsHurtByHerProjectileTheHeroStrikesBack()
        {
            Zone(4);
            var lilith = AwakeBoss<BossLilith>();
            var attack = run.player.GetComponent<SkillSystem>().baseAttackCollider;
            Do("click btBaseAttack");
            while (!attack.activeSelf)
                Host.Step();
            var projectile = Spawn(PoolName.PoolEnemy, PoolKey.LilithSkill1, 2f);
            projectile.position += new Vector3(0f, 1.8f, 0f);
            Do("wait 2");
            Assert.False(projectile.gameObject.activeSelf);
            Assert.Equal(0.95f, lilith.healthBar.imgHealthBar.fillAmount, 3);
        }

        [Fact]
        public void ABossOfTypeASwitchesAttackAfterTwoOfAKind()
        {
            Zone(3);
            var boss = AwakeBoss<BossTypeA>();
            var melee = new List<bool>();
            for (int i = 0; i < 20; i++)
            {
                boss.MakeAttack();
                melee.Add(boss.fsm.nextState == boss.moveForwardState);
            }
            Assert.Contains(true, melee);
            Assert.Contains(false, melee);
            Assert.DoesNotContain(Enumerable.Range(0, 18), i => melee[i] == melee[i + 1] && melee[i + 1] == melee[i + 2]);
        }

        #endregion
    }
}
