/*
 * Defines a shared enemy base that forwards reset and damage immunity to its EnemyHealth, and a
 * boss base that drives its behaviour through an FSMManager and Spine-animated states. A boss
 * builds its states and subscribes to health and game-state messages in Awake. In Start it enters
 * the wait state, measures the camera, moves under the camera's parent and deactivates itself. The
 * AwakeBoss game state places it at the spawn point and enters the appear state. Health changes
 * then drive hurt effects, and subclasses supply attacks through the virtual hooks.
 */
using GameScripts;
using UnityEngine;
using Spine;
using Spine.Unity;
using CustomMessage;
namespace GameScripts
{
    /// <summary>
    /// Enemy base whose isImmuneDamage reads and writes straight through to the health component,
    /// so health has to be assigned before either is used.
    /// </summary>
    public abstract class BaseEnemy : ResetValueObject
    {
        [SerializeField]
        protected Rigidbody2D m_Rigidbody2D;
        [SerializeField]
        protected EnemyHealth health;

        public SoundPlay soundPlay;
        public bool isImmuneDamage
        {
            get
            {
                return health.isImmuneDamage;
            }

            set
            {
                health.isImmuneDamage = value;
            }
        }
        public override void ResetValue()
        {
            health.ResetValue();
        }

        public virtual void OnDeath()
        {
            
        }

        /// <summary>
        /// Resets health every time the object is enabled, so a reactivated enemy starts again at
        /// full value.
        /// </summary>
        protected virtual void OnEnable()
        {
            ResetValue();
        }
    }

    /// <summary>
    /// Boss base: holds the FSM, the shared states, camera measurements and random position and
    /// timing ranges that states and subclasses read through its public members.
    /// </summary>
    public class BaseBoss : BaseEnemy
    {
        [Header("Animation")]
        public SkeletonAnimation skeletonAnimation;

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string appearAnimationName = "appear";
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string idleAnimationName = "idle";
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string hurtAnimationName = "hurt";
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string gonnaDieAnimation = "gonna_die";
        [SpineAnimation(dataField: "skeletonAnimation")]
        public string dieAnimationName = "death";

        [SpineEvent(dataField: "skeletonAnimation")]
        [Header("Animation Event")]
        public string eventAttack = "eventAttack";

        [Header("Inspector")]
        public ParticleSystem efxBloodHurt;
        public HealthBar healthBar;

        public BossSpeed moveSpeed;
        /// <summary>
        /// Min/max pairs (x = min, y = max) for the random idle position; the X range is added to
        /// the camera half-width, while the Y range is used as is.
        /// </summary>
        public Vector2 rangeOffsetIdlePosX;
        public Vector2 rangeOffsetIdlePosY;
        public Vector2 offsetSpawnPos;
        /// <summary>
        /// Seconds as min/max; GetIdleTime and GetWaitNextAttackTime sample these with Random.Range
        /// into currentIdleTime.
        /// </summary>
        public Vector2 rangeIdleTime = new Vector2(1.0f, 1.5f);
        public Vector2 rangeWaitNextAttackTime = new Vector2(2.5f, 4.0f);

        public float meleAttackOffsetX = 1f;
        public float meleAttackOffsetY = 1f;

        public Vector3 localIdlePos
        {
            get;
            set;
        }

        public Vector3 localSpawnPos
        {
            get;
            set;
        }
        public Transform m_Transform
        {
            get;
            set;
        }

        public bool isIdle
        {
            get;
            set;
        }
        /// <summary>
        /// Written by both GetIdleTime and GetWaitNextAttackTime, so whichever ran last decides the
        /// value.
        /// </summary>
        public float currentIdleTime
        {
            get;
            private set;
        }

        public FSMManager fsm
        {
            get;
            set;
        }

        public SpineBaseState waitState
        {
            get;
            set;
        }
        public SpineBaseState appearState
        {
            get;
            set;
        }
        public SpineBaseState idleState
        {
            get;
            set;
        }
        public SpineBaseState gonnaDieState
        {
            get;
            set;
        }
        public SpineBaseState dieState
        {
            get;
            set;
        }

        /// <summary>
        /// Set true in Awake and false only in OnDeath; it keeps a dead boss from being sent back
        /// to the wait state on PlayerDie.
        /// </summary>
        public bool isBossAlive
        {
            get;
            private set;
        }
        
        protected Transform _camTransform;
        protected Transform _playerTransform;

        /// <summary>
        /// Half-extents of the main camera view: x = orthographicSize * aspect, y =
        /// orthographicSize. For example, size 5 at 16:9 gives about (8.89, 5).
        /// </summary>
        protected Vector2 _camSize;

        /// <summary>
        /// Casts soundPlay to BossSound on every access; if soundPlay holds another type, the cast
        /// throws InvalidCastException.
        /// </summary>
        public BossSound bossSound
        {
            get
            {
                return (BossSound)soundPlay;
            }
        }
        #region public function

        #endregion

