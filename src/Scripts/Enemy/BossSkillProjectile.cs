using UnityEngine;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BossSkillProjectile : MonoBehaviour
    {
        #region Variables

        public Vector2 velocity;

        protected Transform m_Transform;
        protected Rigidbody2D m_Rigidbody2D;
        protected Vector2 _currentVelocity;

        #endregion

        #region MonoBehaviour callbacks

        protected virtual void Awake()
        {
            m_Transform = transform;
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }

        protected virtual void OnEnable()
        {
            _currentVelocity = velocity;
            m_Rigidbody2D.velocity = _currentVelocity;
        }

        protected virtual void Update()
        {
        }

        // A hit: the subclass deals the damage.
        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
        }

        #endregion
    }
}
