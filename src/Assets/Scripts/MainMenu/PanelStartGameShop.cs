/*
 * Runs the pre-game panel where the player ticks start bonus items, each costing costPerItem
 * coins, then pays and loads the story loading scene. Awake restores the last choices (only once
 * the tutorial is completed) and wires each toggle to OnStartItemChange, which recomputes the
 * total through CalTotalCost and then either moves the tutorial hint or saves the choice.
 * OnClickFight charges the coins outside the tutorial, sets the chosen flags on
 * GameManager.instance.bonusItem and loads the scene. A rewarded video grants coinWatchAds coins,
 * and OnShow hides its button until five minutes have passed since the stored last-watch time.
 * Visibility is driven through the CanvasGroup together with the isPopupStartShopShowing flag.
 */
using DG.Tweening;
using Scripts.MainMenu;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelStartGameShop : BasePanelUI
    {
        /// <summary>
        /// Pairs an item kind with the toggle that selects it, so the Inspector sets both in one
        /// array entry.
        /// </summary>
        [Serializable]
        public class ItemToggle
        {
            public StartBonusItemType itemType;
            public Toggle tgButton;
        }

        public CanvasGroup m_cvg;
        public Text txtCostPerItem;
        public Text txtTotalCost;

        [Space(20f)]
        public Button btBack;
        public Button btFight;
        public Button btWatchAdsGetCoin;

        [Space(20f)]
        public ItemToggle[] arrItemToggle;

        /// <summary>
        /// One finished video pays 500 coins, and every ticked item costs 500, so three ticked
        /// items give a totalCost of 1500.
        /// </summary>
        int coinWatchAds = 500;
        int costPerItem = 500;
        /// <summary>
        /// Rebuilt from zero by CalTotalCost on every toggle change and read by OnClickFight when
        /// charging.
        /// </summary>
        int totalCost = 0;

        private void Awake()
        {
            btBack.onClick.AddListener(OnClickBack);
            btFight.onClick.AddListener(OnClickFight);
            btWatchAdsGetCoin.onClick.AddListener(OnClickWatchAdsGetCoin);
            for (int i = 0; i < arrItemToggle.Length; i++)
            {
                
                // Saved choices are restored only after the tutorial, so during it the toggles
                // keep their scene state.
                if (GameManager.instance.tutorialStep == TutorialStep.Completed)
                {
                    // isOn is set before the listener below is added, so restoring a choice does
                    // not run OnStartItemChange or write the choice back.
                    arrItemToggle[i].tgButton.isOn = PlayerPrefManager.GetLastBonusItemChoosed(arrItemToggle[i].itemType);
                }
                
                // The lambda captures this per-iteration local, so each toggle reports its own
                // item type.
                StartBonusItemType itemType = arrItemToggle[i].itemType;
                arrItemToggle[i].tgButton.onValueChanged.AddListener((v) => OnStartItemChange(itemType, v));
            }
            // The label has to match the restored toggles before the panel is first shown.
            CalTotalCost();

            // The panel starts invisible and lets clicks pass through until OnShow.
            m_cvg.alpha = 0;
            m_cvg.interactable = false;
            m_cvg.blocksRaycasts = false;

            txtCostPerItem.text = costPerItem.ToString();
        }
        private void Update()
        {
            // Escape closes this panel only when the main shop and any popup are not on top, so
            // one key press closes only one layer.
            if (!MainMenuUIController.instance.isShopShowing)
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
        public override void Show()
        {
            base.Show();
            OnShow();
        }
        public override void Hide()
        {
            base.Hide();
            OnHide();
        }

        public override void OnShow()
        {
            base.OnShow();
            MainMenuUIController.instance.isPopupStartShopShowing = true;
            m_cvg.alpha = 1;
            m_cvg.interactable = true;
            m_cvg.blocksRaycasts = true;

            DateTime lastWatchAdsGetCoin = PlayerPrefManager.GetLastWatchAdsGetCoin();
            // Elapsed time since the last rewarded video; with the last watch 3 minutes ago, 3 < 5
            // and the button stays hidden.
            TimeSpan t = UnbiasedTime.Instance.Now().Subtract(lastWatchAdsGetCoin);

            btWatchAdsGetCoin.gameObject.SetActive(t.TotalMinutes >= 5);

            // In the first two tutorial steps the hint points at the first item toggle, offset 27
            // units upward.
            if (GameManager.instance.tutorialStep == TutorialStep.Reset ||
                GameManager.instance.tutorialStep == TutorialStep.GamePlay)
            {
                MainMenuUIController.instance.pnlTutorial.ShowTut(arrItemToggle[0].tgButton.transform, Vector2.up * 27f, 0);
            }
        }

        public override void OnHide()
        {
            base.OnHide();
            m_cvg.alpha = 0;
            m_cvg.interactable = false;
            m_cvg.blocksRaycasts = false;
            // The showing flag clears only when the 0.1 s fade completes, so it stays true briefly
            // after the panel is already hidden.
            m_cvg.DOFade(0, .1f).OnComplete(() =>
            {
                MainMenuUIController.instance.isPopupStartShopShowing = false;
            });
        }

        private void OnStartItemChange(StartBonusItemType itemType, bool v)
        {
            CalTotalCost();

            // In the tutorial, ticking any item (not unticking) moves the hint to Fight and the
            // choice is not saved; otherwise every change is saved for the next Awake.
            if (GameManager.instance.tutorialStep == TutorialStep.Reset ||
                GameManager.instance.tutorialStep == TutorialStep.GamePlay)
            {
                if (v)
                {
                    MainMenuUIController.instance.pnlTutorial.Completed();
                    MainMenuUIController.instance.pnlTutorial.ShowTut(btFight.transform, new Vector2(0, 18), 0);
                }
            }
            else
            {
                PlayerPrefManager.SetLastBonusItemChoosed(itemType, v);
            }
        }

        private void CalTotalCost()
        {
            // Each ticked toggle adds costPerItem, so no ticks gives 0 and two ticks give 1000.
            totalCost = 0;
            for (int i = 0; i < arrItemToggle.Length; i++)
            {
                if (arrItemToggle[i].tgButton.isOn)
                {
                    totalCost += costPerItem;
                }
            }

            txtTotalCost.text = totalCost.ToString();
        }

        private void OnClickFight()
        {
            AudioController.SoundClickButton();

            // In the tutorial the items are free: the step becomes GamePlay and no coins are
            // taken.
            if (GameManager.instance.tutorialStep == TutorialStep.Reset ||
                GameManager.instance.tutorialStep == TutorialStep.GamePlay)
            {
                GameManager.instance.tutorialStep = TutorialStep.GamePlay;
            }
            else
            {
                int currentCoin = PlayerPrefManager.GetCoin();
                // When short, the buy-coin popup gets the shortfall, e.g. cost 1000 with 600 owned
                // asks for 400; nothing is charged and the scene does not load.
                if (currentCoin < totalCost)
                {
                    PopupController.ShowBuyCoinPopup(totalCost - currentCoin);
                    return;
                }

                PlayerPrefManager.SetCoin(currentCoin - totalCost);
            }

            // Flags are only set to true here; a flag for an unticked item keeps whatever value it
            // already had.
            for (int i = 0; i < arrItemToggle.Length; i++)
            {
                if (arrItemToggle[i].tgButton.isOn)
                {
                    switch (arrItemToggle[i].itemType)
                    {
                        case StartBonusItemType.Health:
                            GameManager.instance.bonusItem.isHealth = true;
                            break;
                        case StartBonusItemType.Magnet:
                            GameManager.instance.bonusItem.isMagnet = true;
                            break;
                        case StartBonusItemType.Shield:
                            GameManager.instance.bonusItem.isShield = true;
                            break;
                        case StartBonusItemType.SkipZone1:
                            GameManager.instance.bonusItem.isSkipZone1 = true;
                            break;
                    }
                }
            }
          
            // The scene is loaded by its build index, taken from the ScenesName enum value.
            SceneManager.LoadScene((int)ScenesName.LoadingStory);
        }

        private void OnClickBack()
        {
            AudioController.SoundClickButton();
            Hide();
        }

        private void OnClickWatchAdsGetCoin()
        {
            AudioController.SoundClickButton();
            PersistentSingleton<AdmobAds>.Instance.ShowVideoReward(HandleShowRewardAdsResult);
        }

        private void HandleShowRewardAdsResult(ShowResult result)
        {
            switch (result)
            {
                // Credits the coins, stores the current time (which restarts the five-minute
                // wait), hides the button and passes the new total to onCoinChange listeners.
                case ShowResult.Finished:
                    int coin = PlayerPrefManager.GetCoin();
                    PlayerPrefManager.SetCoin(coin + coinWatchAds);
                    PlayerPrefManager.SetLastWatchAdsGetCoin();

                    btWatchAdsGetCoin.gameObject.SetActive(false);

                    PopupController.ShowToast("+" + coinWatchAds + " coin", ToastPost.Top);

                    if (GameManager.onCoinChange != null)
                    {
                        GameManager.onCoinChange(coin + coinWatchAds);
                    }
                    break;
                // A skipped or failed video gives no coins and leaves the stored time as it was.
                case ShowResult.Skipped:
                    PopupController.ShowPopup("Please wait video end to get your reward !");
                    break;
                case ShowResult.Failed:
                    PopupController.ShowPopup("No ads available !");
                    break;
            }
        }
    }
}
