/*
 * Drives the runner character. Each frame it probes for ground below, reads the one-frame tap flag
 * from InputController, and steps a five-state machine (Run, Jump, DoubleJump, Fall, Death). The
 * enter and exit handlers of that machine set Spine animations, velocities, particles and sounds.
 * While auto-move is on, the transform is moved each frame by a velocity built from currentSpeed
 * plus, in the air, the body's vertical velocity. Speed follows GameController.gameSpeed and
 * GameSpeedChange messages, and it also scales the run animation. Game-state and reborn messages
 * reset or redirect the machine, and a finished reborn broadcasts PlayerReborn.
 */
using System;
using CustomMessage;
using CustomPool;
using Spine;
using Spine.Unity;
using UnityEngine;
using AnimationState = Spine.AnimationState;

namespace GameScripts
{
    /// <summary>
    /// GetComponent&lt;Rigidbody2D&gt; in Awake relies on this attribute keeping a Rigidbody2D on
    /// the object.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// OnUpdateState defines no way out of Death; it is left only through ResetValue, which
        /// calls OnEnterState directly.
        /// </summary>
        public enum PlayerState
        {
            Run,
            Jump,
            DoubleJump,
            Fall,
            Death
        }

        #region Properties

        /// <summary>
        /// Picks one name at random. Random.Range with int bounds excludes the upper bound, so with
        /// three names the index is 0, 1 or 2, and an empty array makes index 0 out of range.
        /// </summary>
        public string getBaseAttackAnimationName
        {
            get
            {
                int animIndex = UnityEngine.Random.Range(0, baseAttackAnimationName.Length);
                return baseAttackAnimationName[animIndex];
            }
        }

        /// <summary>
        /// Same random pick as the attack name, but over the death animations; it is read when
        /// Death is entered.
        /// </summary>
        public string getDeathAnimationName
        {
            get
            {
                int animIndex = UnityEngine.Random.Range(0, deathAnimationName.Length);
                return deathAnimationName[animIndex];
            }
        }

        public PlayerSound playerSound;

        /// <summary>
        /// Set each frame by the downward box cast in OnUpdateState.
        /// </summary>
        public bool isOnGround { get; private set; }
        /// <summary>
        /// While true, Update moves the transform each frame. ResetValue turns it on, and the end
        /// of the death slow-motion turns it off.
        /// </summary>
        public bool isAutoMove { get; set; }
        /// <summary>
        /// When false, taps are still consumed but no jump or double jump starts.
        /// </summary>
        public bool isCanControlMove { get; set; }
        public Rigidbody2D m_Rigidbody2D { get; private set; }
        /// <summary>
        /// currentSpeed is the horizontal speed actually applied. UpdateGameSpeed only follows a
        /// new game speed while currentSpeed equals originSpeed.
        /// </summary>
        public float currentSpeed { get; set; }
        public float originSpeed { get; set; }

        /// <summary>
        /// Setting the same state again is ignored, so enter effects such as the jump impulse fire
        /// once. Otherwise the old state's exit runs before the new state's enter, and the enter
        /// step is where _currentState is stored.
        /// </summary>
        public PlayerState currentState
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

        [Header("Particle")] public ParticleSystem ptcDustRun;

        [Header("Physic")] public LayerMask groundLayerMask;
        public float jumpVelocity;
        public float doubleJumpVelocity;

        [Header("Animation")] public SkeletonAnimation skeletonAnimation;

        [SpineAnimation("", "skeletonAnimation")] public string runAnimationName = "Run";
        [SpineAnimation("", "skeletonAnimation")] public string jumpAnimationName = "Jump";
        [SpineAnimation("", "skeletonAnimation")] public string doubleJumpAnimationName = "DoubleJump";
        [SpineAnimation("", "skeletonAnimation")] public string fallAnimationName = "Fall";
        [SpineAnimation("", "skeletonAnimation")] public string rebornAnimationName = "reborn";
        [SpineAnimation("", "skeletonAnimation")] public string[] baseAttackAnimationName;
        [SpineAnimation("", "skeletonAnimation")] public string[] deathAnimationName;

        private bool isJump;
        private RaycastHit2D hit;
        private Transform m_Transform;
        private Vector2 _currentVelocity;

