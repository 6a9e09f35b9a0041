using UnityEngine;

namespace GameScripts
{
    public class BossSkillProjectile : MonoBehaviour
    {
        #region Variables

        protected Transform m_Transform;
        protected Rigidbody2D m_Rigidbody2D;
        protected Vector2 _currentVelocity;

        #endregion

        #region MonoBehaviour callbacks

        protected virtual void Awake()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnTriggerEnter2D(Collider2D other)
        {
        }

        #endregion
    }
}
