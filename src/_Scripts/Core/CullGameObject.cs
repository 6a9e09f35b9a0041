/*
 * Deactivates an object when any of its chosen conditions holds: a trigger hit, a countdown after
 * each enable, or passing the left or right edge of the main camera's view by more than
 * cullOffsetX. The conditions are bit flags combined in one field. Subclasses override Despawn to
 * hand the object to a pool instead.
 */
using UnityEngine;

namespace GameScripts
{
    public class CullGameObject : MonoBehaviour
    {
        public float cullOffsetX = 1f;

        [System.Flags]
        public enum CullType
        {
            DespawnOnTrigger = 1,
            DespawnByTime = 2,
            DespawnOnOutOfTopScreen = 4,
            DespawnOnOutOfBottomScreen = 8,
            DespawnOnOutOfLeftScreen = 16,
            DespawnOnOutOfRightScreen = 32,
        }

        [EnumFlag]
        public CullType cullType;
        public float delayDespawnTime;
        protected float _currentDelayDespawnTime;
        protected Transform m_Cam;
        protected Transform m_Transform;
        protected Vector2 _camSize;

        void Awake()
        {
            m_Transform = transform;
        }

        void Start()
        {
            m_Cam = Camera.main.transform;
            // Half-width and half-height of the orthographic view, read once in Start. Later
            // changes to camera size or aspect are not picked up.
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
        }

        void OnEnable()
        {
            // The countdown restarts on every enable, so a reused pooled object gets the full
            // delay again.
            _currentDelayDespawnTime = delayDespawnTime;
        }

        void Update()
        {
            // x == (x | flag) is true only when that flag's bit is already set in cullType.
            if (cullType == (cullType | CullType.DespawnByTime))
            {
                // A delay of zero or less never triggers a despawn by time.
                if (_currentDelayDespawnTime > 0)
                {
                    _currentDelayDespawnTime -= Time.deltaTime;
                    if (_currentDelayDespawnTime <= 0)
                    {
                        Despawn();
                    }
                }
            }
            if (cullType == (cullType | CullType.DespawnOnOutOfLeftScreen))
            {
                if (m_Transform.position.x < m_Cam.position.x)
                {
                    // For example, with camera x 10, half-width 8 and cullOffsetX 1, the object
                    // despawns once its x drops below 1.
                    if (m_Transform.position.x + cullOffsetX < m_Cam.position.x - _camSize.x)
                    {
                        Despawn();
                    }
                }
            }
            if (cullType == (cullType | CullType.DespawnOnOutOfRightScreen))
            {
                if (m_Transform.position.x > m_Cam.position.x)
                {
                    if (m_Transform.position.x - cullOffsetX > m_Cam.position.x + _camSize.x)
                    {
                        Despawn();
                    }
                }
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if (cullType == (cullType | CullType.DespawnOnTrigger))
            {
                Despawn();
            }
        }

        public virtual void Despawn()
        {
            gameObject.SetActive(false);
        }
    }
}
