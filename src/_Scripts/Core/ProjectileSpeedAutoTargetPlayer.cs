/*
 * On each enable, launches the projectile in a straight line toward a point one unit above the
 * player, at constant speed; it does not steer after launch. It also destroys itself on
 * GameRestart, listening from Awake until OnDestroy.
 */
using UnityEngine;
using CustomMessage;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class ProjectileSpeedAutoTargetPlayer : MonoBehaviour
    {
        public float speed;

        private Vector2 velocity;

        private Rigidbody2D m_Rigidbody2D;
        private Transform m_Transform;
        private Transform target;

        void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            m_Transform = transform;
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        void OnEnable()
        {
            // The player's transform is looked up on the first enable and reused after that.
            if (target == null)
            {
                target = GameController.instance.player.transform;
            }

            Vector3 targetPosition = target.position + Vector3.up;

            // For example, from (10, 1) aiming at (4, 1) with speed 8, the velocity is (−8, 0). A
            // z difference is part of the normalization, so unequal z lowers the 2D speed.
            velocity = (targetPosition - m_Transform.position).normalized * speed;
            m_Rigidbody2D.velocity = velocity;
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
