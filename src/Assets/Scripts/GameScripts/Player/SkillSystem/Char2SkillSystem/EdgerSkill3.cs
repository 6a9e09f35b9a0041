/*
 * Drives a homing flash attacker that runs while isActiveSkill is true. Setting the flag to true
 * resets the counters and enters Idle, and LateUpdate then steps a three-state machine. Idle
 * periodically scans a box around the camera for targetLayer colliders, picks the nearest one and
 * switches to Attack, which dashes straight at it until it has passed the target. Each dash uses
 * one of flashCount. When the flashes or the idle budget skillWaitTime run out, Despawn returns
 * the object to a rest point near the camera and clears the active flag.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class EdgerSkill3 : MonoBehaviour
    {
        public Rigidbody2D m_rigidBody2D;
        public LayerMask targetLayer;

        #region Flash Action
        public float idleTime = 0.1f;
        public float speedAttack = 25f;
        public float speedWait = 20f;
        public Vector2 detectSize = Vector2.one * 10;
        public float skillWaitTime { get; set; }
        public float offsetPosY = 2;
        private float offsetPosX;
        #endregion

        #region Public Interface
        private float delayTrackTarget = 0.2f;
        public int flashCount { get; set; }

        private bool _isActiveSkill;

        public bool isActiveSkill
        {
            get { return _isActiveSkill; }
            set
            {
                _isActiveSkill = value;
                if (_isActiveSkill)
                {
                    ResetValue();
                }
            }
        }

        #endregion

        #region State
        private int _currentFlashCount;

        private int _faceDirect = 1;

        private float _currentDelayTrackTarget;
        private float _currentWaitTime;
        private float _currentIdleTime;

        private Transform _targetTransform;

        private Vector3 _targetPos;
        private Vector3 _attackDirect;

        private Transform m_Transform;
        private Transform m_Cam;
        private Vector2 _camSize;

        public enum FlashState
        {
            Idle,
            Attack,
            Despawn
        }

        private FlashState _currentState = FlashState.Idle;

        /// <summary>
        /// Nothing runs when the value is unchanged, so entering the same state twice in a row does
        /// not redo its setup.
        /// </summary>
        public FlashState currentState
        {
            get
            {
                return _currentState;
            }
            set
            {
                if (_currentState == value)
                    return;
                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        private void OnEnterState(FlashState enterState)
        {
            _currentState = enterState;

            switch (_currentState)
            {
                case FlashState.Idle:
                    // With no flashes left, this goes back through the setter and switches to
                    // Despawn; the timer lines below still run but are not used in that state.
                    if (_currentFlashCount <= 0)
                    {
                        currentState = FlashState.Despawn;
                    }
                    _currentIdleTime = idleTime;
                    _currentDelayTrackTarget = 0f;
                    break;
                case FlashState.Attack:
                    _currentFlashCount--;
                    // The direction is taken once, at the start of the dash, so the flash flies in
                    // a straight line and does not follow a moving target.
                    _attackDirect.Set(_targetTransform.position.x - m_Transform.position.x,
                                      _targetTransform.position.y - m_Transform.position.y,
                                        0);
                    _attackDirect.Normalize();

                    // Mathf.Sign returns 1 for zero, so a purely vertical dash counts as facing
                    // right.
                    _faceDirect = (int)Mathf.Sign(_attackDirect.x);

                    m_rigidBody2D.velocity = _attackDirect * speedAttack;
                    break;
            }
        }
        private void OnExitState(FlashState exitState)
        {
            switch (exitState)
            {
                case FlashState.Attack:
                    // Leaving Attack stops the dash and drops the target, so Idle starts from
                    // rest.
                    m_rigidBody2D.velocity = Vector2.zero;
                    _targetTransform = null;
                    break;
            }
        }

        private void OnUpdateState()
        {
            switch (_currentState)
            {
                case FlashState.Idle:
                    // Only time spent in Idle is counted, so skillWaitTime bounds the waiting
                    // between dashes, not the dashes themselves.
                    _currentWaitTime += Time.deltaTime;
                    if (_currentWaitTime >= skillWaitTime)
                    {
                        currentState = FlashState.Despawn;
                        return;
                    }

                    _currentDelayTrackTarget -= Time.deltaTime;
                    if (_currentDelayTrackTarget <= 0)
                    {
                        _currentDelayTrackTarget = delayTrackTarget;

                        // The box is centred on the camera, not on this object. At most 5 hits fit
                        // in listCol, and any further colliders are dropped.
                        var numberOfObject = Physics2D.OverlapBoxNonAlloc(m_Cam.position,
                                                                        detectSize, 0,
                                                                        listCol,
                                                                        targetLayer);
                        if (numberOfObject > 0)
                        {
                            _targetTransform = listCol[0].transform;
                            if (numberOfObject > 1)
                            {
                                // This keeps the hit closest to this object; on a tie, the earlier
                                // entry wins.
                                for (var i = 1; i < numberOfObject; i++)
                                {
                                    if (Vector2.Distance(m_Transform.position, listCol[i].transform.position) <
                                        Vector2.Distance(m_Transform.position, _targetTransform.position))
                                    {
                                        _targetTransform = listCol[i].transform;
                                    }
                                }
                            }
                            currentState = FlashState.Attack;
                            return;
                        }
                    }

                    if (_currentIdleTime > 0)
                    {
                        _currentIdleTime -= Time.deltaTime;
                    }
                    else
                    {
                        // The rest point is offset from the camera by offsetPosX and offsetPosY,
                        // and the object glides there at speedWait only after idleTime has elapsed
                        // in Idle.
                        _targetPos.Set(
                            m_Cam.position.x - offsetPosX,
                                m_Cam.position.y - offsetPosY,
                                m_Transform.position.z);
                        m_Transform.position = Vector3.MoveTowards(m_Transform.position,
                                                              _targetPos,
                                                                speedWait * Time.deltaTime);
                    }
                    break;
                case FlashState.Attack:
                    // The dash ends once the object is on the far side of the target in its facing
                    // direction and more than 1.5 units away. For example, facing right at x 12
                    // with the target at x 10 gives sign 1 and distance 2, so the state returns to
                    // Idle.
                    if (Mathf.Sign(m_Transform.position.x - _targetTransform.position.x) == _faceDirect &&
                        Vector2.Distance(m_Transform.position, _targetTransform.position) > 1.5f)
                    {
                        currentState = FlashState.Idle;
                    }
                    break;
                case FlashState.Despawn:
                    _targetPos.Set(
                            m_Cam.position.x - offsetPosX,
                                m_Cam.position.y - offsetPosY,
                                m_Transform.position.z);
                    m_Transform.position = Vector3.MoveTowards(m_Transform.position,
                                                               _targetPos,
                                                                 speedAttack * Time.deltaTime);

                    // Within 0.2 units of the rest point, the skill switches off.
                    if (Vector2.Distance(m_Transform.position, _targetPos) < 0.2f)
                    {
                        Despawn();
                    }
                    break;
            }
        }

        /// <summary>
        /// This scan buffer is reused by OverlapBoxNonAlloc; its length caps the number of
        /// candidates per scan.
        /// </summary>
        private Collider2D[] listCol = new Collider2D[5];
        #endregion

        private void Awake()
        {
            m_Cam = Camera.main.transform;
            m_Transform = transform;
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
        }

        private void ResetValue()
        {
            _currentFlashCount = flashCount;
            _currentDelayTrackTarget = 0f;
            _currentWaitTime = 0f;
            _currentIdleTime = 0f;

            currentState = FlashState.Idle;
        }

        private void LateUpdate()
        {
            if (!_isActiveSkill) return;
            OnUpdateState();
        }

        private void Despawn()
        {
            // This clears the backing field directly, so the setter's reset does not run.
            // LateUpdate stops stepping, and the state stays Despawn until the next activation
            // moves it back to Idle.
            _isActiveSkill = false;
        }
    }
}
