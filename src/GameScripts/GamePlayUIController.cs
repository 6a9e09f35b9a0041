/*
 * Persistent singleton that holds the gameplay panels and resets them for a new run.
 */
using UnityEngine;

namespace GameScripts
{
    public class GamePlayUIController : MonoBehaviour
    {
        public PanelGamePlay pnlGamePlay;
        public PanelPause pnlPause;
        public PanelReborn pnlReborn;
        public PanelGameOver pnlGameOver;
        public UIQuestInfo questInfo;

        public static GamePlayUIController instance { get; set; }

        void Awake()
        {
            // A second copy created by reloading the scene destroys itself at once, so only the
            // first instance survives scene loads.
            if (instance)
            {
                DestroyImmediate(gameObject);
                return;
            }

            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void ResetValue()
        {
            pnlReborn.ImmediateHide();
            pnlGameOver.ImmediatelyHide();
            pnlGamePlay.OnShow();
            pnlGamePlay.ResetValue();
            questInfo.ResetValue();
        }

        public void DestroyObject()
        {
            // Clearing instance before Destroy lets a later Awake register a new controller.
            instance = null;
            Destroy(gameObject);
        }
    }
}
