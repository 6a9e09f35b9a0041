/*
 * Runs once, on the first trigger contact. It broadcasts ComeOutPortal, which LevelManager answers
 * by starting LevelRun, then shows an interstitial ad if one is loaded or requests one if not.
 */
using UnityEngine;
using CustomMessage;

namespace GameScripts
{
    public class EndBonusZonePortal : MonoBehaviour
    {
        private bool _endBonusZone;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_endBonusZone)
            {
                return;
            }

            _endBonusZone = true;
            MessageManager.Broadcast(MessageName.GameStateChange, GameState.ComeOutPortal);

            if (PersistentSingleton<AdmobAds>.Instance.IsLoaded())
            {
                GameManager.instance.isAdShowing = true;
				PersistentSingleton<AdmobAds>.Instance.ShowInterstitial();
			}
            else
            {
                PersistentSingleton<AdmobAds>.Instance.RequestInterstitial();
            }
        }
    }
}
