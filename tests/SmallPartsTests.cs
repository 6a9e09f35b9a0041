using System.Collections.Generic;
using System.Linq;
using GameScripts;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SmallPartsTests : GameTest
    {
        #region Push notifications (job 28)

        [Fact]
        public void TheMenuRegistersThePushHandlerOnceAndANotificationReachesTheListenersAndOpensTheGame()
        {
            var heard = new List<string>();
            PushNotifyManager.openGameByNotify = () => heard.Add("opened");
            PushNotifyManager.broadcastMgsCustom = v => heard.Add("all " + v);
            PushNotifyManager.AddListenerNotify("gift", v => heard.Add("gift " + v));
            Start();
            Host.LoadScene(0);
            Host.Step();

            OneSignal.DeliverNotification("Come back!", new Dictionary<string, object> { { "all", "hi" }, { "gift", 50 } }, false);
            OneSignal.DeliverNotification("Again", new Dictionary<string, object> { { "gift", 10 } }, true);
            PushNotifyManager.RemoveListenerNotify("gift");

            Assert.Single(Object.FindObjectsOfType<PushNotifyManager>());
            Assert.Equal(new[] { "opened", "all hi", "gift 50", "gift 10" }, heard);
        }

        [Fact]
        public void ANotificationKeyWithNoListenerCallsNothing()
        {
            var heard = new List<string>();
            PushNotifyManager.openGameByNotify = () => heard.Add("opened");
            PushNotifyManager.broadcastMgsCustom = v => heard.Add("all " + v);
            PushNotifyManager.AddListenerNotify("gift", v => heard.Add("gift " + v));
            Start();

            bool delivered = OneSignal.DeliverNotification("Sale", new Dictionary<string, object> { { "sale", 1 } }, true);
            PushNotifyManager.RemoveListenerNotify("gift");
            PushNotifyManager.openGameByNotify = null;
            PushNotifyManager.broadcastMgsCustom = null;

            Assert.True(delivered);
            Assert.Empty(heard);
        }

        #endregion

        #region Achievements (job 29)

        [Fact]
        public void NeverSignedInAnAchievementIsNotReportedAndShowingThemAsksToSignIn()
        {
            Start();
            bool? reported = null;

            GameManager.instance.UpdateAchievement("first_run", 250f, ok => reported = ok);
            GameManager.instance.ShowAchievement();
            Host.Step();

            Assert.Null(reported);
            Assert.Equal("No Internet connection !", Example.Commands.Find("txtPopupContent").GetComponent<UnityEngine.UI.Text>().text);
        }

        #endregion

        #region SpriteAnimator (job 30)

        static SpriteAnimator.SprAnimation Anim(string name, int frames, bool isLoop)
        {
            var sprites = new Sprite[frames];
            for (int i = 0; i < frames; i++)
                sprites[i] = Sprite.Placeholder(name + i);
            return new SpriteAnimator.SprAnimation { name = name, frames = sprites, fps = 10, isLoop = isLoop };
        }

        SpriteAnimator StartAnimator(List<string> shown)
        {
            SpriteAnimator animator = null;
            Host.RegisterScene(20, "Animated", () =>
            {
                animator = new GameObject("Bat").AddComponent<SpriteAnimator>();
                animator.gameObject.AddComponent<SpriteRenderer>();
                animator.allAnimation = new[] { Anim("fly", 2, true), Anim("walk", 3, true), Anim("die", 4, false) };
            });
            Start(20);
            var renderer = animator.GetComponent<SpriteRenderer>();
            Host.onFrame += () =>
            {
                if (shown.Count == 0 || shown[shown.Count - 1] != renderer.sprite.name)
                    shown.Add(renderer.sprite.name);
            };
            return animator;
        }

        [Fact]
        public void TheAnimatorLoopsWhatItPlaysByNameOrIndexWithItsFlips()
        {
            var shown = new List<string>();
            var animator = StartAnimator(shown);
            var renderer = animator.GetComponent<SpriteRenderer>();

            animator.Play("walk", 0, true, true);
            Host.Run(0.75f);
            Assert.Equal(new[] { "walk0", "walk1", "walk2", "walk0", "walk1", "walk2" }, shown);
            Assert.True(renderer.flipX && renderer.flipY && animator.isPlaying);

            shown.Clear();
            animator.Play("fly");
            animator.Play("walk", 1);
            Host.Run(0.5f);
            Assert.Equal(new[] { "walk1", "walk2", "walk0", "walk1" }, shown);

            shown.Clear();
            animator.Play(0);
            Host.Run(0.5f);
            Assert.Equal(new[] { "fly0", "fly1", "fly0", "fly1" }, shown.GetRange(0, 4));
            Assert.True(animator.IsPlaying("fly") && animator.isPlaying);
            Assert.False(renderer.flipX || renderer.flipY);
        }

        [Fact]
        public void ANonLoopingAnimationStopsOnItsLastFrameAndAnUnknownNameStopsPlaying()
        {
            var shown = new List<string>();
            var animator = StartAnimator(shown);
            var renderer = animator.GetComponent<SpriteRenderer>();

            shown.Clear();
            animator.Play("die");
            Host.Run(2f);
            Assert.Equal(new[] { "die0", "die1", "die2", "die3" }, shown);
            Assert.False(animator.isPlaying);

            animator.Play("fly");
            animator.Play("jump");
            Host.Run(0.5f);
            Assert.Equal("fly0", renderer.sprite.name);
            Assert.False(animator.isPlaying);
        }

        [Fact]
        public void InAZoneTheCoinSpinsTheTrapBobsTheDustFollowsThePlayerAndTheJumpEffectGoesBackToItsPool()
        {
            Start();
            Host.LoadScene(3);
            Do("wait 1");
            var player = GameController.instance.player.transform;
            var pool = CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolItem);
            var coin = pool.Spawn(CustomPool.PoolKey.Coin, player.position + new Vector3(6f, 4f, 0f), true).GetComponent<SpriteRenderer>();
            var trap = CustomPool.PoolManager.GetPool(CustomPool.PoolName.PoolEnemy).Spawn(CustomPool.PoolKey.EnemyTrap, player.position + new Vector3(15f, 0f, 0f), true);
            var sprites = new HashSet<string>();
            var trapY = new HashSet<float>();
            Host.onFrame += () => { sprites.Add(coin.sprite.name); trapY.Add(trap.position.y); };
            Do("tap", "wait 0.2", "tap");
            var efx = Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name.StartsWith("Efx_Player_DoubleJump")).gameObject;
            Do("wait 0.6");

            Assert.Equal(6, sprites.Count);
            Assert.True(trapY.Max() - trapY.Min() > 0.3f);
            Assert.False(efx.activeSelf);
            Assert.True(Vector2.Distance(Example.Commands.Find("DustRun").transform.position, player.position) <= 0.51f);
        }

        #endregion
    }
}
