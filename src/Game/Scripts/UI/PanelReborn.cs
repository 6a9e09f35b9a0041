/*
 * Offers the player a paid revive after death, behind a five-second countdown that opens the
 * game-over panel if nothing is chosen. OnShow reads the soul, coin and gem balances, picks prices
 * from GameConstant arrays using how often each revive kind was used, and fades the panel in. Each
 * revive path pauses the countdown while it runs. A success increments its use counter, hides the
 * panel and broadcasts RebornPlayer. A failure or dismissal resumes the countdown through a popup
 * callback, and a purchase refreshes the balances and retries the same revive.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelReborn : MonoBehaviour
    {
        public CanvasGroup m_CanvasGroup;
        public Text txtCoinReborn;
        public Text txtSoulReborn;
        public Text txtSoul;
        public Text txtCoin;
        public Text txtGem;
        public Text txtCountdown;
        public Button btRebornWatchAds;
        public Button btRebornCoin;
        public Button btRebornSoul;
        /// <summary>
        /// Fade durations in seconds, used by DOFade in OnShow and OnHide.
        /// </summary>
        public float showTime = 0.5f;
        public float hideTime = 0.5f;
        /// <summary>
        /// Balances cached by UpdateCoin; the revive handlers compare against and subtract from
        /// these copies, so they must be refreshed after any purchase.
        /// </summary>
        int _currentSoul;
        int _currentCoin;
        int _currentGem;
        /// <summary>
        /// Prices for the current showing, fixed in OnShow.
        /// </summary>
        int _rebornCoin;
        int _rebornSoul;
        /// <summary>
        /// Seconds left before the offer lapses; Update counts it down only while _isPauseCountDow
        /// is false.
        /// </summary>
        float _countDowValue;
        /// <summary>
        /// Throttles the label refresh to twice a second.
        /// </summary>
        float _delayUpdate;
        /// <summary>
        /// Set while an ad, purchase or popup is open, so time spent there does not count against
        /// the player.
        /// </summary>
        bool _isPauseCountDow;

        private void Awake()
        {
            btRebornCoin.onClick.AddListener(OnClickRebornCoin);
            btRebornWatchAds.onClick.AddListener(OnClickRebornWatchAds);
            btRebornSoul.onClick.AddListener(OnClickRebornBySoul);
            // Buttons stay unclickable until the fade-in started by OnShow completes.
            m_CanvasGroup.interactable = false;
        }

        private void Update()
        {
            if (_isPauseCountDow) return;
            if (_countDowValue > 0)
            {
                _countDowValue -= Time.deltaTime;
                // Example: 1.2 s after showing, 3.8 remains and CeilToInt makes the label read 4.
                _delayUpdate -= Time.deltaTime;
                if (_delayUpdate <= 0)
                {
                    _delayUpdate = 0.5f;
                    txtCountdown.text = Mathf.CeilToInt(_countDowValue).ToString();
                }
                // Running out counts as declining the revive.
                if (_countDowValue <= 0)
                {
                    OnClickExit();
                }
            }
        }

        public void OnShow()
        {
            if (PersistentSingleton<AdmobAds>.Instance.IsLoaded())
            {
                GameManager.instance.isAdShowing = true;
                PersistentSingleton<AdmobAds>.Instance.ShowInterstitial();
            }
            else
            {
                PersistentSingleton<AdmobAds>.Instance.RequestInterstitial();
            }
            UpdateCoin();
            _isPauseCountDow = false;
            _countDowValue = 5;
            int index = 0;
            // The coin button appears only while rebornByCoin is at most zero; the clamp keeps the
            // index inside rebornCoin, so any such count reads element 0.
            if (GameController.instance.rebornByCoin <= 0)
            {
                index = Mathf.Clamp(GameController.instance.rebornByCoin, 0, GameConstant.rebornCoin.Length - 1);
                _rebornCoin = GameConstant.rebornCoin[index];
                txtCoinReborn.text = _rebornCoin.ToString();
                btRebornCoin.gameObject.SetActive(true);
            }
            else
            {
                btRebornCoin.gameObject.SetActive(false);
            }
            // Souls have no use limit: the count is clamped to the last entry, so once every tier
            // is used the top price repeats, e.g. length 3 and rebornBySoul 5 give index 2.
            index = Mathf.Clamp(GameController.instance.rebornBySoul, 0, GameConstant.rebornSoul.Length - 1);
            _rebornSoul = GameConstant.rebornSoul[index];
            txtSoulReborn.text = _rebornSoul.ToString();
            btRebornWatchAds.gameObject.SetActive(GameController.instance.rebornByAds <= 0);

            txtCountdown.text = "5";
            // Alpha is zeroed before activation so the panel fades in from invisible rather than
            // flashing.
            m_CanvasGroup.alpha = 0;
            gameObject.SetActive(true);
            m_CanvasGroup.DOFade(1, showTime).OnComplete(() =>
            {
                m_CanvasGroup.interactable = true;
            });
        }

        public void OnHide()
        {
            // Disabled at once so no second click lands during the fade-out.
            m_CanvasGroup.interactable = false;
            m_CanvasGroup.DOFade(0, hideTime).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void ImmediateHide()
        {
            gameObject.SetActive(false);
        }

        private void OnClickRebornWatchAds()
        {
            AudioController.SoundClickButton();
            _isPauseCountDow = true;
            PersistentSingleton<AdmobAds>.Instance.ShowVideoReward(HandleShowRewardAdsResult);
            Analytics.LogRespawnByVideo();
        }

        private void HandleShowRewardAdsResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    GameController.instance.rebornByAds++;
                    OnHide();
                    CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.RebornPlayer);
                    break;
                // Skipped and failed ads do not count as a use; closing the popup resumes the
                // countdown.
                case ShowResult.Skipped:
                    PopupController.ShowPopup("Please wait video end !", string.Empty, () =>
                    {
                        _isPauseCountDow = false;
                    }, false);
                    break;
                case ShowResult.Failed:
                    PopupController.ShowPopup("No ads available !", string.Empty, () =>
                    {
                        _isPauseCountDow = false;
                    }, false);
                    break;
            }
        }

        private void OnClickRebornCoin()
        {
            AudioController.SoundClickButton();
            _isPauseCountDow = true;
            if (_currentCoin >= _rebornCoin)
            {
                Analytics.LogSpentCredit("rebornCoin", _rebornCoin);
                // The cached balance is reduced first and then written to PlayerPrefManager,
                // keeping the label and saved value equal.
                _currentCoin -= _rebornCoin;
                PlayerPrefManager.SetCoin(_currentCoin);
                txtCoin.text = _currentCoin.ToString();
                GameController.instance.rebornByCoin++;
                OnHide();
                CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.RebornPlayer);
            }
            else if (_currentGem * GameConstant.coinPerGem >= _rebornCoin)
            {
                // Coins fall short, but gems converted at coinPerGem would cover the price, e.g.
                // price 300, coinPerGem 100 and 3 gems give 300. A purchase goes to
                // OnBuyCoinSuccess, and the last callback resumes the countdown.
                PopupController.ShowBuyCoinPopup(_rebornCoin, OnBuyCoinSuccess, null, () =>
                {
                    _isPauseCountDow = false;
                });
            }
            else
            {
                PopupController.ShowPopup("You have not enough money !", "R.I.P", () =>
                {
                    _isPauseCountDow = false;
                }, false);
            }
        }

        private void OnClickRebornBySoul()
        {
            AudioController.SoundClickButton();
            _isPauseCountDow = true;
            if (_currentSoul >= _rebornSoul)
            {
                _currentSoul -= _rebornSoul;
                PlayerPrefManager.numberSoul = _currentSoul;
                txtSoul.text = _currentSoul.ToString();
                GameController.instance.rebornBySoul++;
                OnHide();
                CustomMessage.MessageManager.Broadcast(CustomMessage.MessageName.RebornPlayer);
            }
            else
            {
                // OnBuySoulComplete either retries after a purchase or resumes the countdown.
                PopupController.ShowPopupBuySoul(OnBuySoulComplete);
            }
        }

        void UpdateCoin()
        {
            _currentSoul = PlayerPrefManager.numberSoul;
            _currentCoin = PlayerPrefManager.GetCoin();
            _currentGem = PlayerPrefManager.GetGem();
            txtSoul.text = _currentSoul.ToString();
            txtCoin.text = _currentCoin.ToString();
            txtGem.text = _currentGem.ToString();
        }

        void OnBuyCoinSuccess()
        {
            UpdateCoin();
            PopupController.ShowToast("Success !", ToastPost.Top);
            // Retries with the refreshed balances, so a purchase that still leaves coins short
            // goes through the same three checks again.
            OnClickRebornCoin();
        }

        void OnBuySoulComplete(bool isSuccess)
        {
            if (isSuccess)
            {
                UpdateCoin();
                PopupController.ShowToast("Success !", ToastPost.Top);
                OnClickRebornBySoul();
            }
            else
            {
                _isPauseCountDow = false;
            }
        }

        void OnClickExit()
        {
            AudioController.SoundClickButton();
            // Pausing keeps Update idle; the next OnShow clears the flag and resets the countdown
            // to 5.
            _isPauseCountDow = true;
            OnHide();
            GamePlayUIController.instance.pnlGameOver.OnShow();
        }
    }
}
