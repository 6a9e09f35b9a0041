using System;
using System.Linq;
using Example;
using GameScripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Jobs 1 to 13 (menus, loading and story), then the rules they rest on (the tutorial's order: job 12).
    public class MenuTests : GameTest
    {
        const string Store = "com.rocket.stickmanrun.";

        static string Txt(string name) => Commands.Find(name).GetComponent<Text>().text;
        static bool Shown(string name) => Host.Objects.Any(o => o.activeInHierarchy && (o.name == name));
        static string Popup => Shown("txtPopupContent") ? Txt("txtPopupContent") : null;
        static int Coin => PlayerPrefManager.GetCoin();
        static int Gem => PlayerPrefManager.GetGem();
        static MainMenuUIController Ui => MainMenuUIController.instance;

        // Scene 0, the title passed: the main menu.
        void Menu(int coin = 0, int gem = 0, TutorialStep step = TutorialStep.Completed)
        {
            PlayerPrefs.SetInt("tutorialStep", (int)step);
            PlayerPrefs.SetInt("coin", coin);
            PlayerPrefs.SetInt("gem", gem);
            Start();
            Do("click btExitLoginBonus", "click btTapToPlay", "wait 2.5");
        }

        #region Jobs

        [Fact]
        public void Job01_TheManagersComeUpOnceReadTheSavedVolumesStepAndHeroAndSurviveTheStory()
        {
            PlayerPrefManager.SetMusicVolume(0.25f);
            PlayerPrefManager.SetSoundVolume(0.5f);
            PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
            PlayerPrefs.SetInt("currentPlayer", (int)PlayerName.Edger);
            Menu();
            var managers = new Component[] { GameManager.instance, AudioController.instance, InappController.Instance, PopupController.instance };
            Assert.Equal(0.25f, AudioController.musicBGVolume, 3);
            Assert.Equal(0.5f, AudioController.soundEfxVolume, 3);
            Assert.Equal((TutorialStep.Completed, PlayerName.Edger), (GameManager.instance.tutorialStep, GameManager.instance.playingCharacter));

            Do("click btFight", "click btStartFight", "wait 0.1");
            Assert.Equal(2, Host.activeScene);
            Assert.Equal(managers, new Component[] { GameManager.instance, AudioController.instance, InappController.Instance, PopupController.instance });
            Assert.Single(UnityEngine.Object.FindObjectsOfType<PushNotifyManager>());
        }

        [Fact]
        public void Job02_PanelsMoveInAndOutAndEscapeClosesWhatIsOpen()
        {
            Start();
            Assert.True(Ui.isTopMenuShowing);
            Do("key Escape", "wait 2.5");
            Assert.False(Shown("Title"));

            Do("click btShop", "wait 1");
            Assert.Equal(-1279, Ui.move_RectTransform.anchoredPosition.x, 1);
            Do("key Escape", "wait 1");
            Assert.True(Ui.isMainMenuShowing);

            Do("click btUpgradeHero0", "wait 1");
            Assert.True(Shown("HeroImage0"));
            Do("key Escape", "wait 1");
            Assert.False(Shown("HeroImage0"));

            Do("click btAchievement", "wait 1");
            Assert.Equal("No Internet connection !", Popup);
            Do("key Escape", "wait 1.5");
            Assert.Null(Popup);

            Do("click btCredit", "wait 1");
            Assert.Equal(-840, Ui.move_RectTransform.anchoredPosition.y, 1);
            Assert.Equal(1, Ui.pnlTopMenu.pnlCredit.cvg.alpha);
            Do("click btBackCredit", "wait 2.5");
            Assert.True(Ui.isMainMenuShowing);
            Assert.Equal(0, Ui.pnlTopMenu.pnlCredit.cvg.alpha);
        }

        [Fact]
        public void Job03_ChoosingAHeroShowsItsStateAndKeepsAnUnlockedChoice()
        {
            PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
            Resources.Load<PlayerUpgradeInfo>("PlayerUpgradeInfo/PlayerUpgradeInfo_4").isDeveloping = true;
            Menu();

            Do("toggle tgHero1 on");
            Assert.Equal(1, PlayerPrefManager.GetLastUnlockedChoosedPlayer());
            Assert.True(Shown("btUpgradeHero1"));

            Do("toggle tgHero2 on");
            Assert.True(Shown("btUnlockHero2"));
            Do("click btFight");
            Assert.False(Ui.isPopupStartShopShowing);
            Assert.Equal(1, PlayerPrefManager.GetLastUnlockedChoosedPlayer());

            Do("toggle tgHero4 on");
            Assert.True(Shown("txtComingSoon4"));
        }

        [Fact]
        public void Job04_AHeroIsUnlockedAndUpgradedAndItsLevelsAreReadBack()
        {
            Menu(coin: 25000);
            Do("toggle tgHero1 on", "click btUnlockHero1", "wait 1");
            Assert.Equal("20000 coin", Txt("txtUnlockPrice"));
            Do("click btUnlock", "wait 1", "click btYes", "wait 1");
            Assert.True(PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Edger));
            Assert.Equal(5000, Coin);

            Do("click btUpgradeSkill1", "click btUpgradeHealth", "click btUpgradeSkill2");
            Assert.Equal(5000 - 300 - 3000 - 400, Coin);
            Assert.Equal(10, PlayerPrefManager.GetCurrentHealth(PlayerName.Edger));
            Assert.Equal("800", Txt("txtPriceSkill1"));

            // A new start of the game: the data as shipped, the levels read back from the prefs.
            var skillData = Resources.Load<SkillData>("SkillData/SkillData_1");
            skillData.skill1.upgradeNumber = skillData.skill2.upgradeNumber = 0;
            Host.LoadScene(0);
            Host.Step();
            Assert.Equal(new[] { 0, 1, 1 }, new[] { skillData.baseAttack.upgradeNumber, skillData.skill1.upgradeNumber, skillData.skill2.upgradeNumber });
        }

        [Fact]
        public void Job05_FightPaysForTheBonusItemsAndLoadsTheStory()
        {
            Menu(coin: 1200);
            Do("click btFight", "toggle tgHealth on", "toggle tgSkipZone1 on");
            Assert.Equal("1000", Txt("txtTotalCost"));
            Do("click btStartFight", "wait 0.1");
            Assert.Equal(200, Coin);
            Assert.Equal(2, Host.activeScene);
            Assert.True(GameManager.instance.bonusItem.isHealth);
            Assert.True(PlayerPrefManager.GetLastBonusItemChoosed(StartBonusItemType.Health));
        }

        [Fact]
        public void Job07_GemsAreExchangedForCoinsOnceConfirmed()
        {
            Menu(gem: 60);
            Do("click btShop", "wait 1", "toggle tgTabCoin on", "click btExCoin1", "wait 1");
            Assert.Equal("Do you want?", Popup);
            Do("click btYes", "wait 1.5");
            Assert.Equal(10, Gem);
            Assert.Equal(1100, Coin);
            Assert.Equal("1100", Txt("txtCoin"));

            Do("click btExCoin1", "wait 1");
            Assert.Equal("You need buy more gem !", Popup);
            Assert.Equal(10, Gem);
        }

        [Fact]
        public void Job09_TheDailyLoginBonusCountsTheDaysAndOpensAChestADay()
        {
            PlayerPrefs.SetInt("dailyLoginCount", 2);
            PlayerPrefs.SetString("lastLoginTime", DateTime.Now.AddDays(-1).ToBinary().ToString());
            Start();
            Assert.Equal("3", Txt("txtLoginDayNumber"));
            Do("click btTapToPlay", "click btClaim", "click btTapToPlay", "wait 2.5");
            Assert.True(Shown("OpenChest2"));
            Assert.False(Shown("OpenChest3"));
            Assert.InRange(Coin, 300, 600);
            Assert.InRange(Gem, 5, 10);
            Assert.True(Shown("Title"));
            Do("click btExitLoginBonus", "click btTapToPlay", "wait 2.5");
            Assert.False(Shown("Title"));
        }

        [Fact]
        public void Job10_TheDailyGiftGivesAFreeChestThenOneByAdAndWaits()
        {
            AdmobAds.SetRewardedVideoAnswer(ShowResult.Finished);
            Menu();
            Do("click btDailyGift", "click btFight");
            Assert.False(Host.IsOnScreen(Commands.Find("btStartFight")));
            Assert.Equal("THE FIRST CHEST IS FREE!", Txt("txtGiftContent"));
            Do("click btGiftChest0");
            int first = Gem;
            Assert.InRange(first, 1, 10);
            Assert.Equal("WATCH ADS TO OPEN SECOND CHEST", Txt("txtGiftContent"));
            Do("click btGiftChest1", "wait 0.5");
            Assert.InRange(Gem - first, 5, 15);
            Assert.False(Shown("PanelDailyGift"));
            Assert.False(Commands.Find("btDailyGift").GetComponent<Button>().IsInteractable());
        }

        [Fact]
        public void Job11_SettingsAreAppliedAndSavedOnTheWayBack()
        {
            Menu();
            Do("click btSetting", "wait 1", "slide sldMusic 0.25", "slide sldSound 0.75", "toggle tgVibration off");
            Assert.Equal(0.25f, AudioController.musicBGVolume);
            Assert.False(Vibration.isEnable);
            Do("click btBackSetting", "wait 2.5");
            Assert.Equal(0.25f, PlayerPrefManager.GetMusicVolume(), 3);
            Assert.Equal(0.75f, PlayerPrefManager.GetSoundVolume(), 3);
        }

        [Fact]
        public void Job12_TheTutorialPointsTheWayStepByStep()
        {
            Menu(step: TutorialStep.Reset);
            var tut = Ui.pnlTutorial;
            Do("click btFight");
            Assert.Equal("Choose a bonus item, then FIGHT !", Txt("txtTutorial"));
            Do("toggle tgHealth on");
            Assert.Equal(0, tut.currentTutIndex);
            Do("click btStartFight", "wait 0.1");
            Assert.Equal(TutorialStep.GamePlay, GameManager.instance.tutorialStep);

            // Back from the tutorial zone.
            GameManager.instance.tutorialStep = TutorialStep.OpenShop;
            Host.LoadScene(0);
            Do("wait 1");
            tut = Ui.pnlTutorial;
            Assert.Equal(1, tut.currentTutIndex);
            Do("click btAddMoney", "wait 1");
            Assert.Equal((3, 200, TutorialStep.UpgradeCharacter), (tut.currentTutIndex, Coin, GameManager.instance.tutorialStep));
            Do("click btBackShop", "wait 1");
            Assert.Equal(2, tut.currentTutIndex);
            Do("click btUpgradeHero0", "wait 1", "click btUpgradeBaseAttack");
            Assert.Equal(TutorialStep.Completed, GameManager.instance.tutorialStep);
            Assert.False(Shown("PanelOverlayTutorial"));
        }

        [Fact]
        public void Job13_TheStoryShowsItsSlidesThenLoadsTheChosenZone()
        {
            Menu(coin: 500);
            Do("click btFight", "toggle tgSkipZone1 on", "click btStartFight", "wait 0.1");
            Assert.True(Shown("txtStory1"));
            Do("click btNext");
            Assert.True(Shown("txtStory2"));
            Do("click btNext");
            Assert.True(Shown("txtStory3"));
            Do("click btNext", "wait 0.2");
            Assert.Equal((4, 1), (Host.activeScene, GameController.instance.level));

            LoadingScene.LoadScene(0);
            Do("wait 0.1");
            Assert.True(Shown("txtLoading"));
            Do("wait 1");
            Assert.Equal(0, Host.activeScene);
        }

        #endregion

        #region Rules

        [Fact]
        public void TooFewCoinsAtFightOffersCoinsForGemsOrSaysThereAreNotEnough()
        {
            Menu(coin: 100, gem: 30);
            Do("click btFight", "toggle tgMagnet on", "click btStartFight", "wait 1");
            Assert.Equal("You need 400 more coin.\nBuy 400 coin for 20 gem ?", Popup);
            Assert.Equal(0, Host.activeScene);
            Do("click btYes", "wait 1.5");
            Assert.Equal((500, 10), (Coin, Gem));
            Do("click btStartFight", "wait 0.1");
            Assert.Equal((0, 2), (Coin, Host.activeScene));

            Host.LoadScene(0);
            Do("wait 0.1", "click btFight", "click btStartFight", "wait 1");
            Assert.Contains("You have not enough gem", Popup);
            Assert.Equal(0, Host.activeScene);
        }

        [Fact]
        public void ADeclinedPurchaseSaysSoAndGivesNothing()
        {
            Menu();
            Do("toggle tgHero3 on", "click btUnlockHero3", "wait 1", "click btBuyHero", "wait 1");
            Assert.Equal("Purchase failed !", Popup);
            Assert.False(PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Kenshin));
        }

        [Fact]
        public void AnAdSkippedOrFailedGivesNothingAndSaysWhy()
        {
            Menu();
            AdmobAds.SetRewardedVideoAnswer(ShowResult.Skipped);
            Do("click btShop", "wait 1", "toggle tgTabSpecial on", "click btWatchAdsGem", "wait 1");
            Assert.Equal("Please wait video end !", Popup);
            Do("click btOk", "wait 1.5", "key Escape", "wait 1", "click btDailyGift", "click btGiftChest0", "click btGiftChest1", "wait 1");
            Assert.Equal("Please wait video end to get your reward !", Popup);
            Assert.True(Shown("PanelDailyGift"));

            int gem = Gem;
            AdmobAds.SetRewardedVideoAnswer(ShowResult.Failed);
            Do("click btOk", "wait 1.5", "click btGiftChest2", "wait 1");
            Assert.Equal("No ads available !", Popup);
            Assert.Equal(gem, Gem);
        }

        [Fact]
        public void ALoginStreakBrokenAfterTwoDaysStartsAgainAndASecondLoginTheSameDayShowsNothing()
        {
            PlayerPrefs.SetInt("dailyLoginCount", 5);
            PlayerPrefs.SetString("lastLoginTime", DateTime.Now.AddDays(-3).ToBinary().ToString());
            Start();
            Assert.Equal("1", Txt("txtLoginDayNumber"));

            Host.LoadScene(0);
            Host.Step();
            Assert.False(Shown("PanelDailyLoginBonus"));
            Assert.Equal(1, PlayerPrefs.GetInt("dailyLoginCount"));
        }

        #endregion
    }
}
