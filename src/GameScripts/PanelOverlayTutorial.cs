using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace GameScripts
{
    public class PanelOverlayTutorial : MonoBehaviour
    {
        public RectTransform rtfHand;
        public Text txtContent;
        [TextArea]
        public string[] listTutContent;

        public int currentTutIndex { get; private set; } = -1;

        public void ShowTut(Transform target, Vector2 offset, int tutIndex)
        {
            gameObject.SetActive(true);
            currentTutIndex = tutIndex;
            txtContent.text = listTutContent[tutIndex];

            rtfHand.DOKill();
            rtfHand.position = target.position + (Vector3)offset;
            rtfHand.DOAnchorPosY(rtfHand.anchoredPosition.y + 20f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        public void Completed()
        {
            currentTutIndex = -1;
            rtfHand.DOKill();
            gameObject.SetActive(false);
        }
    }
}
