using System.Linq;
using Example;
using GameScripts;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Jobs 22 (pause), 23 (death and reborn), 24 (game over, hero trial), 27 (end of the game) and the
    // ads of the run's screens (job 8), then the branches they rest on. A run starts from the menu.
    public class DeathTests : GameTest
    {
        static GameController run => GameController.instance;
        static string Txt(string name) => Commands.Find(name).GetComponent<Text>().text;
        static bool Shown(string name) => Host.Objects.Any(o => o.activeInHierarchy && o.name == name);
        static string Popup => Shown("txtPopupContent") ? Txt("txtPopupContent") : null;
        static int Coin => PlayerPrefManager.GetCoin();
        static int Gem => PlayerPrefManager.GetGem();

        // Menu, Fight, the story skipped: Zone1 runs.
        void Run(int coin = 0, int gem = 0, int soul = 0)
        {
            PlayerPrefs.SetInt("tutorialStep", (int)TutorialStep.Completed);
            PlayerPrefs.SetInt("coin", coin);
            PlayerPrefs.SetInt("gem", gem);
            PlayerPrefManager.numberSoul = soul;
            Start();
            Do("click btExitLoginBonus");
            Fight();
        }

        void Fight()
        {
            Do("click btTapToPlay", "wait 2.5", "click btFight", "click btStartFight", "wait 3", "click btSkip", "wait 3");
            Assert.Equal(3, Host.activeScene);
        }

        // A hit the player cannot survive, as an enemy's; PanelReborn follows.
        void Die()
        {
            run.player.GetComponent<PlayerHealth>().TakeDamage(1000);
            Do("wait 3");
        }

        #region Jobs

        [Fact]
        public void Job22_PauseStopsTimeAndAudioThenResumesRestartsOrExits()
        {
            Run();
            var music = Commands.Find("Music").GetComponent<AudioSource>();
            Do("click btPause", "wait 1");
            float metters = run.metterRun;
            Do("wait 2");
            Assert.Equal((0f, metters), (Time.timeScale, run.metterRun));
            Assert.False(music.isPlaying);

            Do("click btResume", "wait 1");
            Assert.False(Shown("PanelPause"));
            Assert.True(music.isPlaying && run.metterRun > metters);

            Do("key Escape", "wait 1", "click btRestart", "wait 1");
            Assert.Equal((1f, 3), (Time.timeScale, Host.activeScene));
            Assert.True(run.metterRun < metters);

            Host.SetApplicationPause(true);
            Do("wait 1");
            Assert.True(Shown("PanelPause"));
            Do("click btExit", "wait 0.1");
            Assert.True(Shown("txtLoading"));
            Do("wait 1");
            Assert.Equal((1f, 0), (Time.timeScale, Host.activeScene));
        }

        [Fact]
        public void Job23_ACoinRebornGoesOnWhereTheRunWasAndTheCountdownEndsInGameOver()
        {
            Run(coin: 600);
            Die();
            Assert.True(Shown("PanelReborn"));
            Assert.Equal(("500", "600"), (Txt("txtCoinReborn"), Txt("txtCoin")));
            float metters = run.metterRun;
            Do("click btRebornCoin", "wait 3");
            Assert.Equal(100, Coin);
            Assert.False(Shown("PanelReborn"));
            Assert.Equal(PlayerController.PlayerState.Run, run.player.currentState);
            Assert.True(run.metterRun > metters + 5f);
            Assert.Equal(1, run.rebornCount);

            Die();
            Assert.False(Shown("btRebornCoin"));
            Do("wait 2.5");
            Assert.True(Shown("PanelReborn"));
            Do("wait 3");
            Assert.False(Shown("PanelReborn"));
            Assert.True(Shown("PanelGameOver"));
        }

        [Fact]
        public void Job24_GameOverShowsTheRunThenOffersAHeroToTryAndSellsItAfter()
        {
            Run();
            Do("wait 2");
            Die();
            Do("wait 7");
            Assert.Equal(((int)run.metterRun).ToString(), Txt("txtDistanceNumber"));
            Assert.Equal(run.GetTotalScore().ToString(), Txt("txtTotalScore"));

            Do("click btRestart", "wait 0.5");
            Assert.True(Shown("pnlTryCharacter"));
            string hero = Txt("txtHeroName").Split(' ')[1];
            Do("click btTry", "wait 2");
            Assert.Equal(hero, GameManager.instance.tryCharacter.ToString());
            Assert.Equal(hero + "Attack", run.player.playerSound.clipBaseAttack[0].name);
            Assert.Equal(PlayerController.PlayerState.Run, run.player.currentState);

            Die();
            Do("wait 7");
            Assert.StartsWith("Do you like " + hero + " ?", Popup);

            GameManager.instance.playGameCount = 0;  // the double reward's countdown held at 89:59.999
            GameManager.instance.countDowBuyDoubleReward = 5399.999f;
            Do("wait 0.6");
            Assert.Equal("89:59", Txt("txtCountDowBuyDoubleReward"));
        }

        [Fact]
        public void Job27_TheLastZonesPortalEndsTheGameWithCreditsAndLeadsToTheMenu()
        {
            PlayerPrefManager.SetCurrentHealth(PlayerName.Raven, 1000);
            Run();
            var game = run;
            Host.LoadScene(6);
            Do("wait 1");
            // the boss shows when the waves are over: once it has come in, it is killed
            for (int i = 0; i < 200 && Object.FindObjectOfType<BaseBoss>() == null; i++)
                Do("wait 0.5");
            Do("wait 2.5");
            Object.FindObjectOfType<BaseBoss>().GetComponent<EnemyHealth>().TakenDamage(100000);
            for (int i = 0; i < 60 && Host.activeScene != 7; i++)
                Do("wait 0.5");
            Assert.Equal(7, Host.activeScene);
            Assert.True(GameController.instance == null);
            Assert.True(game.coinCount > 0);
            Assert.Equal(game.coinCount, Coin);
            Assert.False(Shown("btExit"));
            var credit = Commands.Find("Credit").GetComponent<RectTransform>();
            Do("wait 3");
            Assert.True(credit.anchoredPosition.y > 0f);
            Do("click btExit", "wait 3");
            Assert.Equal((0, game.coinCount), (Host.activeScene, Coin));
        }

        [Fact]
        public void Job08_AFinishedAdRebornsAndOpensTheChestOnceAFailedOneGivesNothing()
        {
            Run();
            AdmobAds.SetRewardedVideoAnswer(ShowResult.Failed);
            Die();
            Do("click btRebornWatchAds", "wait 1");
            Assert.Equal("No ads available !", Popup);
            Do("click btOk", "wait 7");
            Assert.Equal(0, run.rebornByAds);
            Do("click btWatchAds", "wait 1", "click btOk", "wait 1");
            Assert.Equal((0, 0), (Coin, Gem));
            Do("click btRestart", "wait 0.5", "click btClose", "click btRestart", "wait 2");

            AdmobAds.SetRewardedVideoAnswer(ShowResult.Finished);
            Die();
            Do("click btRebornWatchAds", "wait 3");
            Assert.Equal((1, PlayerController.PlayerState.Run), (run.rebornByAds, run.player.currentState));
            Die();
            Assert.False(Shown("btRebornWatchAds"));
            Do("wait 7", "click btWatchAds", "wait 1");
            Assert.False(Shown("btWatchAds"));
            Do("wait 1");
            Assert.Equal(Coin > 0 ? "+" + Coin + " coins" : "+" + Gem + " gems", Txt("txtCollectFromChest"));
        }

        #endregion

        #region Branches

        [Fact]
        public void TheBackKeyAfterDeathPausesNothingAndTheDeadRunsCountdownEndsOnlyThatRun()
        {
            Run();
            Die();
            Do("key Escape", "wait 1");
            Assert.Equal((false, true), (Shown("PanelPause"), Shown("PanelReborn")));
            Do("wait 5", "key Escape", "wait 1");
            Assert.Equal((false, true), (Shown("PanelPause"), Shown("PanelGameOver")));

            Do("click btRestart", "wait 0.5", "click btClose", "click btRestart", "wait 7");
            Assert.False(Shown("PanelReborn") || Shown("PanelGameOver"));
            Assert.Equal(PlayerController.PlayerState.Run, run.player.currentState);
        }

        [Fact]
        public void TooFewCoinsToRebornOffersThemForGemsOrSaysThereIsNotEnoughMoney()
        {
            Run(coin: 100, gem: 30);
            Die();
            Do("click btRebornCoin", "wait 1");
            Assert.Equal("You need 500 more coin.\nBuy 500 coin for 25 gem ?", Popup);
            Do("click btYes", "wait 3");
            Assert.Equal((100, 5, 1), (Coin, Gem, run.rebornByCoin));

            Die();
            Do("wait 7", "click btExit", "wait 2");
            PlayerPrefManager.SetCoin(499);
            Fight();
            Die();
            Do("click btRebornCoin", "wait 1");
            Assert.Equal("You have not enough money !", Popup);
            Do("wait 5");
            Assert.True(Shown("PanelReborn"));
            Do("click btOk", "wait 6");
            Assert.True(Shown("PanelGameOver"));
        }

        [Fact]
        public void TooFewSoulsToRebornOffersToBuySoulsForGems()
        {
            Run(gem: 60);
            Die();
            Do("click btRebornSoul", "wait 1");
            Assert.Equal("Buy 5 soul for 50 gem ?", Popup);
            Do("click btYes", "wait 3");
            Assert.Equal((10, 4, 1), (Gem, PlayerPrefManager.numberSoul, run.rebornBySoul));

            PlayerPrefManager.numberSoul = 1;
            Die();
            Assert.Equal("2", Txt("txtSoulReborn"));
            Do("click btRebornSoul", "wait 1");
            Assert.Equal("You have not enough gem to buy soul !", Popup);
            Do("click btOk", "wait 6");
            Assert.True(Shown("PanelGameOver"));
            Assert.Equal(1, PlayerPrefManager.numberSoul);
        }

        [Fact]
        public void RestartAfterTryingALockedHeroOnlyOffersTheMenuUnlessTheHeroIsBought()
        {
            Run();
            Die();
            Do("wait 7", "click btRestart", "wait 0.5", "click btTry", "wait 2");
            var hero = GameManager.instance.tryCharacter;
            Die();
            Do("wait 7", "click btNo", "wait 1", "click btRestart", "wait 1");
            Assert.Equal("You can't restart when try new character\nBack to main menu ?", Popup);
            Do("click btYes", "wait 2");
            Assert.Equal((0, PlayerName.Raven), (Host.activeScene, GameManager.instance.playingCharacter));

            Fight();
            Die();
            Do("wait 7", "click btRestart", "wait 0.5", "click btTry", "wait 2");
            hero = GameManager.instance.tryCharacter;
            Die();
            PlayerPrefManager.SetUnlockedPlayer(hero, true);
            Do("wait 7", "click btRestart", "wait 2");
            Assert.Equal((3, hero, PlayerName.Raven), (Host.activeScene, GameManager.instance.playingCharacter, GameManager.instance.tryCharacter));
        }

        [Fact]
        public void TheDoubleRewardDeclinedGivesNothingAndOneBoughtPaysTheRunsCoinsOnceMore()
        {
            Run();
            run.coinCount = 30;
            Die();
            Do("wait 7", "click btBuyDoubleReward", "wait 1", "click btYes", "wait 2");
            Assert.Equal("Purchase failed !", Popup);
            Assert.Equal("30", Txt("txtCoinCollectNumber"));

            UnityPurchasing.SetPurchaseAnswer(null);
            Do("click btOk", "wait 1.5", "click btBuyDoubleReward", "wait 1", "click btYes", "wait 0.5");
            Assert.True(UnityPurchasing.ApprovePurchase("com.rocket.stickmanrun.x2reward"));
            Do("wait 0.5");
            Assert.Equal(("60", 30), (Txt("txtCoinCollectNumber"), Coin));
            Assert.True(PlayerPrefManager.GetDoubleCoin());
            Do("click btOk", "wait 1.5", "click btExit", "wait 2");
            Assert.Equal((0, 60), (Host.activeScene, Coin));
        }

        [Fact]
        public void ThePausePanelTakesTheClickAndTheTapMeantForTheRunUnderIt()
        {
            Run();
            var voice = run.player.GetComponent<AudioSource>();
            Do("click btPause", "wait 1", "click btPause", "tap", "click btResume", "wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain(voice.oneShots, c => c.name == "PlayerJump");
        }

        #endregion
    }
}
