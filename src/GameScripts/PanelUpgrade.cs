using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelUpgrade : BasePanelUI
    {
        private enum UpgradeType
        {
            BaseAttack,
            Skill1,
            Skill2,
            Health
        }

        public PlayerUpgradeInfo[] listPlayerInfo;
        public PanelChooseCharacter pnlChooseCharacter;
        public HeroImage[] listHeroImage;
        public CanvasGroup cvg;
        public float moveTime = 0.5f;

        [Space(10f)]
        public Text txtHeroName;
        public Text txtDescription;
        public Button btBack;

        [Space(10f)]
        public GameObject gojUnlock;
        public Button btUnlock;
        public Text txtUnlockPrice;
        public Button btBuyHero;
        public Text txtBuyHeroPrice;

        [Space(10f)]
        public Image[] listImgSkillIcon;
        public Button[] listBtUpgrade;
        public Text[] listTxtLevel;
        public Text[] listTxtPrice;

        private PlayerUpgradeInfo _currentInfo;
        private bool _isShopShowing;

        #region MonoBehaviour callbacks

        private void Awake()
        {
            for (int i = 0; i < listPlayerInfo.Length; i++)
            {
                LoadUpgrade(listPlayerInfo[i]);
            }

            btBack.onClick.AddListener(OnClickBack);
            btUnlock.onClick.AddListener(OnClickUnlock);
            btBuyHero.onClick.AddListener(OnClickBuyHero);
            for (int i = 0; i < listBtUpgrade.Length; i++)
            {
                UpgradeType type = (UpgradeType)i;
                listBtUpgrade[i].onClick.AddListener(() => OnClickUpgrade(type));
            }

            InappController.onBuySuccess += OnBuySuccess;

            SetVisible(false);
        }

        private void OnDestroy()
        {
            InappController.onBuySuccess -= OnBuySuccess;
        }

        private void Update()
        {
            // The shop over this panel takes the back key, also in the frame it closes.
            bool isShopShowing = _isShopShowing || MainMenuUIController.instance.isShopShowing;
            _isShopShowing = MainMenuUIController.instance.isShopShowing;
            if (MainMenuUIController.instance.isUpgradeMenuShowing && !isShopShowing)
            {
                if (!PopupController.isShowing && Input.GetKeyDown(KeyCode.Escape))
                {
                    OnClickBack();
                }
            }
        }

        #endregion

        #region Show / Hide

        public override void OnShow()
        {
            base.OnShow();
            AudioController.SoundClickButton();

            int index = (int)pnlChooseCharacter.currentChoosedPlayer;
            _currentInfo = listPlayerInfo[index];
            MainMenuUIController.instance.isUpgradeMenuShowing = true;
            MainMenuUIController.instance.isMainMenuShowing = false;
            listHeroImage[index].MoveToPanelUpgrade(moveTime);
            SetVisible(true);
            UpdateInfo();

            if (GameManager.instance.tutorialStep == TutorialStep.UpgradeCharacter)
            {
                MainMenuUIController.instance.pnlTutorial.Completed();
                MainMenuUIController.instance.pnlTutorial.ShowTut(listBtUpgrade[(int)UpgradeType.BaseAttack].transform, Vector2.zero, 2);
            }
        }

        public override void OnHide()
        {
            base.OnHide();
            MainMenuUIController.instance.isUpgradeMenuShowing = false;
            MainMenuUIController.instance.isMainMenuShowing = true;
            listHeroImage[(int)_currentInfo.heroName].MoveToPanelMainMenu(moveTime);
            SetVisible(false);
        }

        private void OnClickBack()
        {
            AudioController.SoundClickButton();
            OnHide();
        }

        private void SetVisible(bool isVisible)
        {
            cvg.alpha = isVisible ? 1 : 0;
            cvg.interactable = isVisible;
            cvg.blocksRaycasts = isVisible;
        }

        #endregion

        #region Info

        private void UpdateInfo()
        {
            PlayerName heroName = _currentInfo.heroName;
            SkillData skillData = _currentInfo.skillData;
            bool isUnlocked = _currentInfo.isUnlocked;

            txtHeroName.text = heroName.ToString();
            txtDescription.text = _currentInfo.heroDescription;
            listImgSkillIcon[0].sprite = _currentInfo.skillIcon.baseAttack;
            listImgSkillIcon[1].sprite = _currentInfo.skillIcon.skill1;
            listImgSkillIcon[2].sprite = _currentInfo.skillIcon.skill2;

            gojUnlock.SetActive(!isUnlocked);
            txtUnlockPrice.text = _currentInfo.unlockPrice + (_currentInfo.moneyType == MoneyType.Coin ? " coin" : " gem");
            txtBuyHeroPrice.text = InappController.Instance.GetPrice(InappController.Instance.shopConfig.GetNonComsumableInAppId(_currentInfo.purchaseName));

            SetUpgradeInfo(UpgradeType.BaseAttack, skillData.baseAttack.upgradeNumber, skillData.baseAttack.upgradeInfo.Length - 1, _currentInfo.currentUpgradePriceSkill0, isUnlocked);
            SetUpgradeInfo(UpgradeType.Skill1, skillData.skill1.upgradeNumber, skillData.skill1.upgradeInfo.Length - 1, _currentInfo.currentUpgradePriceSkill1, isUnlocked);
            SetUpgradeInfo(UpgradeType.Skill2, skillData.skill2.upgradeNumber, skillData.skill2.upgradeInfo.Length - 1, _currentInfo.currentUpgradePriceSkill2, isUnlocked);

            int health = PlayerPrefManager.GetCurrentHealth(heroName);
            SetUpgradeInfo(UpgradeType.Health, health, GameConstant.maxHealth, GameConstant.GetCurrentPriceUpgradeHealth(health), isUnlocked);
            listTxtLevel[(int)UpgradeType.Health].text = "HP " + health;
        }

        private void SetUpgradeInfo(UpgradeType type, int level, int maxLevel, int price, bool isUnlocked)
        {
            bool isMax = level >= maxLevel;
            listTxtLevel[(int)type].text = "Lv " + (level + 1);
            listTxtPrice[(int)type].text = isMax ? "MAX" : price.ToString();
            listBtUpgrade[(int)type].interactable = isUnlocked && !isMax;
        }

        private int GetUpgradePrice(UpgradeType type)
        {
            switch (type)
            {
                case UpgradeType.BaseAttack:
                    return _currentInfo.currentUpgradePriceSkill0;
                case UpgradeType.Skill1:
                    return _currentInfo.currentUpgradePriceSkill1;
                case UpgradeType.Skill2:
                    return _currentInfo.currentUpgradePriceSkill2;
                default:
                    return GameConstant.GetCurrentPriceUpgradeHealth(PlayerPrefManager.GetCurrentHealth(_currentInfo.heroName));
            }
        }

        #endregion

        #region Unlock

        private void OnClickUnlock()
        {
            AudioController.SoundClickButton();
            PlayerUpgradeInfo info = _currentInfo;
            bool isCoin = info.moneyType == MoneyType.Coin;
            int current = isCoin ? PlayerPrefManager.GetCoin() : PlayerPrefManager.GetGem();
            if (current < info.unlockPrice)
            {
                if (isCoin)
                {
                    PopupController.ShowBuyCoinPopup(info.unlockPrice - current, UpdateInfo);
                }
                else
                {
                    PopupController.ShowPopup("You need buy more gem !\nGo to shop ?", MainMenuUIController.instance.pnlShop.Show, null, "UNLOCK HERO");
                }
                return;
            }

            PopupController.ShowPopup("Unlock " + info.heroName + " for " + txtUnlockPrice.text + " ?", () =>
            {
                current -= info.unlockPrice;
                if (isCoin)
                {
                    PlayerPrefManager.SetCoin(current);
                    if (GameManager.onCoinChange != null)
                        GameManager.onCoinChange(current);
                }
                else
                {
                    PlayerPrefManager.SetGem(current);
                    if (GameManager.onGemChange != null)
                        GameManager.onGemChange(current);
                }
                Analytics.LogSpentCredit("unlock" + info.heroName, info.unlockPrice);
                OnHeroUnlocked(info.heroName);
            }, null, "UNLOCK HERO");
        }

        private void OnClickBuyHero()
        {
            AudioController.SoundClickButton();
            InappController.Instance.BuyProduct(InappController.Instance.shopConfig.GetNonComsumableInAppId(_currentInfo.purchaseName));
        }

        private void OnBuySuccess(Product product)
        {
            if (_currentInfo == null)
                return;

            string inAppId = InappController.Instance.shopConfig.GetNonComsumableInAppId(_currentInfo.purchaseName);
            if (product.definition.id.EndsWith("." + inAppId))
            {
                OnHeroUnlocked(_currentInfo.heroName);
            }
        }

        private void OnHeroUnlocked(PlayerName heroName)
        {
            PlayerPrefManager.SetUnlockedPlayer(heroName, true);
            PopupController.ShowToast(heroName + " unlocked !", ToastPost.Top);
            listHeroImage[(int)heroName].RefreshInfo();
            UpdateInfo();
        }

        #endregion

        #region Upgrade

        private void OnClickUpgrade(UpgradeType type)
        {
            AudioController.SoundClickButton();
            int price = GetUpgradePrice(type);
            int coin = PlayerPrefManager.GetCoin();
            if (coin < price)
            {
                PopupController.ShowBuyCoinPopup(price - coin, UpdateInfo);
                return;
            }

            coin -= price;
            PlayerPrefManager.SetCoin(coin);
            if (GameManager.onCoinChange != null)
                GameManager.onCoinChange(coin);
            Analytics.LogSpentCredit("upgrade" + type, price);

            switch (type)
            {
                case UpgradeType.BaseAttack:
                    _currentInfo.UpgradeBaseAttack();
                    break;
                case UpgradeType.Skill1:
                    _currentInfo.UpgradeSkill1();
                    break;
                case UpgradeType.Skill2:
                    _currentInfo.UpgradeSkill2();
                    break;
                case UpgradeType.Health:
                    PlayerPrefManager.SetCurrentHealth(_currentInfo.heroName, PlayerPrefManager.GetCurrentHealth(_currentInfo.heroName) + 1);
                    break;
            }
            SaveUpgrade(_currentInfo);
            PopupController.ShowToast("Upgrade success !", ToastPost.Top);
            UpdateInfo();

            if (GameManager.instance.tutorialStep == TutorialStep.UpgradeCharacter)
            {
                GameManager.instance.tutorialStep = TutorialStep.Completed;
                MainMenuUIController.instance.pnlTutorial.Completed();
            }
        }

        #endregion

        #region PlayerPrefs

        private static string UpgradeKey(PlayerUpgradeInfo info, int skillIndex)
        {
            return info.heroName + "upgradeSkill" + skillIndex;
        }

        private void LoadUpgrade(PlayerUpgradeInfo info)
        {
            info.skillData.baseAttack.upgradeNumber = PlayerPrefs.GetInt(UpgradeKey(info, 0));
            info.skillData.skill1.upgradeNumber = PlayerPrefs.GetInt(UpgradeKey(info, 1));
            info.skillData.skill2.upgradeNumber = PlayerPrefs.GetInt(UpgradeKey(info, 2));
        }

        private void SaveUpgrade(PlayerUpgradeInfo info)
        {
            PlayerPrefs.SetInt(UpgradeKey(info, 0), info.skillData.baseAttack.upgradeNumber);
            PlayerPrefs.SetInt(UpgradeKey(info, 1), info.skillData.skill1.upgradeNumber);
            PlayerPrefs.SetInt(UpgradeKey(info, 2), info.skillData.skill2.upgradeNumber);
            PlayerPrefs.Save();
        }

        #endregion
    }
}
