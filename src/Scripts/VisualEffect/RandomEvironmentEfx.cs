/*
 * Shows at most one randomly chosen environment effect, and sometimes none. It re-rolls on a game
 * start at level 0, on a restart, or when the player comes out of a portal. It listens for
 * game-state changes from Awake until it is destroyed.
 */
using UnityEngine;
using CustomMessage;
namespace GameScripts
{
    public class RandomEvironmentEfx : MonoBehaviour
    {
        public GameObject[] arrEfxEnvironment;

        private void Awake()
        {
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void RandomEfxEnvironment()
        {
            // Random.Range(-1, Length) returns -1 up to Length - 1, and -1 matches no index, so
            // every effect is hidden. With 3 effects, each of the four outcomes is equally likely.
            int randomEvironment = Random.Range(-1, arrEfxEnvironment.Length);
            for (int i = 0; i < arrEfxEnvironment.Length; i++)
            {
                if (i == randomEvironment)
                {
                    arrEfxEnvironment[i].gameObject.SetActive(true);
                }
                else
                {
                    arrEfxEnvironment[i].gameObject.SetActive(false);
                }
            }
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameStart:
                    // A GameStart at a level above 0 keeps the current effect instead of
                    // re-rolling.
                    if (GameController.instance.level > 0)
                        return;
                    RandomEfxEnvironment();
                    break;

                case GameState.GameRestart:
                    RandomEfxEnvironment();
                    break;

                case GameState.ComeOutPortal:
                    RandomEfxEnvironment();
                    break;

                default:
                    break;
            }
        }
    }
}
