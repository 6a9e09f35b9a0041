/*
 * Moves one dart that bounces off the edges of the main camera's view while its time lasts, then
 * keeps flying until it is well past an edge and deactivates itself. Velocity is set only on spawn
 * or a bounce, as the current direction times moveSpeed. The camera's half-size is measured once
 * in Start.
 */
using UnityEngine;

namespace GameScripts
{
    public class DominoSkill2 : MonoBehaviour
    {
        public Rigidbody2D m_rigidBody2d;
        public DamageMessage damageMessage;
        public float moveSpeed;

        Transform m_Transform;
        Transform m_Cam;
        Vector2 _camSize;
        Vector2 _currentAttackDirection;
        float _offset = 2.5f;

        public Vector2 originAttackDirection { get; set; }
        public float durationTime { get; set; }
        public float currentDuration { get; set; }
        // Use this for initialization
        void Awake()
        {
            m_Transform = transform;
            GetComponent<TrailRenderer>().sortingLayerID = (int)GameConstant.SortingLayers.MediumFront;
        }

        void Start()
        {
            m_Cam = Camera.main.transform;
            // Half width and half height of the orthographic view; size 5 at a 16:9 aspect gives
            // about 8.89 by 5.
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
        }

        // Update is called once per frame
        void Update()
        {
            currentDuration -= Time.deltaTime;

            if (currentDuration <= 0)
            {
                // Once time is up, the dart leaves only through the side it is heading toward, and
                // only after passing that edge by _offset 2.5. It therefore vanishes off screen.
                if (_currentAttackDirection.x > 0 && m_Transform.position.x > m_Cam.position.x + _camSize.x + _offset || 
                    _currentAttackDirection.x < 0 && m_Transform.position.x < m_Cam.position.x - _camSize.x - _offset)
                {
                    gameObject.SetActive(false);
                    return;
                }
                if (_currentAttackDirection.y > 0 && m_Transform.position.y > m_Cam.position.y + _camSize.y + _offset ||
                    _currentAttackDirection.y < 0 && m_Transform.position.y < m_Cam.position.y - _camSize.y - _offset)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }
            else
            {
                // A component flips only while the dart is beyond an edge and still heading
                // outward. It does not flip back on the next frame while it is still outside.
                if (_currentAttackDirection.x > 0 && m_Transform.position.x > m_Cam.position.x + _camSize.x || 
                    _currentAttackDirection.x < 0 && m_Transform.position.x < m_Cam.position.x - _camSize.x)
                {
                    _currentAttackDirection.Set(_currentAttackDirection.x * -1, _currentAttackDirection.y);
                    ChangeMoveDirect();
                }
                if (_currentAttackDirection.y > 0 && m_Transform.position.y > m_Cam.position.y + _camSize.y ||
                    _currentAttackDirection.y < 0 && m_Transform.position.y < m_Cam.position.y - _camSize.y + 2)
                {
                    _currentAttackDirection.Set(_currentAttackDirection.x, _currentAttackDirection.y * -1);
                    ChangeMoveDirect();
                }
            }
        }

        /// <summary>
        /// Position is set and the object activated before ResetValue, so the velocity starts from
        /// the spawn point.
        /// </summary>
        public void Spawn(Vector3 pos)
        {
            m_Transform.position = pos;
            gameObject.SetActive(true);
            ResetValue();
        }

        void Despawn()
        {
            m_rigidBody2d.velocity = Vector2.zero;
            gameObject.SetActive(false);
        }

        void ChangeMoveDirect()
        {
            m_rigidBody2d.velocity = _currentAttackDirection * moveSpeed;
        }

        void ResetValue()
        {
            currentDuration = durationTime;
            _currentAttackDirection = originAttackDirection;
            ChangeMoveDirect();
        }
    }
}
