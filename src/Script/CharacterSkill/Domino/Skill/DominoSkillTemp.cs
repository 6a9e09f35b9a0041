/*
 * Drives a projectile that flies right and repeatedly dashes onto nearby targets. In Idle it moves
 * at speedMove and scans a box tied to the camera every 0.2 seconds. A hit picks the collider with
 * the smallest horizontal distance and switches to Attack. Attack moves the transform toward that
 * target at speedAttack until it is within 0.2 units, then returns to Idle. Each Attack uses one
 * of jumpCount jumps, and entering Idle with none left calls Despawn. OnEnable resets the count
 * and state, and the logic runs in LateUpdate.
 */
using UnityEngine;

namespace GameScripts
{
    public class DominoSkillTemp : MonoBehaviour
    {
        public enum ShurikenState
        {
            Idle,
            Attack,
        }
        public Rigidbody2D m_rigidBody2D;
        public int jumpCount = 3;
        public float speedMove = 20.0f;
        public float speedAttack = 50.0f;
        public Vector2 detectSize = Vector2.one * 10;
        public LayerMask targetLayer;

        public DamageMessage sendDamage;

        float delayTrackTarget = 0.2f;

        float _currentDelayTrackTarget;
        int _currentJumpCount;

        public float detectOffetX = 5;
        Transform _targetTransform;
        Transform m_Cam, m_Transform;
        Vector3 _detectPos;
        /// <summary>
        /// Holds at most 5 hits per scan; any further colliders in the box are not seen.
        /// </summary>
        Collider2D[] listCol = new Collider2D[5];

        ShurikenState _currentState;
        public ShurikenState currentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState == value)
                {
                    return;
                }

                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        void OnEnterState(ShurikenState enterState)
        {
            _currentState = enterState;
            switch (_currentState)
            {
                case ShurikenState.Idle:
                    // Entering Idle restores the rightward velocity and drops the previous target.
                    m_rigidBody2D.velocity = Vector2.right * speedMove;
                    _targetTransform = null;
                    if (_currentJumpCount <= 0)
                    {
                        Despawn();
                    }
                    // Zero makes the next Idle update scan at once instead of waiting 0.2 seconds.
                    _currentDelayTrackTarget = 0;
                    break;
                case ShurikenState.Attack:
                    // The jump is counted on entering Attack. With jumpCount 3, the third return
                    // to Idle finds 0 and despawns.
                    _currentJumpCount--;
                    break;
            }
        }

        void OnExitState(ShurikenState exitState)
        {

        }

        void OnUpdateState()
        {
            switch (_currentState)
            {
                case ShurikenState.Idle:
                    _currentDelayTrackTarget -= Time.deltaTime;
                    if (_currentDelayTrackTarget <= 0)
                    {
                        _currentDelayTrackTarget = delayTrackTarget;
                        // The box centre x is camera x plus half the width minus detectOffetX, so
                        // the left edge sits detectOffetX behind the camera. With a width of 10
                        // and an offset of 5, the box spans camera x minus 5 to plus 5.
                        _detectPos.Set(m_Cam.position.x + detectSize.x / 2 - detectOffetX, m_Cam.position.y, 0); // CenterPoint of box detect
                        int length = Physics2D.OverlapBoxNonAlloc(_detectPos, detectSize, 0f, listCol, targetLayer);
                        if (length > 0)
                        {
                            _targetTransform = listCol[0].transform;
                            if (length > 1)
                            {
                                for (int i = 1; i < length; i++)
                                {
                                    if (Mathf.Abs(listCol[i].transform.position.x - m_Transform.position.x) < Mathf.Abs(_targetTransform.position.x - m_Transform.position.x))
                                    {
                                        _targetTransform = listCol[i].transform;
                                    }
                                }
                            }
                            //Move to position
                            currentState = ShurikenState.Attack;
                        }
                    }
                    break;
                case ShurikenState.Attack:
                    // Moves the transform directly each frame, by at most speedAttack times the
                    // frame time.
                    m_Transform.position = Vector3.MoveTowards(m_Transform.position, _targetTransform.position, speedAttack * Time.deltaTime);
                    if (Vector2.Distance(m_Transform.position, _targetTransform.position) < 0.2f)
                    {
                        currentState = ShurikenState.Idle;
                    }
                    break;
            }
        }

        void Awake()
        {
            m_Cam = Camera.main.transform;
            m_Transform = transform;
        }

        void OnEnable()
        {
            ResetValue();
        }

        // Update is called once per frame
        void LateUpdate()
        {
            OnUpdateState();
        }

        void ResetValue()
        {
            _currentJumpCount = jumpCount;
            _currentDelayTrackTarget = 0;
            // Called directly rather than through the setter, so Idle entry work runs even if the
            // state is already Idle.
            OnEnterState(ShurikenState.Idle);
        }

        void Despawn()
        {
        }
    }
}