        private bool _isCanDoubleJump;
        private float runSpeed;

        //bullet time
        private float _bulletTimeOnDeath = 2f;
        /// <summary>
        /// Death slow-motion countdown, reduced by scaled deltaTime in OnUpdateState.
        /// </summary>
        private float _currentBulletTime;

        //Speed - animation
        private float _runSpeedScale = 1f;

        private PlayerState _currentState;

        #endregion

        #region MonoBehaviour callback

        private void Awake()
        {
            m_Transform = transform;
            m_Rigidbody2D = GetComponent<Rigidbody2D>();

            // Each listener added here is removed in OnDestroy with the same message name and
            // signature.
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
            MessageManager.AddListener(MessageName.RebornPlayer, RebornPlayer);
            MessageManager.AddListener<float, bool>(MessageName.GameSpeedChange, OnGameSpeedChange);
        }

        private void Start()
        {
            ResetValue();
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
            MessageManager.RemoveListener(MessageName.RebornPlayer, RebornPlayer);
            MessageManager.RemoveListener<float, bool>(MessageName.GameSpeedChange, OnGameSpeedChange);
        }

        /// <summary>
        /// State is evaluated before moving, so Run uses the velocity built this frame.
        /// </summary>
        private void Update()
        {
            OnUpdateState();
            if (isAutoMove) Run();
        }

        #endregion

        #region FSM

        private void OnEnterState(PlayerState enterState)
        {
            _currentState = enterState;
            switch (enterState)
            {
                case PlayerState.Death:
                {
                    // Clears every track first, so no overlay such as the double-jump loop on
                    // track 5 keeps playing over the death animation.
                    skeletonAnimation.state.SetEmptyAnimations(0);
                    skeletonAnimation.state.SetAnimation(0, getDeathAnimationName, false);
                    // The timer counts down in scaled time, so 2 × 0.35 = 0.7 scaled seconds lasts
                    // about 2 real seconds at this time scale.
                    Time.timeScale = 0.35f;
                    _currentBulletTime = _bulletTimeOnDeath * 0.35f;
                    break;
                }
                case PlayerState.Jump:
                {
                    skeletonAnimation.state.SetAnimation(0, jumpAnimationName, false);
                    // Replaces the whole velocity, so any downward speed is cancelled before
                    // rising.
                    m_Rigidbody2D.velocity = Vector2.up * jumpVelocity;
                    playerSound.PlayerJump();
                    break;
                }
                case PlayerState.DoubleJump:
                {
                    // Allows one double jump per landing; the flag is set back only on entering
                    // Run.
                    _isCanDoubleJump = false;
                    // Loops on track 5 over whatever plays on track 0, and OnExitState clears it.
                    skeletonAnimation.state.SetAnimation(5, doubleJumpAnimationName, true);
                    // Spawns the effect 0.8 units right of and 0.75 units above the player's
                    // position.
                    PoolManager.GetPool(PoolName.PoolAllScene)
                        .Spawn(PoolKey.Efx_Player_DoubleJump,
                            (m_Transform.position + Vector3.right * (0.8f) + Vector3.up * (0.75f)), true);
                    m_Rigidbody2D.velocity = Vector2.up * doubleJumpVelocity;
                    QuestManager.modifyPropertyValue(TrackingPropertyName.DoubleJumpCount, ModifyType.ADD, 1);
                    playerSound.PlayerJump();
                    break;
                }
                case PlayerState.Fall:
                {
                    skeletonAnimation.state.SetAnimation(0, fallAnimationName, false);
                    break;
                }
                case PlayerState.Run:
                {
                    PoolManager.GetPool(PoolName.PoolAllScene)
                        .Spawn(PoolKey.Efx_Player_ColGround, m_Transform.position + Vector3.right, true);
                    ptcDustRun.Play();
                    // Landing re-arms the double jump.
                    _isCanDoubleJump = true;
                    // The run animation plays at the speed scale derived from currentSpeed.
                    skeletonAnimation.state.SetAnimation(0, runAnimationName, true).TimeScale = _runSpeedScale;
                    playerSound.PlayerGrounding();
                    playerSound.PlayerRun();
                    break;
                }
            }
        }

