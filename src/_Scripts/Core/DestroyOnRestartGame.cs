/*
 * Destroys its object when GameRestart is broadcast. The listener is added in Awake and removed in
 * OnDestroy, so the message manager stops calling a destroyed component.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class DestroyOnRestartGame : MonoBehaviour
    {
        void Awake()
        {
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    Destroy(gameObject);
                    break;
            }
        }
    }
}
