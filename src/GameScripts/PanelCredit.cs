/*
 * Credit panel that starts invisible and non-interactive; its back button calls the top menu's
 * MoveToMainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelCredit : MonoBehaviour
    {
        public PanelTopMenu pnlTopMenu;
        public CanvasGroup cvg;
        public Button btBack;

        void Awake()
        {
            cvg.interactable = false;
            cvg.alpha = 0;

            btBack.onClick.AddListener(pnlTopMenu.MoveToMainMenu);
        }

    }
}
