using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public enum ToastPost
    {
        Top,
        Center
    }

    public class PopupController : MonoBehaviour
    {
        #region Properties

        public static bool isShowing { get; set; }

        public static PopupController instance { get; private set; }

        #endregion

        #region Variables

        public PanelDefaultPopup pnlDefaultPopup;

        [Space(10f)]
        public RectTransform rtfToast;
        public Text txtToast;
        public float toastTime = 1.5f;
        public float toastTopPosY = 400f;

        [Space(10f)]
        public int soulNumberPerBuy = 5;
        public int gemPerSoul = 10;

        private static readonly Queue<Action> _waitingPopups = new Queue<Action>();

        #endregion

        #region MonoBehaviour callbacks

        private void Awake()
        {
            if (instance)
            {
                DestroyImmediate(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(gameObject);
            isShowing = false;
            _waitingPopups.Clear();
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        #endregion

        #region Public Method

        public static void ShowPopup(string content, string title = null, Action actionOk = null, bool isCanCancel = false)
        {
            Show("Popup: " + content, () => instance.pnlDefaultPopup.ShowPopup(content, title, actionOk, isCanCancel));
        }

        public static void ShowPopup(string content, Action actionYes, Action actionNo = null, string title = null)
        {
            Show("Popup: " + content, () => instance.pnlDefaultPopup.ShowPopup(content, title, actionYes, actionNo));
        }

        public static void ShowToast(string content, ToastPost post)
        {
            Debug.Log("Toast: " + content);
            if (!instance)
                return;

            RectTransform rtf = instance.rtfToast;
            instance.txtToast.text = content;
            rtf.anchoredPosition = new Vector2(0, post == ToastPost.Top ? instance.toastTopPosY : 0);
            rtf.gameObject.SetActive(true);
            rtf.DOKill();
            rtf.DOAnchorPosY(rtf.anchoredPosition.y + 50f, instance.toastTime).SetUpdate(true).OnComplete(() =>
            {
                rtf.gameObject.SetActive(false);
            });
        }

        public static void ShowBuyCoinPopup(int coinNeed, Action onSuccess = null, Action onFail = null, Action onClose = null)
        {
            int gemPay = Mathf.CeilToInt(coinNeed / (float)GameConstant.coinPerGem);
            if (PlayerPrefManager.GetGem() < gemPay)
            {
                ShowPopup("You need " + coinNeed + " more coin.\nYou have not enough gem !", "BUY COIN", () =>
                {
                    if (onFail != null)
                        onFail();
                });
                return;
            }

            ShowPopup("You need " + coinNeed + " more coin.\nBuy " + coinNeed + " coin for " + gemPay + " gem ?", () =>
            {
                Analytics.LogSpentCredit("buyCoin", gemPay);
                int gem = PlayerPrefManager.GetGem() - gemPay;
                int coin = PlayerPrefManager.GetCoin() + coinNeed;
                PlayerPrefManager.SetGem(gem);
                PlayerPrefManager.SetCoin(coin);
                if (GameManager.onGemChange != null)
                    GameManager.onGemChange(gem);
                if (GameManager.onCoinChange != null)
                    GameManager.onCoinChange(coin);
                if (onSuccess != null)
                    onSuccess();
            }, onClose, "BUY COIN");
        }

        public static void ShowPopupBuySoul(Action<bool> onComplete)
        {
            int soulNumber = instance ? instance.soulNumberPerBuy : 0;
            int gemPay = soulNumber * (instance ? instance.gemPerSoul : 0);
            if (PlayerPrefManager.GetGem() < gemPay)
            {
                ShowPopup("You have not enough gem to buy soul !", "BUY SOUL", () => onComplete(false));
                return;
            }

            ShowPopup("Buy " + soulNumber + " soul for " + gemPay + " gem ?", () =>
            {
                Analytics.LogSpentCredit("buySoul", gemPay);
                int gem = PlayerPrefManager.GetGem() - gemPay;
                PlayerPrefManager.SetGem(gem);
                PlayerPrefManager.numberSoul += soulNumber;
                if (GameManager.onGemChange != null)
                    GameManager.onGemChange(gem);
                onComplete(true);
            }, () => onComplete(false), "BUY SOUL");
        }

        public static void ShowPopupBuyDoubleReward(Action onSuccess)
        {
            string inAppId = InappController.Instance.shopConfig.GetNonComsumableInAppId(NonComsumableItemName.x2reward);
            ShowPopup("Double the coin of every run, for ever !\nPrice: " + InappController.Instance.GetPrice(inAppId), () =>
            {
                BuyProduct(inAppId, () =>
                {
                    PlayerPrefManager.SetDoubleCoin();
                    onSuccess();
                });
            }, null, "DOUBLE REWARD");
        }

        public static void ShowPopupSellHero(PlayerName heroName)
        {
            if (PlayerPrefManager.CheckUnlockedPlayer(heroName))
                return;

            PlayerUpgradeInfo info = Resources.Load<PlayerUpgradeInfo>("PlayerUpgradeInfo/PlayerUpgradeInfo_" + (int)heroName);
            bool isCoin = info.moneyType == MoneyType.Coin;
            string money = isCoin ? " coin" : " gem";
            ShowPopup("Do you like " + heroName + " ?\nUnlock " + heroName + " for " + info.unlockPrice + money + " ?", () =>
            {
                int current = isCoin ? PlayerPrefManager.GetCoin() : PlayerPrefManager.GetGem();
                if (current >= info.unlockPrice)
                {
                    current -= info.unlockPrice;
                    if (isCoin)
                        PlayerPrefManager.SetCoin(current);
                    else
                        PlayerPrefManager.SetGem(current);
                    PlayerPrefManager.SetUnlockedPlayer(heroName, true);
                    ShowToast(heroName + " unlocked !", ToastPost.Top);
                    return;
                }

                string inAppId = InappController.Instance.shopConfig.GetNonComsumableInAppId(info.purchaseName);
                ShowPopup("You have not enough" + money + " !\nBuy " + heroName + " for " + InappController.Instance.GetPrice(inAppId) + " ?", () =>
                {
                    BuyProduct(inAppId, () =>
                    {
                        PlayerPrefManager.SetUnlockedPlayer(heroName, true);
                        ShowToast(heroName + " unlocked !", ToastPost.Top);
                    });
                }, null, "UNLOCK HERO");
            }, null, "UNLOCK HERO");
        }

        public static void ShowNextPopup()
        {
            if (_waitingPopups.Count > 0)
                _waitingPopups.Dequeue()();
        }

        #endregion

        #region Private Method

        private static void Show(string log, Action show)
        {
            Debug.Log(log);
            if (!instance)
                return;

            if (isShowing)
                _waitingPopups.Enqueue(show);
            else
                show();
        }

        private static void BuyProduct(string inAppId, Action onBought)
        {
            Action<UnityEngine.Purchasing.Product> onSuccess = null;
            Action<UnityEngine.Purchasing.Product, UnityEngine.Purchasing.PurchaseFailureReason> onFailed = null;
            onSuccess = product =>
            {
                if (!product.definition.id.EndsWith("." + inAppId))
                    return;
                InappController.onBuySuccess -= onSuccess;
                InappController.onBuyFailed -= onFailed;
                onBought();
            };
            onFailed = (product, reason) =>
            {
                InappController.onBuySuccess -= onSuccess;
                InappController.onBuyFailed -= onFailed;
            };
            InappController.onBuySuccess += onSuccess;
            InappController.onBuyFailed += onFailed;
            InappController.Instance.BuyProduct(inAppId);
        }

        #endregion
    }
}
