using System;
using System.Collections.Generic;
using System.Linq;
using CustomMessage;
using Example;
using GameScripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Job 16: each hero chosen in the menu and played in Zone1 with the HUD's attack and skill buttons.
    public class HeroTests : GameTest
    {
        // What touched the enemy.
        class Hits : MonoBehaviour
        {
            public readonly List<string> names = new List<string>();

            void OnTriggerEnter2D(Collider2D other) => names.Add(other.name);
        }

        PlayerController player => GameController.instance.player;
        SkillSystem system => player.GetComponent<SkillSystem>();
        GameObject endSkillEfx => player.transform.Find("EndSkillEfx(Clone)").gameObject;

        static Button Bt(string name) => Commands.Find(name).GetComponent<Button>();
        static float Overlay(string name) => Commands.Find(name).GetComponent<Image>().fillAmount;

        void Play(PlayerName hero)
        {
            PlayerPrefs.SetInt("tutorialStep", (int)TutorialStep.Completed);
            PlayerPrefManager.SetUnlockedPlayer(hero, true);
            Start();
            Do("click btExitLoginBonus", "click btTapToPlay", "wait 2.5", "toggle tgHero" + (int)hero + " on", "click btFight", "click btStartFight", "wait 0.1",
               "click btNext", "click btNext", "click btNext", "wait 1.5");
            Assert.Equal(3, Host.activeScene);
        }

        // A plain enemy a little ahead of the player, at his height.
        Hits Enemy(float ahead = 1.5f)
        {
            var enemy = new GameObject("Enemy") { layer = (int)GameConstant.Layer.Enemy };
            enemy.transform.position = player.transform.position + new Vector3(ahead, 0f, 0f);
            var box = enemy.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1f, 1.5f);
            box.offset = new Vector2(0f, 0.75f);
            enemy.AddComponent<EnemyHealth>();
            return enemy.AddComponent<Hits>();
        }

        // The base attack meets the enemy; each hit the enemy takes gives 10 mana (a tenth of skill 1's cost) on top of 2 a second.
        void BaseAttackHitsAndRestoresMana()
        {
            Do("wait 0.5");
            float mana = Overlay("imgOverlaySkill1");
            Assert.True(mana < 0.9f);
            var enemy = Enemy();
            int taken = 0;
            enemy.GetComponent<EnemyHealth>().changeHealth += (current, origin) => taken++;
            Do("click btBaseAttack", "wait 0.5");
            Assert.Contains("BaseAttack", enemy.names);
            Assert.Equal(mana + 0.01f + 0.1f * taken, Overlay("imgOverlaySkill1"), 2);
        }

        // The skill starts when its button is clicked with full mana (shows, after a while), and ends (the end-of-skill flash) after its duration.
        void Skill(int index, Func<bool> shows, float after = 0.6f)
        {
            string bt = "btSkill" + index;
            float duration = index == 1 ? system.skillData.skill1.duration : system.skillData.skill2.duration;
            Assert.True(Bt(bt).interactable);
            float start = Time.time;
            Do("click " + bt, $"wait {after}");
            Assert.False(Bt(bt).interactable);
            Assert.True(shows());
            Do($"wait {start + duration - 0.2f - Time.time}");
            Assert.False(endSkillEfx.activeSelf);
            Do("wait 0.3");
            Assert.True(endSkillEfx.activeSelf);
        }

        #region Job 16: one per hero

        [Fact]
        public void RavenWearsTheBladeAuraThenRidesTheShipUnderMeteors()
        {
            Play(PlayerName.Raven);
            var raven = (Char1SkillSystem)system;
            var enemy = Enemy(3f);
            Skill(1, () => raven.skill1Aura.gameObject.activeSelf && enemy.names.Contains("Skill1Aura"));
            Assert.False(raven.skill1Aura.gameObject.activeSelf);

            Skill(2, () => raven.skill2Ship.gameObject.activeSelf && player.currentSpeed == 2 * GameController.instance.gameSpeed
                           && UnityEngine.Object.FindObjectsOfType<Char1Skill2>().Length == 1);
            Do("wait 2");
            Assert.False(raven.skill2Ship.gameObject.activeSelf);
            Assert.Equal(GameController.instance.gameSpeed, player.currentSpeed);
            BaseAttackHitsAndRestoresMana();
        }

        [Fact]
        public void EveryEnemyInRavensAuraTakesItsDamageEachSecond()
        {
            Play(PlayerName.Raven);
            var taken = new int[2];
            for (int i = 0; i < 2; i++)
            {
                int index = i;
                var health = Enemy(0.5f).GetComponent<EnemyHealth>();
                health.transform.SetParent(player.transform, true);
                health.originHealth = 100;
                health.ResetValue();
                health.changeHealth += (current, origin) => taken[index]++;
            }
            Do("click btSkill1", "wait 2.5");
            Assert.Equal(taken[0], taken[1]);
            Assert.True(taken[0] >= 3);
        }

        [Fact]
        public void EdgerFlashesAtTheNearestEnemy()
        {
            Play(PlayerName.Edger);
            var edger = (EdgerSkillSystem)system;
            var enemy = Enemy(4f);
            Skill(1, () => enemy.names.Contains("Skill1Flash"));
            Assert.False(edger.skill1Flash.gameObject.activeSelf);
            Skill(2, () => edger.skill2Flash.gameObject.activeSelf && edger.skill2Flash.isActiveSkill);
            Assert.False(edger.skill2Flash.gameObject.activeSelf);
        }

        [Fact]
        public void ThorChainsLightningThenCallsTheStormCloud()
        {
            Play(PlayerName.Thor);
            var thor = (ThorSkillSystem)system;
            Enemy(3f);
            Skill(1, () => thor.skill1Lightning.currentState != Char2Skill1.LightningState.None
                           && thor.skill1Bolt.currentState != ZeusSkill1.LightningState.None, 0.05f);
            Skill(2, () => thor.skill2Cloud.tfCloud1.localPosition.x == 0f);
            Do("wait 0.5");
            Assert.Equal(17f, thor.skill2Cloud.tfCloud1.localPosition.x, 1);
        }

        [Fact]
        public void KenshinSendsHisCloneAheadThenTheShuriken()
        {
            Play(PlayerName.Kenshin);
            var kenshin = (KenshinSkillSystem)system;
            Skill(1, () => kenshin.skill1Clone.gameObject.activeSelf && kenshin.skill1Clone.transform.position.x > player.transform.position.x + 2f);
            Do("wait 1");
            Assert.False(kenshin.skill1Clone.gameObject.activeSelf);
            Skill(2, () => kenshin.skill2Shuriken.gameObject.activeSelf);
            Assert.False(kenshin.skill2Shuriken.gameObject.activeSelf);
        }

        [Fact]
        public void WorgenRagesThenFeastsWithHisWolves()
        {
            Play(PlayerName.Worgen);
            var worgen = (WorgenSkillSystem)system;
            var enemy = Enemy(2.5f);
            Skill(1, () =>
            {
                Do("click btBaseAttack", "wait 0.4");
                return worgen.skill1Rage.enabled && worgen.skill1Rage.skeletonAnimation.gameObject.activeSelf && enemy.names.Contains("BaseAttack");
            }, 0.1f);
            Assert.False(worgen.skill1Rage.skeletonAnimation.gameObject.activeSelf);
            Skill(2, () => worgen.skill2Feast.Count(w => w.gameObject.activeSelf) == 1);
            Assert.DoesNotContain(worgen.skill2Feast, w => w.gameObject.activeSelf);
        }

        #endregion

        #region Rules

        [Fact]
        public void TheBaseAttackWaitsItsCooldownSkillsTheirManaAndASkillMayForbidTheBaseAttack()
        {
            Play(PlayerName.Raven);
            Do("click btBaseAttack", "wait 0.2");
            Assert.False(Bt("btBaseAttack").interactable);
            Do("wait 0.3");
            Assert.True(Bt("btBaseAttack").interactable);

            // a second use before the mana is back does nothing: the aura goes at the first use's end
            Do("click btSkill1", "wait 1");
            InputController.OnClickBt1();
            Do("wait 2.5");
            Assert.False(((Char1SkillSystem)system).skill1Aura.gameObject.activeSelf);
            Assert.False(Bt("btSkill1").interactable);

            // skill 2 forbids the base attack while it runs
            Do("click btSkill2", "wait 0.1");
            Assert.False(Bt("btBaseAttack").interactable);
            var enemy = Enemy();
            Do("click btBaseAttack", "wait 0.5");
            Assert.False(system.baseAttackCollider.activeSelf);
            Assert.DoesNotContain("BaseAttack", enemy.names);
            Do("wait 3.5");
            Assert.True(Bt("btBaseAttack").interactable);
        }

        [Fact]
        public void ASkillRunningShieldsThePlayerDeathEndsItAndRebornRestoresMana()
        {
            Play(PlayerName.Edger);
            var edger = (EdgerSkillSystem)system;
            var health = player.GetComponent<PlayerHealth>();
            var states = new List<GameState>();
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, states.Add);
            void Hurt()
            {
                var trap = new GameObject("Trap");
                trap.transform.position = player.transform.position + Vector3.up * 0.5f;
                trap.AddComponent<BoxCollider2D>().isTrigger = true;
                var damage = trap.AddComponent<SendTriggerDamageMessage>();
                damage.messageName = DamageMessageType.PlayerTakenDamage;
                damage.damage = 1000;
                Do("wait 0.1");
                UnityEngine.Object.Destroy(trap);
            }

            Do("click btSkill2", "wait 0.5");
            Hurt();
            Assert.False(health.isDeath);

            Do("wait 3.6", "click btSkill1", "wait 0.5");
            Assert.True(edger.skill1Flash.gameObject.activeSelf);
            Hurt();
            Assert.True(health.isDeath);
            Assert.Contains(GameState.PlayerDie, states);
            Assert.False(edger.skill1Flash.gameObject.activeSelf);
            Assert.False(endSkillEfx.activeSelf);
            Assert.False(Bt("btSkill1").interactable);

            MessageManager.Broadcast(MessageName.RebornPlayer);
            Do("wait 4");
            Assert.Contains(GameState.PlayerReborn, states);
            Assert.True(Bt("btSkill1").interactable);
            Assert.True(Bt("btSkill2").interactable);
        }

        #endregion
    }
}
