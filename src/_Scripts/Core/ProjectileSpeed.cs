/*
 * Sets the projectile's fixed velocity each time it is enabled, so pooled projectiles relaunch the
 * same way.
 */
using UnityEngine;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class ProjectileSpeed : MonoBehaviour
    {
        public Vector2 velocity;

        private Rigidbody2D m_Rigidbody2D;

        void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }

        void OnEnable()
        {
            m_Rigidbody2D.velocity = velocity;
        }
    }
}