        #region private va protected fucntion
        /// <summary>
        /// Creates the FSM and the five shared states before Start uses them; subclasses call this
        /// first and then replace or add states.
        /// </summary>
        protected virtual void Awake()
        {
            isBossAlive = true;
            m_Transform = transform;

            fsm = new FSMManager();

            waitState = new BossWaitState(this);
            appearState = new BossAppearState(this);
            idleState = new BossIdleState(this);
            gonnaDieState = new BossGonnaDie(this);
            dieState = new BossDie(this);

            // The health bar stays hidden until StartBattle shows it.
            healthBar.gameObject.SetActive(false);
            health.changeHealth += OnHealthChange;
            health.changeHealth += healthBar.UpdateHealth;
            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        /// <summary>
        /// Enters waitState, then sets up camera data and Spine handlers, and deactivates last, so
        /// the boss waits hidden until AwakeBoss reactivates it.
        /// </summary>
        protected virtual void Start()
        {
            fsm.EnterState(waitState);
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);
            _camTransform = Camera.main.transform;
            // Reparenting under the camera's parent makes the local spawn and idle positions share
            // the camera's coordinate space.
            m_Transform.parent = Camera.main.transform.parent;
            // The spawn point is offsetSpawnPos.x beyond the camera half-width, at
            // offsetSpawnPos.y, with z fixed at 10.
            localSpawnPos = new Vector3(_camSize.x + offsetSpawnPos.x, offsetSpawnPos.y, 10f);
            _playerTransform = GameController.instance.player.transform;
            skeletonAnimation.state.Event += HandleEvent;
            skeletonAnimation.state.Complete += OnAnimationComplete;
            gameObject.SetActive(false);
        }
        protected virtual void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        protected virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {

        }

        protected virtual void OnAnimationComplete(TrackEntry entry)
        {

        }

        protected virtual void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.AwakeBoss:
                    // The position is set before activation and before the appear state is
                    // entered, so the boss first shows at the spawn point.
                    m_Transform.localPosition = localSpawnPos;
                    gameObject.SetActive(true);
                    fsm.EnterState(appearState);
                    QuestManager.modifyPropertyValue(TrackingPropertyName.WakeUpBossCount, ModifyType.ADD, 1);
                    break;
                case GameState.PlayerDie:
                    // Only a living boss is sent back to waiting; after OnDeath the death states
                    // keep running.
                    if (isBossAlive)
                    {
                        fsm.ChangeState(waitState);
                    }
                    break;
                case GameState.GameRestart:
                    // A restart destroys the boss, and OnDestroy then removes the game-state
                    // listener.
                    Destroy(this.gameObject);
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region virtual fucntion
        public virtual void MakeAttack()
        {

        }

        public virtual void OnMoveForwardComplete()
        {

        }

        public virtual void OnGonnaDieState()
        {

        }

        public virtual void OnDieState()
        {

        }
        #endregion

        #region public fucntion
        /// <summary>
        /// Picks a random local target: X from rangeOffsetIdlePosX plus the camera half-width, Y
        /// from rangeOffsetIdlePosY, and Z at 10. For example, a range of (-3, -1) with a
        /// half-width of 8.89 gives X between 5.89 and 7.89.
        /// </summary>
        public void GetIdlePos()
        {
            float posX = Random.Range(rangeOffsetIdlePosX.x, rangeOffsetIdlePosX.y) + _camSize.x;
            float posY = Random.Range(rangeOffsetIdlePosY.x, rangeOffsetIdlePosY.y);

            localIdlePos = new Vector3(posX, posY, 10f);
        }
        public void GetIdleTime()
        {
            currentIdleTime = Random.Range(rangeIdleTime.x, rangeIdleTime.y);
        }

        public void GetWaitNextAttackTime()
        {
            currentIdleTime = Random.Range(rangeWaitNextAttackTime.x, rangeWaitNextAttackTime.y);
        }

        /// <summary>
        /// Shows the health bar, broadcasts StartBossBattle, sets a fresh idle time and then calls
        /// MakeAttack, which subclasses override to choose the first attack.
        /// </summary>
        public void StartBattle()
        {
            healthBar.gameObject.SetActive(true);
            MessageManager.Broadcast(MessageName.GameStateChange, GameState.StartBossBattle);
            GetIdleTime();
            MakeAttack();
        }
        private void OnHealthChange(int currentHealth, int originHealth)
        {
            // Skips changes that leave health at zero or below, or at its full value, so hurt
            // feedback plays only for damage that is not fatal.
            if (currentHealth <= 0 || currentHealth == originHealth)
                return;
            OnHurt(currentHealth, originHealth);
        }

        protected virtual void OnHurt(int currentHealth, int originHealth)
        {
            // The hurt animation plays on track 1, over track 0, only while idle, and then mixes
            // out to an empty animation over 0.3 s.
            if (isIdle)
            {
                PlayAnimation(hurtAnimationName, false, 1);
                skeletonAnimation.state.AddEmptyAnimation(1, 0.3f, 0);
            }
            efxBloodHurt.Play();
            bossSound.HurtSound();
        }
        /// <summary>
        /// Marks the boss dead before changing to gonnaDieState and broadcasting KilledBoss, so a
        /// later PlayerDie no longer forces the wait state.
        /// </summary>
        public override void OnDeath()
        {
            isBossAlive = false;
            
            efxBloodHurt.Play();
            bossSound.HurtSound();

            QuestManager.modifyPropertyValue(TrackingPropertyName.KillBossCount, ModifyType.ADD, 1);
            GameController.instance.bossKillCount += 1;

            fsm.ChangeState(gonnaDieState);
            MessageManager.Broadcast<GameState>(MessageName.GameStateChange, GameState.KilledBoss);
        }
        /// <summary>
        /// SetAnimation replaces whatever plays on the track at once; AddAnimation instead queues
        /// after the current entry, with the given delay.
        /// </summary>
        public void PlayAnimation(string animationName, bool loop = false, int trackIndex = 0)
        {
            skeletonAnimation.state.SetAnimation(trackIndex, animationName, loop);
        }

        public void AddAnimation(string animationName, bool loop = false, int trackIndex = 0, float delay = 0f)
        {
            skeletonAnimation.state.AddAnimation(trackIndex, animationName, loop, delay);
        }
        #endregion
    }
}