        /// <summary>
        /// Undoes what entering Run and DoubleJump started; the other states need no cleanup.
        /// </summary>
        private void OnExitState(PlayerState exitState)
        {
            switch (exitState)
            {
                case PlayerState.Run:
                {
                    ptcDustRun.Stop();
                    break;
                }
                case PlayerState.DoubleJump:
                {
                    skeletonAnimation.state.SetEmptyAnimation(5, 0f);
                    break;
                }
            }
        }

        /// <summary>
        /// Refreshes speed, samples input and ground, and builds the movement velocity. It then
        /// applies at most one transition for the current state.
        /// </summary>
        protected void OnUpdateState()
        {
            UpdateGameSpeed();

            // isTouchBegan is true only on the frame a tap begins.
            isJump = InputController.isTouchBegan;
            // Casts a 0.1 × 0.1 box 0.15 units down from the pivot against groundLayerMask; any
            // hit counts as grounded.
            hit = Physics2D.BoxCast(m_Transform.position, Vector2.one * 0.1f, 0f, Vector2.down, 0.15f,
                groundLayerMask);
            isOnGround = hit.transform != null;
            if (isOnGround)
            {
                // On ground the vertical movement is zeroed; in the air the body's vertical
                // velocity is copied so that Run carries it.
                _currentVelocity.Set(currentSpeed, 0);
            }
            else
            {
                _currentVelocity.Set(currentSpeed, m_Rigidbody2D.velocity.y);
            }

            switch (_currentState)
            {
                case PlayerState.Run:
                {
                    // A tap takes precedence over running off an edge in the same frame.
                    if (isJump)
                    {
                        isJump = false;
                        if (isCanControlMove)
                        {
                            currentState = PlayerState.Jump;
                        }
                    }
                    else if (!isOnGround)
                    {
                        currentState = PlayerState.Fall;
                    }

                    break;
                }
                case PlayerState.Jump:
                {
                    // While still rising, only a double jump can interrupt. Once vertical velocity
                    // is zero or negative, the state lands into Run or drops into Fall.
                    if (_isCanDoubleJump && isJump)
                    {
                        isJump = false;
                        if (isCanControlMove)
                        {
                            currentState = PlayerState.DoubleJump;
                        }
                    }
                    else if (m_Rigidbody2D.velocity.y <= 0)
                    {
                        if (isOnGround)
                        {
                            currentState = PlayerState.Run;
                        }
                        else
                        {
                            currentState = PlayerState.Fall;
                        }
                    }

                    break;
                }

                case PlayerState.DoubleJump:
                {
                    // There is no input check here, so no further double jump is possible until
                    // landing.
                    if (m_Rigidbody2D.velocity.y <= 0)
                    {
                        if (isOnGround)
                        {
                            currentState = PlayerState.Run;
                        }
                        else
                        {
                            currentState = PlayerState.Fall;
                        }
                    }

                    break;
                }
                case PlayerState.Fall:
                {
                    // A fall that started without a jump still allows a double jump while the flag
                    // is set, for example after running off a ledge.
                    if (_isCanDoubleJump && isJump)
                    {
                        isJump = false;
                        if (isCanControlMove)
                        {
                            currentState = PlayerState.DoubleJump;
                        }
                    }
                    else if (isOnGround)
                    {
                        currentState = PlayerState.Run;
                    }

                    break;
                }

                case PlayerState.Death:
                {
                    // Once the countdown passes zero, normal time is restored and the body stops,
                    // but the state stays Death.
                    if (_currentBulletTime > 0)
                    {
                        _currentBulletTime -= Time.deltaTime;
                        if (_currentBulletTime <= 0)
                        {
                            Time.timeScale = 1;
                            isAutoMove = false;
                            m_Rigidbody2D.velocity = Vector2.zero;
                        }
                    }

                    break;
                }
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Called by PlayerHealth when health reaches zero.
        /// </summary>
        public void Death()
        {
            currentState = PlayerState.Death;
        }

        /// <summary>
        /// Restores movement, speed and animation; it runs on Start, GameRestart and at the end of
        /// reborn.
        /// </summary>
        public void ResetValue()
        {
            isAutoMove = true;
            isCanControlMove = true;
            m_Rigidbody2D.velocity = Vector2.zero;
            _runSpeedScale = 1f;
            originSpeed = GameConstant.startGameSpeed;
            runSpeed = originSpeed;
            currentSpeed = runSpeed;
            // Bypasses the setter, so no exit handler runs and the state becomes Fall even if it
            // already was Fall.
            OnEnterState(PlayerState.Fall);
            // Clearing the tracks drops the fall animation and any overlay; track 0 then loops the
            // double-jump animation while falling in.
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, doubleJumpAnimationName, true);
        }

        #endregion

        #region Private Method

        /// <summary>
        /// With baseSpeed true, a new run speed is set from game speed times factor; with false,
        /// the run speed is scaled only for now. Example: gameSpeed 6 and factor 1.5 with baseSpeed
        /// gives runSpeed and currentSpeed 9; a later factor 0.5 without baseSpeed gives
        /// currentSpeed 4.5 while runSpeed stays 9.
        /// </summary>
        private void OnGameSpeedChange(float factor, bool baseSpeed)
        {
            if (baseSpeed)
            {
                runSpeed = GameController.instance.gameSpeed * factor;
                currentSpeed = runSpeed;
            }
            else
            {
                currentSpeed = runSpeed * factor;
            }

            // Animation speed tracks movement speed, so a currentSpeed of 7.5 plays the run at
            // 1.5×.
            _runSpeedScale = currentSpeed / 5f;

            // Only in Run does track 0 hold the run animation; other states pick up the scale when
            // Run is next entered.
            if (currentState == PlayerState.Run)
            {
                skeletonAnimation.state.GetCurrent(0).TimeScale = _runSpeedScale;
            }
        }

        /// <summary>
        /// Follows GameController.gameSpeed only while no factor is in effect. If currentSpeed
        /// differs from originSpeed, a GameSpeedChange factor is active and is left in place.
        /// </summary>
        private void UpdateGameSpeed()
        {
            if (currentSpeed != originSpeed) return;
            if (originSpeed == GameController.instance.gameSpeed) return;
            originSpeed = GameController.instance.gameSpeed;
            runSpeed = originSpeed;
            currentSpeed = runSpeed;
            _runSpeedScale = currentSpeed / 5f;

            if (currentState == PlayerState.Run)
            {
                skeletonAnimation.state.GetCurrent(0).TimeScale = _runSpeedScale;
            }
        }

        /// <summary>
        /// Moves the transform directly by the frame's velocity times deltaTime.
        /// </summary>
        private void Run()
        {
            m_Transform.Translate(new Vector3(_currentVelocity.x * Time.deltaTime, _currentVelocity.y * Time.deltaTime,
                0));
        }

        /// <summary>
        /// ComeInPortal goes through the setter, so the previous state's exit runs, then it
        /// overrides track 0 with the looping double-jump animation. ClearStage only blocks taps.
        /// </summary>
        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.ComeInPortal:
                {
                    isCanControlMove = true;
                    currentState = PlayerState.Fall;
                    skeletonAnimation.state.SetAnimation(0, doubleJumpAnimationName, true);
                    break;
                }
                case GameState.GameRestart:
                {
                    ResetValue();
                    break;
                }
                case GameState.ClearStage:
                {
                    isCanControlMove = false;
                    break;
                }
            }
        }

        /// <summary>
        /// Plays the reborn animation first; the reset happens in OnAnimationComplete when it
        /// finishes.
        /// </summary>
        private void RebornPlayer()
        {
            skeletonAnimation.state.Complete += OnAnimationComplete;
            skeletonAnimation.state.SetAnimation(0, rebornAnimationName, false);
        }

        /// <summary>
        /// Complete fires for every animation on this state, so other completions are ignored. The
        /// handler unsubscribes itself so each reborn resets once, then broadcasts PlayerReborn,
        /// which PlayerHealth answers by refilling health.
        /// </summary>
        private void OnAnimationComplete(TrackEntry entry)
        {
            if (String.CompareOrdinal(entry.animation.name, rebornAnimationName) == 0)
            {
                skeletonAnimation.state.Complete -= OnAnimationComplete;
                ResetValue();
                MessageManager.Broadcast(MessageName.GameStateChange, GameState.PlayerReborn);
            }
        }

        #endregion
    }
}
