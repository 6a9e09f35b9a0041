/*
 * Hero selection screen with one toggle per hero, plus parallel arrays indexed by the same hero
 * number for info panels, coming-soon markers, unlock and upgrade buttons, and Spine animations.
 * Selecting a toggle plays that hero's action animation and records the choice as a PlayerName. It
 * then sets the fight button and the hero's buttons according to whether the hero is in
 * development, unlocked or locked. The fight button wobbles in an endless punch-rotation tween
 * only while it can be used.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

namespace GameScripts
{
    public class PanelChooseCharacter : MonoBehaviour
    {
        public PanelUpgrade pnlHeroUpgrade;
        public SoundPlay soundPlay;

        public Button btFight;

        public Toggle[] listTgChooseHero;
        public GameObject[] listSelectedInfoHero;
        public GameObject[] listGojCommingSoon;
        public Button[] listBtUnlockHero;
        public Button[] listBtUpgradeHero;

        public SkeletonGraphic[] listAnimHero;

        private Tweener twnBtFight;

        private string _animIdle = "idle";
        private string _animAction = "action";

        /// <summary>
        /// True until the first selection, so the selection made in Start plays no voice sound.
        /// </summary>
        private bool isInit = true;

        public PlayerName currentChoosedPlayer { get; private set; }

        void Awake()
        {
            for (int i = 0; i < listTgChooseHero.Length; i++)
            {
                // Copying i into a local gives each listener its own index; a captured for-loop
                // variable would be shared by every lambda.
                int index = i;
                listTgChooseHero[i].onValueChanged.AddListener((bool value) => OnHeroChoosed(value, index));
            }

            // The unlock and upgrade arrays must be at least as long as listTgChooseHero; every
            // unlock and upgrade button opens the same upgrade panel.
            for (int i = 0; i < listTgChooseHero.Length; i++)
            {
                listBtUnlockHero[i].onClick.AddListener(pnlHeroUpgrade.OnShow);
                listBtUpgradeHero[i].onClick.AddListener(pnlHeroUpgrade.OnShow);
            }
        }

        // Use this for initialization
        void Start()
        {
            int index = PlayerPrefManager.GetLastUnlockedChoosedPlayer();
            // Turning the saved toggle on fires OnHeroChoosed for that hero; the saved index must
            // lie within the toggle array.
            listTgChooseHero[index].isOn = true;

            twnBtFight = btFight.targetGraphic.transform.DOPunchRotation(Vector3.forward * 20, 1, 3).SetLoops(-1, LoopType.Yoyo);
        }

        private void OnHeroChoosed(bool value, int index)
        {
            (listTgChooseHero[index].targetGraphic.rectTransform).localScale = value ? Vector3.one * 1.1f : Vector3.one;
            listSelectedInfoHero[index].gameObject.SetActive(value);

            if (value)
            {
                if (isInit)
                    isInit = false;
                else soundPlay.PlayOneShot(soundPlay.listAudio[Random.Range(0, 5)]);

                listAnimHero[index].AnimationState.SetAnimation(0, _animAction, false);
                // The action animation plays once, then idle loops after it on the same track.
                listAnimHero[index].AnimationState.AddAnimation(0, _animIdle, true, 0);

                // The toggle index doubles as the PlayerName value, so the toggle order must match
                // the enum order.
                currentChoosedPlayer = (PlayerName)index;
                if (pnlHeroUpgrade.listPlayerInfo[(int)currentChoosedPlayer].isDeveloping)
                {
                    btFight.interactable = false;
                    if (twnBtFight != null)
                    {
                        twnBtFight.Kill();
                        btFight.targetGraphic.transform.localRotation = Quaternion.identity;
                    }

                    listGojCommingSoon[index].gameObject.SetActive(true);
                    listBtUnlockHero[index].gameObject.SetActive(false);
                    listBtUpgradeHero[index].gameObject.SetActive(false);
                }
                else if (index == 0 || PlayerPrefManager.CheckUnlockedPlayer(currentChoosedPlayer))
                {
                    PlayerPrefManager.SetLastUnlockedChoosedPlayer(currentChoosedPlayer);
                    // Restarts the wobble only when an earlier locked or in-development choice
                    // killed it.
                    if (twnBtFight != null && !twnBtFight.IsPlaying())
                        twnBtFight = btFight.targetGraphic.transform.DOPunchRotation(Vector3.forward * 20, 1, 3).SetLoops(-1, LoopType.Yoyo);

                    btFight.interactable = true;
                    listBtUnlockHero[index].gameObject.SetActive(false);
                    listBtUpgradeHero[index].gameObject.SetActive(true);
                    listGojCommingSoon[index].gameObject.SetActive(false);
                }
                else
                {
                    btFight.interactable = false;
                    if (twnBtFight != null)
                    {
                        twnBtFight.Kill();
                        btFight.targetGraphic.transform.localRotation = Quaternion.identity;
                    }

                    listBtUnlockHero[index].gameObject.SetActive(true);
                    listBtUpgradeHero[index].gameObject.SetActive(false);
                    listGojCommingSoon[index].gameObject.SetActive(false);
                }
            }
            else
            {
                // A deselected hero returns to looping idle and all of its buttons hide; the newly
                // selected toggle's handler sets its own buttons.
                listAnimHero[index].AnimationState.SetAnimation(0, _animIdle, true);

                listBtUnlockHero[index].gameObject.SetActive(false);
                listBtUpgradeHero[index].gameObject.SetActive(false);
                listGojCommingSoon[index].gameObject.SetActive(false);
            }
        }

    }
}
