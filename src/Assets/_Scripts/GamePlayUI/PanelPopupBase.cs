using UnityEngine;

namespace GameScripts
{
    public class PanelPopupBase : MonoBehaviour
    {
        #region Properties

        public bool isShowing { get; protected set; }

        #endregion

        #region MonoBehaviour callbacks

        protected virtual void Awake()
        {
        }

        protected virtual void Update()
        {
            if (isShowing && Input.GetKeyDown(KeyCode.Escape))
            {
                BackButtonClosePopup();
            }
        }

        #endregion

        #region Show / Hide

        protected virtual void OnShow()
        {
            isShowing = true;
            PopupController.isShowing = true;
            gameObject.SetActive(true);
        }

        protected virtual void OnHide()
        {
            isShowing = false;
        }

        protected virtual void OnCompleteShow()
        {
        }

        protected virtual void OnCompleteHide()
        {
            gameObject.SetActive(false);
            PopupController.isShowing = false;
            PopupController.ShowNextPopup();
        }

        protected virtual void BackButtonClosePopup()
        {
            OnHide();
        }

        #endregion
    }
}
