/*
 * Slides the menu container between the main menu, the top menu and the shop with DOTween, and
 * keeps public flags for which screen is showing. Each move calls OnShow and OnHide on the two
 * panels before the tween. When the tween finishes it runs the optional callback, then
 * OnShowComplete and OnHideComplete. The static instance is set in Awake and cleared in OnDestroy,
 * so other scripts can reach it only while this object lives.
 */
using DG.Tweening;
using UnityEngine;

namespace GameScripts
{
    public class MainMenuUIController : MonoBehaviour
    {
        public static MainMenuUIController instance { get; set; }
        public bool isMainMenuShowing { get; set; }
        public bool isShopShowing { get; set; }
        public bool isTopMenuShowing { get; set; }
        public bool isUpgradeMenuShowing { get; set; }
        public bool isPopupSellShowing { get; set; }
        public bool isPopupStartShopShowing { get; set; }
        public bool isDailyGiftPopupShowing { get; set; }

        public RectTransform move_RectTransform;
        public RectTransform rtf_PanelAutoCenter;
        public PanelMainMenu pnlMainMenu;
        public PanelShop pnlShop;
        public PanelUpgrade pnlUpgrade;
        public PanelTopMenu pnlTopMenu;
        public PanelOverlayTutorial pnlTutorial;

        void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        private void Start()
        {
            // When GameManager reports isPlayOnce, the menu snaps to y 0 without a tween and is
            // marked as showing.
            if (GameManager.instance.isPlayOnce) {
                move_RectTransform.anchoredPosition = new Vector2 (move_RectTransform.anchoredPosition.x, 0);
                isMainMenuShowing = true;
                pnlMainMenu.OnShowComplete (); 
			}
        }

        void OnDestroy()
        {
            instance = null;
        }

        #region PublicFunc

        public void MoveTopMenu(System.Action cb = null)
        {
            isMainMenuShowing = false;
            isTopMenuShowing = true;

            pnlTopMenu.OnShow();
            pnlMainMenu.OnHide();

            // DOKill stops any unfinished slide so two tweens never fight over the position; the
            // killed tween's OnComplete does not run, so its panel callbacks are skipped.
            move_RectTransform.DOKill();
            // Moves the container down to y -840 in half a second, bringing the top menu into
            // view.
            move_RectTransform.DOAnchorPosY(-840, 0.5f).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                if (cb != null)
                    cb();

                pnlMainMenu.OnHideComplete();
                pnlTopMenu.OnShowComplete();
            });
        }

        public void MoveFromTopToMainMenu(System.Action cb = null)
        {
            isTopMenuShowing = false;

            pnlMainMenu.OnShow();
            pnlTopMenu.OnHide();

            move_RectTransform.DOKill();
            // Returning from the top menu takes 2 seconds, four times as long as the other slides.
            // isMainMenuShowing turns true only when the tween completes, so it stays false during
            // the slide.
            move_RectTransform.DOAnchorPosY(0, 2).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                if (cb != null)
                    cb();

                isMainMenuShowing = true;
                pnlMainMenu.OnShowComplete();
                pnlTopMenu.OnHideComplete();
            });
        }

        public void MoveFromShopToMainMenu(System.Action cb = null)
        {
            isShopShowing = false;

            pnlMainMenu.OnShow();
            pnlShop.OnHide();

            float moveTime = 0.5f;

            rtf_PanelAutoCenter.DOKill();
            // The auto-center panel slides back to x 0 in step with the container and keeps its
            // current y.
            rtf_PanelAutoCenter.DOAnchorPos(new Vector3(0, rtf_PanelAutoCenter.anchoredPosition.y, 0), moveTime, false).SetEase(Ease.InOutSine);

            move_RectTransform.DOKill();
            move_RectTransform.DOAnchorPos(Vector3.zero, moveTime, false).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                if (cb != null)
                    cb();

                isMainMenuShowing = true;
                pnlMainMenu.OnShowComplete();
                pnlShop.OnHideComplete();
            });
        }

        public void MoveToShop(System.Action cb = null)
        {
            isShopShowing = true;
            isMainMenuShowing = false;

            pnlShop.OnShow();
            pnlMainMenu.OnHide();

            float moveTime = 0.5f;

            rtf_PanelAutoCenter.DOKill();
            // Entering the shop moves the auto-center panel right to 1279 while the container
            // moves left to -1279, both over the same 0.5 seconds.
            rtf_PanelAutoCenter.DOAnchorPos(new Vector3(1279, rtf_PanelAutoCenter.anchoredPosition.y, 0), moveTime, false).SetEase(Ease.InOutSine);

            move_RectTransform.DOKill();
            move_RectTransform.DOAnchorPos(new Vector3(-1279, 0, 0), moveTime, false).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                if (cb != null)
                    cb();

                pnlShop.OnShowComplete();
                pnlMainMenu.OnHideComplete();
            });
        }

        #endregion
    }
}
