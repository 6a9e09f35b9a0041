// Scene 0, the main menu, as its scene file holds it: the managers kept across scenes, the
// popups, the menu panels (top menu with settings and credits, main menu with the heroes, shop,
// upgrade, start-game shop), the daily login bonus, the daily gift and the tutorial overlay.
using System;
using GameScripts;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    public static partial class Scenes
    {
        public static void MainMenu()
        {
            MainCamera();
            Make<GameManager>("GameManager");
            var audio = Make<AudioController>("AudioController");
            audio.audioMixer = new AudioMixer();
            audio.GetComponent<SoundPlay>().listAudio = new[] { Resources.Load<AudioClip>("Sounds/click") };
            var shopConfig = Resources.Load<ShopConfig>("ShopConfig");
            Make<InappController>("InappController").shopConfig = shopConfig;
            Make<PushNotifyManager>("PushNotifyManager");
            MainMenuParts.Popups();

            var canvas = UIObject("Canvas", null).transform;
            canvas.gameObject.AddComponent<Canvas>();
            var ui = canvas.gameObject.AddComponent<MainMenuUIController>();
            ui.move_RectTransform = UIObject("Move", canvas).GetComponent<RectTransform>();
            ui.move_RectTransform.anchoredPosition = new Vector2(0, -840);
            // Inside Move, the header is slid back by as much as Move slides to the shop: it stays in view.
            ui.rtf_PanelAutoCenter = UIObject("PanelAutoCenter", ui.move_RectTransform).GetComponent<RectTransform>();
            var move = ui.move_RectTransform;

            // The header that stays in view: coins, gems and the way to the shop.
            var txtCoin = Text("txtCoin", ui.rtf_PanelAutoCenter);
            var txtGem = Text("txtGem", ui.rtf_PanelAutoCenter);
            var btAddMoney = Button("btAddMoney", ui.rtf_PanelAutoCenter);

            ui.pnlTopMenu = UIObject("PanelTopMenu", move).AddComponent<PanelTopMenu>();
            ui.pnlTopMenu.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 840);
            ui.pnlMainMenu = UIObject("PanelMainMenu", move).AddComponent<PanelMainMenu>();
            ui.pnlShop = UIObject("PanelShop", move).AddComponent<PanelShop>();
            ui.pnlShop.GetComponent<RectTransform>().anchoredPosition = new Vector2(1279, 0);
            ui.pnlUpgrade = UIObject("PanelUpgrade", move).AddComponent<PanelUpgrade>();
            Backdrop(ui.pnlUpgrade);
            ui.rtf_PanelAutoCenter.SetAsLastSibling();
            var startShop = UIObject("PanelStartGameShop", canvas).AddComponent<PanelStartGameShop>();
            Backdrop(startShop);
            MainMenuParts.DailyLoginBonus(canvas);
            ui.pnlTutorial = UIObject("PanelOverlayTutorial", canvas, false).AddComponent<PanelOverlayTutorial>();

            // Top menu: the title, settings and credits.
            var top = ui.pnlTopMenu;
            top.gojTitle = UIObject("Title", top.transform);
            Text("txtTitle", top.gojTitle.transform, "STICKMAN RUN");
            Button("btTapToPlay", top.gojTitle.transform, top.MoveToMainMenu);
            top.pnlSetting = UIObject("PanelSetting", top.transform).AddComponent<PanelSetting>();
            var setting = top.pnlSetting;
            setting.pnlTopMenu = top;
            setting.cvg = setting.gameObject.AddComponent<CanvasGroup>();
            Text("txtSettingTitle", setting.transform, "SETTINGS");
            setting.btBack = Button("btBackSetting", setting.transform);
            setting.sldSound = MainMenuParts.Slider("sldSound", setting.transform);
            setting.sldMusic = MainMenuParts.Slider("sldMusic", setting.transform);
            setting.tgVibration = MainMenuParts.Toggle("tgVibration", setting.transform, null);
            top.pnlCredit = UIObject("PanelCredit", top.transform).AddComponent<PanelCredit>();
            var credit = top.pnlCredit;
            credit.pnlTopMenu = top;
            credit.cvg = credit.gameObject.AddComponent<CanvasGroup>();
            Text("txtCredit", credit.transform, "CREDITS\nGame design, art and code: the Stickman Run team\nThanks for playing!");
            credit.btBack = Button("btBackCredit", credit.transform);

            // Main menu: the heroes, Fight and the menu's buttons.
            var mainMenu = ui.pnlMainMenu;
            mainMenu.txtCoin = txtCoin;
            mainMenu.txtGem = txtGem;
            var choose = UIObject("PanelChooseCharacter", mainMenu.transform).AddComponent<PanelChooseCharacter>();
            mainMenu.pnlChooseCharacter = choose;
            choose.pnlHeroUpgrade = ui.pnlUpgrade;
            choose.soundPlay = choose.gameObject.AddComponent<SoundPlay>();
            choose.soundPlay.listAudio = new AudioClip[5];
            for (int i = 0; i < 5; i++)
                choose.soundPlay.listAudio[i] = Resources.Load<AudioClip>("Sounds/hero_" + i);
            var heroGroup = choose.gameObject.AddComponent<ToggleGroup>();
            choose.btFight = Button("btFight", mainMenu.transform, startShop.Show);
            choose.listTgChooseHero = new Toggle[5];
            choose.listSelectedInfoHero = new GameObject[5];
            choose.listGojCommingSoon = new GameObject[5];
            choose.listBtUnlockHero = new Button[5];
            choose.listBtUpgradeHero = new Button[5];
            choose.listAnimHero = new SkeletonGraphic[5];
            var heroImages = new HeroImage[5];
            for (int i = 0; i < 5; i++)
            {
                var hero = UIObject("Hero" + i, choose.transform).transform;
                hero.localPosition = new Vector3(-400 + 200 * i, 0, 0);
                var toggle = MainMenuParts.Toggle("tgHero" + i, hero, heroGroup);
                choose.listTgChooseHero[i] = toggle;
                choose.listAnimHero[i] = MainMenuParts.HeroAnimation("AnimHero" + i, toggle.transform);
                choose.listSelectedInfoHero[i] = UIObject("SelectedInfo" + i, hero, false);
                Text("txtHeroName" + i, choose.listSelectedInfoHero[i].transform, MainMenuParts.heroNames[i]);
                choose.listGojCommingSoon[i] = Text("txtComingSoon" + i, hero, "COMING SOON").gameObject;
                choose.listGojCommingSoon[i].SetActive(false);
                choose.listBtUnlockHero[i] = Button("btUnlockHero" + i, hero);
                choose.listBtUpgradeHero[i] = Button("btUpgradeHero" + i, hero);
                choose.listBtUnlockHero[i].gameObject.SetActive(false);
                choose.listBtUpgradeHero[i].gameObject.SetActive(false);

                var image = UIObject("HeroImage" + i, mainMenu.transform, false).AddComponent<HeroImage>();
                image.transform.localPosition = hero.localPosition;
                image.localPositionOnHeroPanel = new Vector3(-300, 0, 0);
                image.toggleHero = toggle;
                image.heroAnimation = MainMenuParts.HeroAnimation("AnimHeroImage" + i, image.transform);
                heroImages[i] = image;
            }
            Button("btShop", mainMenu.transform, ui.pnlShop.Show);
            Button("btSetting", mainMenu.transform, top.ShowSetting);
            Button("btCredit", mainMenu.transform, top.ShowCredit);
            Button("btAchievement", mainMenu.transform, () => GameManager.instance.ShowAchievement());
            MainMenuParts.DailyGift(mainMenu.transform);

            MainMenuParts.Shop(ui.pnlShop, shopConfig, txtCoin, txtGem, btAddMoney);
            MainMenuParts.Upgrade(ui.pnlUpgrade, choose, heroImages);
            MainMenuParts.StartGameShop(startShop);

            var tutorial = ui.pnlTutorial;
            tutorial.rtfHand = Image("Hand", tutorial.transform).rectTransform;
            tutorial.txtContent = Text("txtTutorial", tutorial.transform);
            tutorial.listTutContent = new[]
            {
                "Choose a bonus item, then FIGHT !",
                "Touch + to open the shop",
                "Upgrade your hero",
                "Back to the menu"
            };
        }
    }

    // The parts of scene 0, as its scene file holds them.
    static class MainMenuParts
    {
        public static readonly string[] heroNames = { "Raven", "Edger", "Thor", "Kenshin", "Worgen" };

        public static void Popups()
        {
            var popups = UIObject("Popups", null).AddComponent<PopupController>();
            popups.gameObject.AddComponent<Canvas>().sortingOrder = 100;
            var popup = UIObject("PanelDefaultPopup", popups.transform, false).AddComponent<PanelDefaultPopup>();
            popups.pnlDefaultPopup = popup;
            Backdrop(popup);
            popup.m_AnimTransform = UIObject("Anim", popup.transform).GetComponent<RectTransform>();
            popup.txtTitle = Text("txtPopupTitle", popup.m_AnimTransform);
            popup.txtContent = Text("txtPopupContent", popup.m_AnimTransform);
            popup.btOk = Button("btOk", popup.m_AnimTransform);
            popup.btYes = Button("btYes", popup.m_AnimTransform);
            popup.btNo = Button("btNo", popup.m_AnimTransform);
            popup.btExit = Button("btExitPopup", popup.m_AnimTransform);
            popups.rtfToast = UIObject("Toast", popups.transform, false).GetComponent<RectTransform>();
            popups.txtToast = Text("txtToast", popups.rtfToast);
            popups.toastTopPosY = 280f;
        }

        public static void Shop(PanelShop shop, ShopConfig shopConfig, Text txtCoin, Text txtGem, Button btAddMoney)
        {
            var t = shop.transform;
            shop.shopConfig = shopConfig;
            shop.txtCoin = txtCoin;
            shop.txtGem = txtGem;
            shop.btAddMoney = btAddMoney;
            shop.btRestore = Button("btRestore", t);
            shop.btBack = Button("btBackShop", t);

            var tabNames = new[] { "Gem", "Coin", "Special" };
            var tabGroup = t.gameObject.AddComponent<ToggleGroup>();
            shop.arrTgShopTab = new Toggle[3];
            shop.arrGojTab = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                shop.arrTgShopTab[i] = Toggle("tgTab" + tabNames[i], t, tabGroup);
                shop.arrGojTab[i] = UIObject("Tab" + tabNames[i], t, i == 0);
            }
            shop.arrTgShopTab[0].isOn = true;

            var gemTab = shop.arrGojTab[0].transform;
            shop.listBtBuyGem = new Button[6];
            shop.listTextPricePurchaseGem = new Text[6];
            shop.listTextNumberGemPurchase = new Text[6];
            for (int i = 0; i < 6; i++)
            {
                shop.listBtBuyGem[i] = Button("btBuyGem" + i, gemTab);
                shop.listTextNumberGemPurchase[i] = Text("txtNumberGem" + i, shop.listBtBuyGem[i].transform);
                shop.listTextPricePurchaseGem[i] = Text("txtPriceGem" + i, shop.listBtBuyGem[i].transform);
            }

            var coinTab = shop.arrGojTab[1].transform;
            shop.listBtExCoin = new Button[3];
            shop.listTextPricePurchaseCoin = new Text[3];
            shop.listTextNumberCoinPurchase = new Text[3];
            for (int i = 0; i < 3; i++)
            {
                shop.listBtExCoin[i] = Button("btExCoin" + i, coinTab);
                shop.listTextNumberCoinPurchase[i] = Text("txtNumberCoin" + i, shop.listBtExCoin[i].transform);
                shop.listTextPricePurchaseCoin[i] = Text("txtPriceCoin" + i, shop.listBtExCoin[i].transform);
            }

            var special = shop.arrGojTab[2].transform;
            shop.btWatchAds = Button("btWatchAdsGem", special);
            shop.btRemoveAds = Button("btRemoveAds", special);
            shop.txtPriceRemoveAds = Text("txtPriceRemoveAds", shop.btRemoveAds.transform);
            shop.btBuyComboChar1 = Button("btBuyComboChar1", special);
            shop.txtPriceComboChar1 = Text("txtPriceComboChar1", shop.btBuyComboChar1.transform);
            shop.btBuyComboChar3 = Button("btBuyComboChar3", special);
            shop.txtPriceComboChar3 = Text("txtPriceComboChar3", shop.btBuyComboChar3.transform);
            shop.btBuyComboAllChar = Button("btBuyComboAllChar", special);
            shop.txtPriceComboAllChar = Text("txtPriceComboAllChar", shop.btBuyComboAllChar.transform);
        }

        public static void Upgrade(PanelUpgrade upgrade, PanelChooseCharacter choose, HeroImage[] heroImages)
        {
            var t = upgrade.transform;
            upgrade.listPlayerInfo = new PlayerUpgradeInfo[5];
            for (int i = 0; i < 5; i++)
                upgrade.listPlayerInfo[i] = Resources.Load<PlayerUpgradeInfo>("PlayerUpgradeInfo/PlayerUpgradeInfo_" + i);
            upgrade.pnlChooseCharacter = choose;
            upgrade.listHeroImage = heroImages;
            upgrade.cvg = upgrade.gameObject.AddComponent<CanvasGroup>();
            upgrade.txtHeroName = Text("txtUpgradeHeroName", t);
            upgrade.txtDescription = Text("txtUpgradeDescription", t);
            upgrade.btBack = Button("btBackUpgrade", t);
            upgrade.gojUnlock = UIObject("Unlock", t);
            upgrade.btUnlock = Button("btUnlock", upgrade.gojUnlock.transform);
            upgrade.txtUnlockPrice = Text("txtUnlockPrice", upgrade.btUnlock.transform);
            upgrade.btBuyHero = Button("btBuyHero", upgrade.gojUnlock.transform);
            upgrade.txtBuyHeroPrice = Text("txtBuyHeroPrice", upgrade.btBuyHero.transform);

            var names = new[] { "BaseAttack", "Skill1", "Skill2", "Health" };
            upgrade.listImgSkillIcon = new Image[3];
            upgrade.listBtUpgrade = new Button[4];
            upgrade.listTxtLevel = new Text[4];
            upgrade.listTxtPrice = new Text[4];
            for (int i = 0; i < 4; i++)
            {
                var row = UIObject(names[i], t).transform;
                if (i < 3)
                    upgrade.listImgSkillIcon[i] = Image("imgIcon" + names[i], row);
                upgrade.listTxtLevel[i] = Text("txtLevel" + names[i], row);
                upgrade.listBtUpgrade[i] = Button("btUpgrade" + names[i], row);
                upgrade.listTxtPrice[i] = Text("txtPrice" + names[i], upgrade.listBtUpgrade[i].transform);
            }
        }

        public static void StartGameShop(PanelStartGameShop startShop)
        {
            var t = startShop.transform;
            startShop.m_cvg = startShop.gameObject.AddComponent<CanvasGroup>();
            startShop.txtCostPerItem = Text("txtCostPerItem", t);
            startShop.txtTotalCost = Text("txtTotalCost", t);
            startShop.btBack = Button("btBackStartShop", t);
            startShop.btFight = Button("btStartFight", t);
            startShop.btWatchAdsGetCoin = Button("btWatchAdsGetCoin", t);
            var items = (StartBonusItemType[])Enum.GetValues(typeof(StartBonusItemType));
            startShop.arrItemToggle = new PanelStartGameShop.ItemToggle[items.Length];
            for (int i = 0; i < items.Length; i++)
                startShop.arrItemToggle[i] = new PanelStartGameShop.ItemToggle { itemType = items[i], tgButton = Toggle("tg" + items[i], t, null) };
        }

        public static void DailyLoginBonus(Transform canvas)
        {
            var bonus = UIObject("PanelDailyLoginBonus", canvas).AddComponent<PanelDailyLoginBonus>();
            Backdrop(bonus);
            var t = bonus.transform;
            bonus.txtLoginDayNumber = Text("txtLoginDayNumber", t);
            bonus.btExit = Button("btExitLoginBonus", t);
            bonus.btClaim = Button("btClaim", t);
            // Day by day: coins, coins, gems, coins, souls, gems, gems.
            var rewards = new[] { (RewardType.Coin, 100, 201), (RewardType.Coin, 200, 401), (RewardType.Gem, 5, 11), (RewardType.Coin, 500, 801),
                (RewardType.Soul, 1, 3), (RewardType.Gem, 10, 21), (RewardType.Gem, 20, 41) };
            bonus.arrChest = new PanelDailyLoginBonus.ChestReward[rewards.Length];
            for (int i = 0; i < rewards.Length; i++)
            {
                var chest = new PanelDailyLoginBonus.ChestReward { rewardType = rewards[i].Item1, minReward = rewards[i].Item2, maxReward = rewards[i].Item3 };
                chest.chest = Image("Chest" + i, t).gameObject;
                chest.openChest = UIObject("OpenChest" + i, t, false);
                chest.txtReward = Text("txtReward" + i, chest.openChest.transform);
                bonus.arrChest[i] = chest;
            }
        }

        public static void DailyGift(Transform parent)
        {
            var gift = UIObject("DailyGift", parent).AddComponent<DailyGiftController>();
            var t = gift.transform;
            gift.btDailyGift = Button("btDailyGift", t);
            gift.rtfGif = Image("GiftIcon", gift.btDailyGift.transform).rectTransform;
            gift.txtTime = Text("txtGiftTime", t);
            gift.gojPnlDailyGift = UIObject("PanelDailyGift", t.root, false);
            Backdrop(gift.gojPnlDailyGift.transform);
            var panel = gift.gojPnlDailyGift.transform;
            gift.txtContent = Text("txtGiftContent", panel);
            gift.btExit = Button("btExitGift", panel);
            gift.arrBtChest = new Button[3];
            gift.arrGojChestOpen = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                gift.arrBtChest[i] = Button("btGiftChest" + i, panel);
                gift.arrGojChestOpen[i] = Image("GiftChestOpen" + i, panel).gameObject;
            }
            gift.gojWatchAdsIcon = Image("WatchAdsIcon", panel).gameObject;
        }

        public static SkeletonGraphic HeroAnimation(string name, Transform parent)
        {
            var anim = UIObject(name, parent).AddComponent<SkeletonGraphic>();
            anim.skeletonDataAsset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            anim.skeletonDataAsset.AddAnimation("idle", 1f);
            anim.skeletonDataAsset.AddAnimation("action", 0.8f);
            return anim;
        }

        public static Toggle Toggle(string name, Transform parent, ToggleGroup group)
        {
            var toggle = UIObject(name, parent).AddComponent<Toggle>();
            toggle.targetGraphic = toggle.gameObject.AddComponent<Image>();
            toggle.group = group;
            return toggle;
        }

        public static Slider Slider(string name, Transform parent)
        {
            return UIObject(name, parent).AddComponent<Slider>();
        }
    }
}
