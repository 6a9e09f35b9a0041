/*
 * Base MonoBehaviour offering six overridable show and hide hooks; every default body is empty, so
 * a subclass reacts only to the hooks it overrides.
 */
using UnityEngine;

namespace GameScripts
{
    public class BasePanelUI : MonoBehaviour
    {
        public virtual void Show()
        {
            
        }

        public virtual void Hide()
        {
            
        }

        public virtual void OnShow()
        {
            
        }

        public virtual void OnHide()
        {
            
        }

        public virtual void OnShowComplete()
        {
            
        }

        public virtual void OnHideComplete()
        {
            
        }

    }
}
