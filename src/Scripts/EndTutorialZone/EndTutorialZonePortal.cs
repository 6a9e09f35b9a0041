/*
 * Ends the tutorial zone in two steps. Once the portal has scrolled offsetX inside the camera's
 * right edge, it broadcasts ClearStage. On the first trigger contact it broadcasts SwitchStage,
 * counts a portal run for quests and, a quarter second later, exits the game through
 * GameController. A flag limits each step to one run per instance.
 */
using System.Collections;
using UnityEngine;
using CustomMessage;

namespace GameScripts
{
    public class EndTutorialZonePortal : MonoBehaviour
    {
        public float offsetX;
        private Transform m_Transform;
        private Transform _camTransform;
        private float _camSizeX;
        private bool _inSpawnPos;
        private bool _isEntered;

        private void Awake()
        {
            m_Transform = transform;
            _camTransform = Camera.main.transform;
            // This is half the visible width of the orthographic camera, so camera x plus this
            // value is the screen's right edge.
            _camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
        }

        private void Update()
        {
            if (_inSpawnPos)
            {
                return;
            }

            if (m_Transform.position.x < _camTransform.position.x + _camSizeX - offsetX)
            {
                _inSpawnPos = true;
                MessageManager.Broadcast(MessageName.GameStateChange, GameState.ClearStage);
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_isEntered)
            {
                return;
            }

            _isEntered = true;
            MessageManager.Broadcast(MessageName.GameStateChange, GameState.SwitchStage);
            QuestManager.modifyPropertyValue(TrackingPropertyName.RunThroughPortalCount, ModifyType.ADD, 1);
            StartCoroutine(LoadNextScene());
        }

        private IEnumerator LoadNextScene()
        {
            yield return new WaitForSeconds(0.25f);
            GameController.instance.ExitGame();
        }
    }
}
