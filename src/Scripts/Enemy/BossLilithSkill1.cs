/*
 * A pooled boss projectile that hurts the player while moving left and enemies while moving right,
 * and turns back when it meets an obstacle moving against it. It returns to its pool when it hits
 * a target, or when it passes either side of the camera view by more than cullOffsetX.
 */
using UnityEngine;
using GameScripts;
using CustomPool;
namespace GameScripts
{
    public class BossLilithSkill1 : BossSkillProjectile
    {
        public float cullOffsetX = 1f;

        public int damage;

        public PoolName poolName;
        public PoolKey poolKey;

        private Transform m_Cam;
        
        private Vector2 _camSize;
        protected override void Awake()
        {
            base.Awake();
            m_Cam = Camera.main.transform;
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
        }

        protected override void OnTriggerEnter2D(Collider2D other)
        {
            // The direction of travel decides which side it can hit; hitting the wrong side's
            // layer goes on to the obstacle check.
            if (_currentVelocity.x < 0 && other.gameObject.layer == (int)GameConstant.Layer.Player)
            {
                base.OnTriggerEnter2D(other);
                other.GetComponent<BaseCharacterTakeDamage>().TakeDamage(damage);
                Despawn();
            }
            else if (_currentVelocity.x > 0 && other.gameObject.layer == (int)GameConstant.Layer.Enemy)
            {
                base.OnTriggerEnter2D(other);
                other.GetComponent<EnemyHealth>().TakenDamage(damage);
                Despawn();
            }
            else if(other.gameObject.layer == (int)GameConstant.Layer.Obstacle)
            {
                // Compares the sign of the obstacle's velocity with its own: the same direction is
                // ignored and the opposite direction reverses it. Mathf.Sign returns 1 for zero,
                // so a resting obstacle counts as moving right.
                if(Mathf.Sign(other.attachedRigidbody.velocity.x) == Mathf.Sign(m_Rigidbody2D.velocity.x))
                {
                    return;
                }
                InverseSpeed();
            }
        }
        protected override void Update()
        {
            base.Update();
            // Example: camera x 0, half-width 8.89 and cullOffsetX 1 despawn it once x < -9.89;
            // the right side uses x > 9.89.
            if(m_Transform.position.x < m_Cam.position.x)
            {
                if(m_Transform.position.x + cullOffsetX < m_Cam.position.x - _camSize.x)
                {
                    Despawn();
                    // Returns after despawning so the right-side check does not also run.
                    return;
                }
            }
            if (m_Transform.position.x > m_Cam.position.x)
            {
                if (m_Transform.position.x - cullOffsetX > m_Cam.position.x + _camSize.x)
                {
                    Despawn();
                }
            }
        }

        private void Despawn()
        {
            PoolManager.GetPool(poolName).Despawn(poolKey, transform);
        }

        /// <summary>
        /// Flips only X and writes both _currentVelocity and the rigidbody, keeping the direction
        /// checks in OnTriggerEnter2D in step with the real motion.
        /// </summary>
        private void InverseSpeed()
        {
            _currentVelocity = new Vector2(-_currentVelocity.x, _currentVelocity.y);
            m_Rigidbody2D.velocity = _currentVelocity;
        }
    }
}
