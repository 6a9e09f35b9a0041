using System;
using UnityEngine;

namespace GameScripts
{
    public enum ToastPost
    {
        Top,
        Center
    }

    /// <summary>
    /// Shows the game's popups and toasts.
    /// </summary>
    public class PopupController : MonoBehaviour
    {
        #region Properties

        public static bool isShowing { get; set; }

        #endregion

        #region Public Method

        public static void ShowPopup(string content, string title = null, Action actionOk = null, bool isCanCancel = false)
        {
        }

        public static void ShowPopup(string content, Action actionYes, Action actionNo = null, string title = null)
        {
        }

        public static void ShowToast(string content, ToastPost post)
        {
        }

        public static void ShowBuyCoinPopup(int coinNeed, Action onSuccess = null, Action onFail = null, Action onClose = null)
        {
        }

        public static void ShowPopupBuySoul(Action<bool> onComplete)
        {
        }

        public static void ShowPopupBuyDoubleReward(Action onSuccess)
        {
        }

        public static void ShowPopupSellHero(PlayerName heroName)
        {
        }

        #endregion
    }
}
