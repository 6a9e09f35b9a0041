using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// A popup panel: shown, hidden, closed by the back button.
    /// </summary>
    public class PanelPopupBase : MonoBehaviour
    {
        #region Properties

        public bool isShowing { get; protected set; }

        #endregion

        #region MonoBehaviour callbacks

        protected virtual void Awake()
        {
        }

        #endregion

        #region Show / Hide

        protected virtual void OnShow()
        {
        }

        protected virtual void OnHide()
        {
        }

        protected virtual void OnCompleteShow()
        {
        }

        protected virtual void OnCompleteHide()
        {
        }

        protected virtual void BackButtonClosePopup()
        {
        }

        #endregion
    }
}
