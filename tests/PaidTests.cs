using System.Linq;
using Example;
using GameScripts;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The paid paths of jobs 6 and 8 on the menu screens, then their rules.
    public class PaidTests : GameTest
    {
        const string Store = "com.rocket.stickmanrun.";

        static string Txt(string name) => Commands.Find(name).GetComponent<Text>().text;
        static bool Shown(string name) => Host.Objects.Any(o => o.activeInHierarchy && o.name == name);
        static string Popup => Shown("txtPopupContent") ? Txt("txtPopupContent") : null;
        static int Gem => PlayerPrefManager.GetGem();

        // The main menu; the store leaves each purchase open for the test's approval.
        void Menu()
        {
            PlayerPrefs.SetInt("tutorialStep", (int)TutorialStep.Completed);
            UnityPurchasing.SetPurchaseAnswer(null);
            Start();
            Do("click btExitLoginBonus", "click btTapToPlay", "wait 2.5");
        }

        void Buy(string button, string inAppId)
        {
            Do("click " + button, "wait 0.5");
            Assert.True(UnityPurchasing.ApprovePurchase(Store + inAppId));
            Do("wait 0.5");
        }

        #region Jobs

        [Fact]
        public void Job06_TheStoreShowsItsPricesAndABoughtGemPackRemoveAdsAndHeroArePaidAndShown()
        {
            Menu();
            Do("click btShop", "wait 1");
            Assert.Equal(("650", "$0.01"), (Txt("txtNumberGem2"), Txt("txtPriceGem2")));
            Do("click btRestore");
            Assert.Contains(log, l => l.StartsWith("RestorePurchases FAIL. Not supported on this platform"));
            Buy("btBuyGem1", "gem2");
            Assert.Equal((300, "300", "+300 gem", "Purchase success!"), (Gem, Txt("txtGem"), Txt("txtToast"), Popup));
            Do("click btOk", "wait 1.5");

            Do("toggle tgTabSpecial on");
            Buy("btRemoveAds", "remove_ads");
            Assert.Equal((700, "700"), (Gem, Txt("txtGem")));
            Assert.True(PlayerPrefManager.GetRemoveAds() && DataManager.isRemoveAds);
            Assert.False(Shown("btRemoveAds"));
            Do("click btOk", "wait 1.5", "key Escape", "wait 1");

            Do("toggle tgHero3 on", "click btUnlockHero3", "wait 1");
            Buy("btBuyHero", "char3");
            Assert.True(PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Kenshin));
            Assert.Equal("Kenshin unlocked !", Txt("txtToast"));
            Assert.False(Shown("btBuyHero"));
            Assert.True(Shown("btUpgradeHero3"));
        }

        [Fact]
        public void Job08_AFinishedAdPaysEachMenuScreenItsRewardOnce()
        {
            AdmobAds.SetRewardedVideoAnswer(ShowResult.Finished);
            Menu();
            Do("click btShop", "wait 1", "toggle tgTabSpecial on", "click btWatchAdsGem", "wait 0.5");
            Assert.Equal("Collect " + Gem + " gem !", Txt("txtToast"));
            Assert.Equal(Gem.ToString(), Txt("txtGem"));

            Do("key Escape", "wait 1", "click btFight", "click btWatchAdsGetCoin", "wait 0.5");
            Assert.Equal((500, "500", "+500 coin"), (PlayerPrefManager.GetCoin(), Txt("txtCoin"), Txt("txtToast")));
            Do("click btBackStartShop", "wait 1", "click btFight");
            Assert.False(Shown("btWatchAdsGetCoin"));
            Do("click btBackStartShop", "wait 1");

            Do("click btDailyGift", "click btGiftChest0", "wait 2");
            int gem = Gem;
            Do("click btGiftChest1", "wait 0.5");
            Assert.Equal("Gem + " + (Gem - gem), Txt("txtToast"));
            Assert.Equal(Gem.ToString(), Txt("txtGem"));
            Assert.False(Shown("PanelDailyGift"));
        }

        #endregion

        #region Rules

        [Fact]
        public void AComboBoughtTwiceGivesItsGemsOnceAlsoAfterTheShopReopens()
        {
            Menu();
            Do("click btShop", "wait 1", "toggle tgTabSpecial on");
            Buy("btBuyComboChar3", "char3combo");
            Do("click btOk", "wait 1.5");
            Buy("btBuyComboChar3", "char3combo");
            Assert.Equal("Purchase success!", Popup);
            Assert.Equal((1500, "1500"), (Gem, Txt("txtGem")));
            Assert.True(PlayerPrefManager.CheckUnlockedPlayer(PlayerName.Kenshin));
            Assert.Single(log, l => l == "Toast: +1500 gem");

            Host.LoadScene(0);
            Do("wait 0.1", "click btOk", "wait 1.5", "click btShop", "wait 1", "toggle tgTabSpecial on");
            Assert.Equal(1500, Gem);
            Assert.False(Shown("btBuyComboChar3"));
        }

        [Fact]
        public void ACancelledPurchaseShowsNoPopupAndGivesNothing()
        {
            Menu();
            UnityPurchasing.SetPurchaseAnswer(PurchaseFailureReason.UserCancelled);
            Do("click btShop", "wait 1", "click btBuyGem0", "wait 1");
            Assert.Null(Popup);
            Assert.DoesNotContain(log, l => l.StartsWith("Popup:"));
            Assert.Equal(0, Gem);
        }

        #endregion
    }
}
