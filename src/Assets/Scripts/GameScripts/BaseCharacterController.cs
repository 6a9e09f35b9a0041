using Spine.Unity;
using UnityEngine;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class BaseCharacterController : MonoBehaviour
    {
        #region Properties

        public bool isAutoMove { get; set; }
        public float currentSpeed { get; set; }
        public bool isOnGround { get; private set; }

        public CharacterState currentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState == value) return;
                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        #endregion

        #region Variables

        [Header("Physic")] public LayerMask groundLayerMask;
        public float jumpVelocity;
        public float doubleJumpVelocity;

        [Header("Animation")] public SkeletonAnimation skeletonAnimation;

        [SpineAnimation("", "skeletonAnimation")] public string runAnimationName = "Run";
        [SpineAnimation("", "skeletonAnimation")] public string jumpAnimationName = "Jump";
        [SpineAnimation("", "skeletonAnimation")] public string doubleJumpAnimationName = "DoubleJump";
        [SpineAnimation("", "skeletonAnimation")] public string fallAnimationName = "Fall";

        protected Transform m_Transform;
        protected Rigidbody2D m_Rigidbody2D;
        protected bool isJump;

        private RaycastHit2D _hit;
        private Vector2 _currentVelocity;
        private bool _isCanDoubleJump;
        private CharacterState _currentState;

        #endregion

        #region MonoBehaviour callbacks

        protected virtual void Awake()
        {
            m_Transform = transform;
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }

        protected virtual void Start()
        {
            ResetValue();
        }

        protected virtual void Update()
        {
            OnUpdateState();
            if (isAutoMove) Run();
        }

        protected virtual void OnDestroy()
        {
        }

        #endregion

        #region FSM

        private void OnEnterState(CharacterState enterState)
        {
            _currentState = enterState;
            switch (enterState)
            {
                case CharacterState.Run:
                    _isCanDoubleJump = true;
                    skeletonAnimation.state.SetAnimation(0, runAnimationName, true);
                    break;
                case CharacterState.Jump:
                    skeletonAnimation.state.SetAnimation(0, jumpAnimationName, false);
                    m_Rigidbody2D.velocity = Vector2.up * jumpVelocity;
                    break;
                case CharacterState.DoubleJump:
                    _isCanDoubleJump = false;
                    skeletonAnimation.state.SetAnimation(0, doubleJumpAnimationName, false);
                    m_Rigidbody2D.velocity = Vector2.up * doubleJumpVelocity;
                    break;
                case CharacterState.Fall:
                    skeletonAnimation.state.SetAnimation(0, fallAnimationName, false);
                    break;
            }
        }

        private void OnExitState(CharacterState exitState)
        {
        }

        protected void OnUpdateState()
        {
            _hit = Physics2D.BoxCast(m_Transform.position, Vector2.one * 0.1f, 0f, Vector2.down, 0.15f, groundLayerMask);
            isOnGround = _hit.transform != null;
            if (isOnGround)
            {
                _currentVelocity.Set(currentSpeed, 0);
            }
            else
            {
                _currentVelocity.Set(currentSpeed, m_Rigidbody2D.velocity.y);
            }

            switch (_currentState)
            {
                case CharacterState.Run:
                    if (isJump)
                    {
                        currentState = CharacterState.Jump;
                    }
                    else if (!isOnGround)
                    {
                        currentState = CharacterState.Fall;
                    }
                    break;
                case CharacterState.Jump:
                    if (_isCanDoubleJump && isJump)
                    {
                        currentState = CharacterState.DoubleJump;
                    }
                    else if (m_Rigidbody2D.velocity.y <= 0)
                    {
                        currentState = isOnGround ? CharacterState.Run : CharacterState.Fall;
                    }
                    break;
                case CharacterState.DoubleJump:
                    if (m_Rigidbody2D.velocity.y <= 0)
                    {
                        currentState = isOnGround ? CharacterState.Run : CharacterState.Fall;
                    }
                    break;
                case CharacterState.Fall:
                    if (_isCanDoubleJump && isJump)
                    {
                        currentState = CharacterState.DoubleJump;
                    }
                    else if (isOnGround)
                    {
                        currentState = CharacterState.Run;
                    }
                    break;
            }
            isJump = false;
        }

        #endregion

        #region Protected Method

        protected virtual void ResetValue()
        {
            isJump = false;
            _isCanDoubleJump = true;
            OnEnterState(CharacterState.Fall);
        }

        private void Run()
        {
            m_Transform.Translate(new Vector3(_currentVelocity.x * Time.deltaTime, _currentVelocity.y * Time.deltaTime, 0));
        }

        #endregion
    }
}
