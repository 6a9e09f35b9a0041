/*
 * Runs the main-menu shop: it sells non-consumable packs (remove ads, character combos) and gem
 * packs through InappController, trades gems for coins and grants free gems for a rewarded video.
 * Awake wires the buttons and subscribes to static InappController and GameManager events, and
 * OnDestroy removes the same handlers. Start fills the labels from shopConfig and calls OnShopInit
 * at once if the store is already initialised; otherwise onInitSuccess triggers it later.
 * OnShopInit applies every owned product the store reports, and OnBuySuccess applies a single
 * purchased product; both grant the one-time gem bonuses only while the PlayerPrefManager
 * non-consumable flag is unset, then set it. Show, Hide and OnShowComplete also move the OpenShop
 * and UpgradeCharacter tutorial steps.
 */
using DG.Tweening;
using Scripts.MainMenu;
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelShop : BasePanelUI
    {
        public ShopConfig shopConfig;

        /// <summary>
        /// Toggle i shows or hides tab content arrGojTab[i], so both arrays must be in the same
        /// order and arrGojTab at least as long.
        /// </summary>
        public Toggle[] arrTgShopTab;
        public GameObject[] arrGojTab;

        [Space(20f)]
        public Text txtCoin;
        public Text txtGem;

        [Space(10f)]
        public Button btRestore;
        public Button btBack;
        public Button btAddMoney;

        [Space(10f)]
        public Button btWatchAds;
        public Button btRemoveAds;

        [Space(10f)]
        public Text txtPriceComboChar3;
        public Button btBuyComboChar3;
        public Text txtPriceComboChar1;
        public Button btBuyComboChar1;
        public Text txtPriceComboAllChar;
        public Button btBuyComboAllChar;

        /// <summary>
        /// Button i of listBtBuyGem buys shopConfig.listGemPack[i], and button i of listBtExCoin
        /// uses listGemToCoinExchange[i], so the arrays must follow the config order.
        /// </summary>
        [Space(10f)]
        public Button[] listBtBuyGem;
        public Button[] listBtExCoin;

        [Space(10f)]
        public Text txtPriceRemoveAds;
        /// <summary>
        /// These labels are filled by index from shopConfig lists; a label array longer than its
        /// list throws an index error in Start or OnShopInit.
        /// </summary>
        public Text[] listTextPricePurchaseGem;
        public Text[] listTextNumberGemPurchase;
        public Text[] listTextPricePurchaseCoin;
        public Text[] listTextNumberCoinPurchase;

        private void Awake()
        {
            btBuyComboChar3.onClick.AddListener(OnClickBuyComboChar3);
            btBuyComboChar1.onClick.AddListener(OnClickBuyComboChar1);
            btBuyComboAllChar.onClick.AddListener(OnClickBuyComboAllChar);
            btRemoveAds.onClick.AddListener(OnClickRemoveAds);
            btWatchAds.onClick.AddListener(OnClickWatchAds);
            btBack.onClick.AddListener(OnClickBack);
            // The add-money button opens the shop by calling Show directly.
            btAddMoney.onClick.AddListener(Show);
            btRestore.onClick.AddListener(OnClickRestore);

            //Check if user completed purchased
            if (PlayerPrefManager.GetRemoveAds())
            {
                btRemoveAds.gameObject.SetActive(false);
            }
            // Buttons for packs already recorded in PlayerPrefManager are hidden at startup; the
            // store's own ownership is applied later in OnShopInit.
            if (PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.char3combo))
            {
                btBuyComboChar3.gameObject.SetActive(false);
            }
            if (PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.char1combo))
            {
                btBuyComboChar1.gameObject.SetActive(false);
            }
            if (PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.allchar))
            {
                btBuyComboAllChar.gameObject.SetActive(false);
            }

            for (int i = 0; i < listBtBuyGem.Length; i++)
            {
                // Each lambda captures its own copy of the index, not the shared loop variable.
                int index = i;
                listBtBuyGem[i].onClick.AddListener(() =>
                {
                    OnClickBuyGem(index);
                });
            }

            for (int i = 0; i < listBtExCoin.Length; i++)
            {
                int index = i;
                listBtExCoin[i].onClick.AddListener(() =>
                {
                    OnClickExCoin(index);
                });
            }

            // The events are static and outlive this panel, which is why OnDestroy removes exactly
            // these handlers.
            InappController.onBuyFailed += OnBuyFailed;
            InappController.onBuySuccess += OnBuySuccess;
            InappController.onInitSuccess += OnShopInit;

            GameManager.onCoinChange += OnCoinChange;
            GameManager.onGemChange += OnGemChange;
        }

        private void Start()
        {
            // The add-money hint appears only in the OpenShop tutorial step.
            if (GameManager.instance.tutorialStep != TutorialStep.Completed)
            {
                if (GameManager.instance.tutorialStep == TutorialStep.OpenShop)
                {
                    MainMenuUIController.instance.pnlTutorial.ShowTut(btAddMoney.transform, new Vector2(0, 0), 1);
                }
            }

            // If the store finished initialising before this Start, onInitSuccess has already
            // fired, so prices and ownership are applied here directly.
            if (InappController.Instance.IsInitialized())
            {
                OnShopInit();
            }

            // Each loop runs over the label array's length and reads the config list at the same
            // index.
            for (int i = 0; i < listTextNumberGemPurchase.Length; i++)
            {
                listTextNumberGemPurchase[i].text = shopConfig.listGemPack[i].gemNumber.ToString();
            }
            for (int i = 0; i < listTextPricePurchaseCoin.Length; i++)
            {
                listTextPricePurchaseCoin[i].text = shopConfig.listGemToCoinExchange[i].gemPay.ToString();
            }
            for (int i = 0; i < listTextNumberCoinPurchase.Length; i++)
            {
                listTextNumberCoinPurchase[i].text = shopConfig.listGemToCoinExchange[i].coinReceive.ToString();
            }

            // Tab listeners are added in Start, so toggle changes made before Start do not switch
            // tabs.
            for (int i = 0; i < arrTgShopTab.Length; i++)
            {
                int index = i;
                arrTgShopTab[i].onValueChanged.AddListener((v) => OnShopTabChange(index, v));
            }
        }

        private void OnDestroy()
        {
            InappController.onBuyFailed -= OnBuyFailed;
            InappController.onBuySuccess -= OnBuySuccess;
            InappController.onInitSuccess -= OnShopInit;

            GameManager.onCoinChange -= OnCoinChange;
            GameManager.onGemChange -= OnGemChange;
        }

        private void Update()
        {
            // Escape hides the shop only while it is in front of the main menu and no popup is
            // open.
            if (!MainMenuUIController.instance.isMainMenuShowing)
            {
                if (MainMenuUIController.instance.isShopShowing)
                {
                    if (!PopupController.isShowing)
                    {
                        if (Input.GetKeyDown(KeyCode.Escape))
                        {
                            Hide();
                        }
                    }
                }
            }
        }

        private void OnShopTabChange(int tabIndex, bool value)
        {
            arrGojTab[tabIndex].SetActive(value);
        }

        private void OnCoinChange(int newCoin)
        {
            txtCoin.text = newCoin.ToString();
        }

        private void OnGemChange(int newGem)
        {
            txtGem.text = newGem.ToString();
        }

        private void OnClickBack()
        {
            Hide();
        }

        /// <summary>
        /// Both Back and Escape go through here: it plays the click sound, moves back to the main
        /// menu and closes the hint in either shop tutorial step.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            AudioController.SoundClickButton();
            MainMenuUIController.instance.MoveFromShopToMainMenu();

            if (GameManager.instance.tutorialStep == TutorialStep.OpenShop ||
                GameManager.instance.tutorialStep == TutorialStep.UpgradeCharacter)
            {
                MainMenuUIController.instance.pnlTutorial.Completed();
            }
        }

        public override void OnShowComplete()
        {
            base.OnShowComplete();
        
            // The first full show in the OpenShop step moves the tutorial to UpgradeCharacter,
            // points the hint at Back and gives 200 coins; the step change keeps this from running
            // twice, e.g. 50 coins become 250 once.
            if (GameManager.instance.tutorialStep == TutorialStep.OpenShop)
            {
                GameManager.instance.tutorialStep = TutorialStep.UpgradeCharacter;

                MainMenuUIController.instance.pnlTutorial.Completed();
                MainMenuUIController.instance.pnlTutorial.ShowTut(btBack.transform, new Vector2(0, 0), 3);

                //give reward 200 coin
                int currentCoin = PlayerPrefManager.GetCoin();
                currentCoin += 200;
                txtCoin.text = currentCoin.ToString();
                PlayerPrefManager.SetCoin(currentCoin);
                PopupController.ShowToast("+ 200 coin. You can buy something here!", ToastPost.Top);
            }
        }

        public override void Show()
        {
            base.Show();
            // base.Show always runs, but the sound and the move to the shop happen only from the
            // main menu or the upgrade menu.
            if (!MainMenuUIController.instance.isMainMenuShowing && !MainMenuUIController.instance.isUpgradeMenuShowing)
            {
                return;
            }
            AudioController.SoundClickButton();
            MainMenuUIController.instance.MoveToShop();
        }

        private void OnClickRestore()
        {
            InappController.Instance.RestorePurchases();
        }

        private void OnClickWatchAds()
        {
            AudioController.SoundClickButton();
            PersistentSingleton<AdmobAds>.Instance.ShowVideoReward(HandleShowAdsResult);
            Analytics.LogVideoShop();
        }

        private void HandleShowAdsResult(ShowResult result)
        {
            switch (result)
            {
                // Adds shopConfig.valueFreeGemWatchAds gems; no cooldown is checked here, and a
                // skipped or failed video gives nothing.
                case ShowResult.Finished:
                    int currentGem = PlayerPrefManager.GetGem();
                    int reward = shopConfig.valueFreeGemWatchAds;
                    currentGem += reward;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                    PopupController.ShowToast("Collect " + reward + " gem !", ToastPost.Center);
                    break;
                case ShowResult.Skipped:
                    PopupController.ShowPopup("Please wait video end !");
                    break;
                case ShowResult.Failed:
                    PopupController.ShowPopup("No ads available !");
                    break;
            }
        }

        private void OnClickRemoveAds()
        {
            AudioController.SoundClickButton();
            // Each buy button only starts the purchase with the id from shopConfig; the reward is
            // granted in OnBuySuccess when InappController raises onBuySuccess.
            InappController.Instance.BuyProduct(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.remove_ads));
        }

        private void OnClickBuyComboChar3()
        {
            AudioController.SoundClickButton();
            InappController.Instance.BuyProduct(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char3combo));
        }

        private void OnClickBuyComboChar1()
        {
            AudioController.SoundClickButton();
            InappController.Instance.BuyProduct(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char1combo));
        }

        private void OnClickBuyComboAllChar()
        {
            AudioController.SoundClickButton();
            InappController.Instance.BuyProduct(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.allchar));
        }

        private void OnClickBuyGem(int index)
        {
            AudioController.SoundClickButton();
            // The pack is taken by the button's index from Awake.
            InappController.Instance.BuyProduct(shopConfig.listGemPack[index].inAppId);
        }

        /// <summary>
        /// Fills the price labels with the strings GetPrice returns for each product id, then
        /// re-applies every non-consumable the store reports as owned, so running it again keeps
        /// the same state.
        /// </summary>
        private void OnShopInit()
        {
            txtPriceRemoveAds.text = InappController.Instance.GetPrice(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.remove_ads));
            txtPriceComboChar3.text = InappController.Instance.GetPrice(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char3combo));
            txtPriceComboChar1.text = InappController.Instance.GetPrice(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char1combo));
            txtPriceComboAllChar.text = InappController.Instance.GetPrice(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.allchar));
            for (int i = 0; i < listTextPricePurchaseGem.Length; i++)
            {
                listTextPricePurchaseGem[i].text = InappController.Instance.GetPrice(shopConfig.listGemPack[i].inAppId);
            }

            // The remove-ads state is set on every run, but the 400 gem bonus is granted only
            // while the remove_ads flag is unset, e.g. 100 gems become 500 once and stay 500 on
            // later runs.
            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.remove_ads)))
            {
                Debug.Log("da mua remove ads");
                DataManager.SetRemoveAds(true);

                PlayerPrefManager.SetRemoveAds();
                btRemoveAds.gameObject.SetActive(false);
                if (!PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.remove_ads))
                {
                    PlayerPrefManager.SetNonComsumableItem(NonComsumableItemName.remove_ads);

                    int currentGem = PlayerPrefManager.GetGem();
                    currentGem += 400;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                }
            }

            // These plain unlocks have no flag guard; setting an unlock or the double-coin state
            // again leaves it unchanged.
            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.x2reward)))
            {
                Debug.Log("da mua double reward");
                PlayerPrefManager.SetDoubleCoin();
            }

            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char4)))
            {
                Debug.Log("da mua char4");
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Worgen, true);
            }

            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char3)))
            {
                Debug.Log("da mua char3");
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Kenshin, true);
            }

            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char1)))
            {
                Debug.Log("da mua char1");
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
            }

            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char2)))
            {
                Debug.Log("da mua char2");
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Thor, true);
            }

            // Each combo unlocks its character and adds its gems (1500, 500, or 4000 with all four
            // characters) only the first time, after which the stored flag blocks the bonus.
            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char3combo)))
            {
                Debug.Log("da mua char3combo");
                if (!PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.char3combo))
                {
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Kenshin, true);
                    PlayerPrefManager.SetNonComsumableItem(NonComsumableItemName.char3combo);

                    int currentGem = PlayerPrefManager.GetGem();
                    currentGem += 1500;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                }
            }

            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char1combo)))
            {
                Debug.Log("da mua char1combo");
                if (!PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.char1combo))
                {
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
                    PlayerPrefManager.SetNonComsumableItem(NonComsumableItemName.char1combo);

                    int currentGem = PlayerPrefManager.GetGem();
                    currentGem += 500;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                }
            }

            if (InappController.Instance.IsOwned(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.allchar)))
            {
                Debug.Log("da mua allchar");
                if (!PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.allchar))
                {
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Thor, true);
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Kenshin, true);
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Worgen, true);
                    PlayerPrefManager.SetNonComsumableItem(NonComsumableItemName.allchar);

                    int currentGem = PlayerPrefManager.GetGem();
                    currentGem += 4000;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                }
            }
        }

        /// <summary>
        /// Each check uses Contains, so the product matches any block whose configured id is a
        /// substring of the purchased id, and more than one block can run for one purchase.
        /// </summary>
        private void OnBuySuccess(Product e)
        {
            Debug.Log("shop OnBuySuccess " + e.definition.id);
            if (e.definition.id.Contains(shopConfig.GetNonComsumableInAppId(NonComsumableItemName.remove_ads)))
            {
                DataManager.SetRemoveAds(true);

                PlayerPrefManager.SetRemoveAds();
                btRemoveAds.gameObject.SetActive(false);
                // The 400 gem bonus and its toast appear only when the remove_ads flag is unset,
                // so a repeated success event does not pay twice.
                if (!PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.remove_ads))
                {
                    PlayerPrefManager.SetNonComsumableItem(NonComsumableItemName.remove_ads);
                    
                    int reward = 400;
                    int currentGem = PlayerPrefManager.GetGem();
                    currentGem += reward;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                    PopupController.ShowToast("+" + reward + " gem", ToastPost.Top);
                }
            }

            // Unlike the first check, these ids come from InappController.Instance.shopConfig
            // rather than this panel's shopConfig.
            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.x2reward)))
            {
                PlayerPrefManager.SetDoubleCoin();
            }

            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char4)))
            {
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Worgen, true);
            }

            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char3)))
            {
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Kenshin, true);
            }

            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char1)))
            {
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
            }

            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char2)))
            {
                PlayerPrefManager.SetUnlockedPlayer(PlayerName.Thor, true);
            }

            // The character combo bonuses use the same flag guard as remove ads, so each pack's
            // gems are added once.
            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char3combo)))
            {
                if (!PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.char3combo))
                {
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Kenshin, true);
                    PlayerPrefManager.SetNonComsumableItem(NonComsumableItemName.char3combo);

                    int reward = 1500;
                    int currentGem = PlayerPrefManager.GetGem();
                    currentGem += reward;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                    PopupController.ShowToast("+" + reward + " gem", ToastPost.Top);
                }
            }

            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.char1combo)))
            {
                if (!PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.char1combo))
                {
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
                    PlayerPrefManager.SetNonComsumableItem(NonComsumableItemName.char1combo);

                    int reward = 500;
                    int currentGem = PlayerPrefManager.GetGem();
                    currentGem += reward;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                    PopupController.ShowToast("+" + reward + " gem", ToastPost.Top);
                }
            }

            if (e.definition.id.Contains(InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.allchar)))
            {
                if (!PlayerPrefManager.CheckNonComsumableItem(NonComsumableItemName.allchar))
                {
                    PlayerPrefManager.SetNonComsumableItem(NonComsumableItemName.allchar);

                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Edger, true);
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Thor, true);
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Kenshin, true);
                    PlayerPrefManager.SetUnlockedPlayer(PlayerName.Worgen, true);

                    int reward = 4000;
                    int currentGem = PlayerPrefManager.GetGem();
                    currentGem += reward;
                    PlayerPrefManager.SetGem(currentGem);
                    txtGem.text = currentGem.ToString();
                    PopupController.ShowToast("+" + reward + " gem", ToastPost.Top);
                }
            }

            // Gem packs are tested in order 0 to 5 with else-if, so at most one pack is credited
            // per purchase, and the list is read up to the index where a match is found, e.g. a
            // purchase of pack 2 reads entries 0, 1 and 2.
            if (e.definition.id.Contains(shopConfig.listGemPack[0].inAppId))
            {
                int currentGem = PlayerPrefManager.GetGem();
                currentGem += shopConfig.listGemPack[0].gemNumber;
                txtGem.text = currentGem.ToString();
                PlayerPrefManager.SetGem(currentGem);
                PopupController.ShowToast("+" + shopConfig.listGemPack[0].gemNumber + " gem", ToastPost.Top);
            }
            else if (e.definition.id.Contains(shopConfig.listGemPack[1].inAppId))
            {
                int currentGem = PlayerPrefManager.GetGem();
                currentGem += shopConfig.listGemPack[1].gemNumber;
                txtGem.text = currentGem.ToString();
                PlayerPrefManager.SetGem(currentGem);
                PopupController.ShowToast("+" + shopConfig.listGemPack[1].gemNumber + " gem", ToastPost.Top);
            }
            else if (e.definition.id.Contains(shopConfig.listGemPack[2].inAppId))
            {
                int currentGem = PlayerPrefManager.GetGem();
                currentGem += shopConfig.listGemPack[2].gemNumber;
                txtGem.text = currentGem.ToString();
                PlayerPrefManager.SetGem(currentGem);
                PopupController.ShowToast("+" + shopConfig.listGemPack[2].gemNumber + " gem", ToastPost.Top);
            }
            else if (e.definition.id.Contains(shopConfig.listGemPack[3].inAppId))
            {
                int currentGem = PlayerPrefManager.GetGem();
                currentGem += shopConfig.listGemPack[3].gemNumber;
                txtGem.text = currentGem.ToString();
                PlayerPrefManager.SetGem(currentGem);
                PopupController.ShowToast("+" + shopConfig.listGemPack[3].gemNumber + " gem", ToastPost.Top);
            }
            else if (e.definition.id.Contains(shopConfig.listGemPack[4].inAppId))
            {
                int currentGem = PlayerPrefManager.GetGem();
                currentGem += shopConfig.listGemPack[4].gemNumber;
                txtGem.text = currentGem.ToString();
                PlayerPrefManager.SetGem(currentGem);
                PopupController.ShowToast("+" + shopConfig.listGemPack[4].gemNumber + " gem", ToastPost.Top);
            }
            else if (e.definition.id.Contains(shopConfig.listGemPack[5].inAppId))
            {
                int currentGem = PlayerPrefManager.GetGem();
                currentGem += shopConfig.listGemPack[5].gemNumber;
                txtGem.text = currentGem.ToString();
                PlayerPrefManager.SetGem(currentGem);
                PopupController.ShowToast("+" + shopConfig.listGemPack[5].gemNumber + " gem", ToastPost.Top);
            }

            // This popup appears after every success event, including one whose id matched none of
            // the blocks above.
            PopupController.ShowPopup("Purchase success!");
        }

        private void OnBuyFailed(Product e, PurchaseFailureReason r)
        {
        }

        private void OnClickExCoin(int index)
        {
            AudioController.SoundClickButton();
            int currentGem = PlayerPrefManager.GetGem();
            // The first check uses the gem count at click time; the confirm callback reads the
            // count again before subtracting. For example, gemPay 100 with 250 gems leaves 150
            // gems and adds coinReceive coins.
            if (currentGem >= shopConfig.listGemToCoinExchange[index].gemPay)
            {
                // The trade runs only inside the callback of this popup; without it nothing
                // changes.
                PopupController.ShowPopup("Do you want?", () =>
                {
                    Analytics.LogSpentCredit("buyCoin", shopConfig.listGemToCoinExchange[index].gemPay);
                    currentGem = PlayerPrefManager.GetGem();
                    currentGem -= shopConfig.listGemToCoinExchange[index].gemPay;
                    txtGem.text = currentGem.ToString();
                    PlayerPrefManager.SetGem(currentGem);

                    int currentCoin = PlayerPrefManager.GetCoin();
                    currentCoin += shopConfig.listGemToCoinExchange[index].coinReceive;
                    txtCoin.text = currentCoin.ToString();
                    PlayerPrefManager.SetCoin(currentCoin);
                    PopupController.ShowToast("+" + shopConfig.listGemToCoinExchange[index].coinReceive + " coin", ToastPost.Center);
                }, null, "BUY COIN");
            }
            else
            {
                // With too few gems, no confirmation is shown and nothing changes.
                PopupController.ShowPopup("You need buy more gem !");
            }
        }
    }
}
