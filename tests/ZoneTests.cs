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
    // The zones run by the host: scene 0 first (GameManager and the managers), then the zone.
    public class ZoneTests : GameTest
    {
        readonly List<GameState> states = new List<GameState>();

        GameController run => GameController.instance;
        PlayerController player => run.player;

        void Zone(int scene = 3)
        {
            Start(0);
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, states.Add);
            Host.LoadScene(scene);
            Host.Step();
        }

        static string Shown(string name) => Commands.Find(name).GetComponent<Text>().text;

        Transform PutInPath(PoolKey key)
        {
            return PoolManager.GetPool(PoolName.PoolItem).Spawn(key, player.transform.position + new Vector3(2f, 0.5f, 0f), true);
        }

        #region Jobs

        [Fact]
        public void TapsMakeThePlayerJumpDoubleJumpAndLand()
        {
            Zone();
            Do("wait 1");
            Assert.Equal(PlayerController.PlayerState.Run, player.currentState);
            float ground = player.transform.position.y;

            Do("tap");
            Assert.Equal(PlayerController.PlayerState.Jump, player.currentState);
            Do("wait 0.2", "tap");
            Assert.Equal(PlayerController.PlayerState.DoubleJump, player.currentState);
            Do("wait 0.3");
            Assert.True(player.transform.position.y > ground + 3f);

            Do("wait 1.5");
            Assert.Equal(PlayerController.PlayerState.Run, player.currentState);
            Assert.Equal(ground, player.transform.position.y, 3);
        }

        [Fact]
        public void TheWavesRaiseTheSpeedAndCallTheBossThenThePortalLoadsTheNextZoneOneLevelHigher()
        {
            Zone();
            Assert.Equal(GameConstant.startGameSpeed, run.gameSpeed);
            Do("wait 25");
            Assert.Equal(6f, run.gameSpeed);
            Assert.Contains(Host.Objects, o => o.activeSelf && o.GetComponent<PlatformController>() != null);
            Do("wait 20");
            Assert.Equal(7f, run.gameSpeed);
            Do("wait 28");
            Assert.Contains(GameState.AwakeBoss, states);

            // the boss killed once it has appeared: it explodes
            var boss = Object.FindObjectOfType<BaseBoss>();
            Do("wait 2.5");
            boss.GetComponent<EnemyHealth>().TakenDamage(100);
            Do("wait 3.1");
            Assert.Contains(GameState.BossExplose, states);
            var keptPlayer = player;
            Do("wait 10");
            Assert.Equal(4, Host.activeScene);
            Assert.Equal(1, run.level);
            Assert.Same(keptPlayer, player);
            Assert.Equal(new[] { GameState.ClearStage, GameState.SwitchStage, GameState.ComeInPortal }, states.Skip(states.IndexOf(GameState.BossExplose) + 1));

            Do("wait 8");
            Assert.Equal(GameState.ComeOutPortal, states.Last());
            Assert.Equal(6f, run.gameSpeed);
            Assert.Single(Object.FindObjectsOfType<GameController>());
            Assert.Single(Object.FindObjectsOfType<Camera>());
        }

        [Fact]
        public void RunningIntoThePortalWithTheAttackOutCountsOnePortal()
        {
            Zone();
            Do("wait 1");
            int portals = 0;
            QuestManager.modifyPropertyValue += (p, t, v) => portals += p == TrackingPropertyName.RunThroughPortalCount ? v : 0;
            var attack = player.GetComponent<SkillSystem>().baseAttackCollider;
            Do("click btBaseAttack");
            while (!attack.activeSelf)
                Host.Step();
            var portal = Object.FindObjectOfType<LevelManager>().tfLevelPortal;
            portal.position = new Vector3(player.transform.position.x + 1.5f, portal.position.y, 0f);
            portal.gameObject.SetActive(true);
            Do("wait 0.2");
            Assert.Equal(1, portals);
        }

        [Fact]
        public void ACoinPickedUpIsCountedAndBankedOnce()
        {
            Zone();
            Do("wait 1");
            var coin = PutInPath(PoolKey.Coin);
            Do("wait 1");
            Assert.Equal(1, run.coinCount);
            Assert.False(coin.gameObject.activeSelf);
            Assert.Same(coin, PutInPath(PoolKey.Coin));
            var pool = PoolManager.GetPool(PoolName.PoolItem);
            Assert.NotSame(pool.Spawn(PoolKey.Coin, Vector3.zero, false), pool.Spawn(PoolKey.Coin, Vector3.zero, false));

            run.RestartGame();
            Do("wait 1");
            Assert.Equal(1, PlayerPrefs.GetInt("coin"));
            Assert.Equal(0, run.coinCount);

            run.ExitGame();
            Do("wait 1");
            Assert.Equal(0, Host.activeScene);
            Assert.Equal(1, PlayerPrefs.GetInt("coin"));
        }

        [Fact]
        public void AQuestCompletesPaysItsBonusAndIsSaved()
        {
            Zone();
            Do("wait 1");
            Assert.Equal("Double jump 3 times (0/3) ", Shown("txtQuestInfo"));
            for (int i = 0; i < 3; i++)
                Do("tap", "wait 0.2", "tap", "wait 1.5");
            Assert.Equal("Double jump 3 times (3/3) ", Shown("txtQuestInfo"));
            Assert.True(QuestManager.instance.currentTrackingQuest.isComplete);
            Assert.Equal(100, PlayerPrefs.GetInt("coin"));
            Assert.Equal("+100 coin", PopupController.instance.txtToast.text);

            run.ExitGame();
            Do("wait 0.1");
            Assert.Equal(1, PlayerPrefs.GetInt(QuestName.Jumper + "Sub0isComplete"));

            Host.LoadScene(3);
            Do("wait 1");
            Assert.Equal("Collect 100 coins (0/100) ", Shown("txtQuestInfo"));
        }

        [Fact]
        public void WithEveryQuestDoneTheFirstStartsOverFromNothing()
        {
            foreach (var (sub, value) in new[] { ("JumperSub0", 3), ("CoinCollectorSub0", 100), ("PortalRunnerSub0", 2), ("BossHunterSub0", 1), ("BossHunterSub1", 1) })
            {
                PlayerPrefs.SetInt(sub + "isComplete", 1);
                PlayerPrefs.SetInt(sub + "Prop0", value);
            }
            Zone();
            Do("wait 1", "tap", "wait 0.2", "tap", "wait 1.5");
            Assert.Equal("Double jump 3 times (1/3) ", Shown("txtQuestInfo"));
            Assert.False(QuestManager.instance.currentTrackingQuest.isComplete);
            Assert.Equal(0, PlayerPrefs.GetInt("coin"));
        }

        [Fact]
        public void TheHudShowsDistanceAndComboAndTheScoreCountsThem()
        {
            Zone();
            Do("wait 4");
            int metters = (int)run.metterRun;
            Assert.InRange(metters, 18, 20);
            Assert.InRange(int.Parse(Shown("txtMetterRun").Replace(" m", "")), metters - 1, metters);

            run.combo = 3;
            Do("wait 0.1");
            Assert.Equal("3", Shown("txtCombo"));
            Do("wait 2.1");
            Assert.False(Host.IsOnScreen(Commands.Find("txtCombo")));
            player.GetComponent<PlayerHealth>().TakeDamage(1);
            Assert.Equal(0, run.combo);
            Assert.Equal(3, run.comboCount);

            run.unitKillCount = 2;
            run.trapKillCount = 1;
            run.bossKillCount = 1;
            Assert.Equal((int)run.metterRun + 3 * 10 + 2 * 10 + 10 + 100, run.GetTotalScore());
        }

        [Fact]
        public void TheCameraFollowsThePlayer()
        {
            Zone();
            var rig = CameraController.instance.transform;
            foreach (var seconds in new[] { 3, 10 })
            {
                Do("wait " + seconds);
                Assert.InRange(rig.position.x - player.transform.position.x, 4.5f, 6f);
                Assert.Equal(0f, rig.position.y);
                Assert.Same(rig, Camera.main.transform.parent);
            }
        }

        [Fact]
        public void ASoundPlaysAndPausesWithAudioController()
        {
            Zone();
            var music = Commands.Find("Music").GetComponent<AudioSource>();
            var voice = player.GetComponent<AudioSource>();
            Do("wait 1", "tap");
            Assert.Equal("PlayerJump", voice.oneShots.Last().name);
            Assert.True(music.isPlaying);

            AudioController.PauseAudio(true);
            Assert.False(music.isPlaying);
            AudioController.PauseAudio(false);
            Assert.True(music.isPlaying);
        }

        #endregion

        #region Rules

        [Fact]
        public void PickupsGiveTheirItemToThePlayerAndGoBackToTheirPool()
        {
            Zone();
            Do("wait 1");
            var bar = GamePlayUIController.instance.pnlGamePlay.playerHealthBar.imgHealthBar;
            player.GetComponent<PlayerHealth>().TakeDamage(2);
            Assert.Equal(0.6f, bar.fillAmount, 3);

            var status = player.GetComponent<PlayerStatusEffect>();
            var items = new[] { PutInPath(PoolKey.Magnet), PutInPath(PoolKey.Shield), PutInPath(PoolKey.SoulBox) };
            Do("wait 1.5");
            Assert.All(items, i => Assert.False(i.gameObject.activeSelf));
            Assert.True(status.gojMagetTrigger.activeSelf);
            Assert.True(status.isProtected);
            Assert.Equal(1f, bar.fillAmount, 3);

            // the magnet's reach picks up a coin off the player's line
            PoolManager.GetPool(PoolName.PoolItem).Spawn(PoolKey.Coin, player.transform.position + new Vector3(1f, 3.5f, 0f), true);
            Do("wait 0.1");
            Assert.Equal(1, run.coinCount);
        }

        [Fact]
        public void TheDoubleRewardBanksTwiceTheRunsCoins()
        {
            PlayerPrefs.SetInt("doubleCoin", 1);
            Zone();
            Do("wait 1");
            PutInPath(PoolKey.Coin);
            Do("wait 1");
            Assert.Equal(2, run.totalCollectedCoin);
            run.ExitGame();
            Do("wait 0.1");
            Assert.Equal(2, PlayerPrefs.GetInt("coin"));
        }

        [Fact]
        public void RestartGameStartsZone1AgainWithTheRunReset()
        {
            Zone(4);
            run.level = 1;
            Do("wait 3");
            run.RestartGame();
            Do("wait 0.1");

            Assert.Equal(3, Host.activeScene);
            Assert.Equal(0, run.level);
            Assert.Equal(GameConstant.startGameSpeed, run.gameSpeed);
            Assert.Equal(new[] { GameState.GameRestart, GameState.GameStart }, states.Skip(states.Count - 2));
            Assert.True(run.metterRun < 1f);
            Assert.Equal(PlayerController.PlayerState.Fall, player.currentState);
        }

        [Fact]
        public void ExitingTheRunLeavesNoneOfItsObjectsInTheMenu()
        {
            Zone();
            Do("wait 2");
            run.ExitGame();
            Do("wait 1");

            Assert.Equal(0, Host.activeScene);
            Assert.True(GameController.instance == null);
            Assert.Empty(Object.FindObjectsOfType<PlayerController>());
            Assert.Empty(Object.FindObjectsOfType<CameraController>());
            Assert.Empty(Object.FindObjectsOfType<GamePlayUIController>());
            Assert.DoesNotContain(log, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void TheTutorialZoneRunsItsDistanceThenMovesTheTutorialToTheShopAndItsPortalLeadsToTheMenu()
        {
            PlayerPrefs.SetInt("tutorialStep", (int)TutorialStep.GamePlay);
            Zone(8);
            Do("wait 30");
            Assert.DoesNotContain(GameState.ClearStage, states);
            Assert.Equal(TutorialStep.GamePlay, GameManager.instance.tutorialStep);

            Do("wait 25");
            Assert.Equal((int)TutorialStep.OpenShop, PlayerPrefs.GetInt("tutorialStep"));
            Assert.Contains(GameState.SwitchStage, states);
            Assert.Equal(0, Host.activeScene);
        }

        #endregion
    }
}
