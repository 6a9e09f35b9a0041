/*
 * Runs a ship that sweeps right across the screen through three timed states. Spawn moves it at
 * game speed plus addtionalSpawnVelocity for spawnTime seconds. Move broadcasts a GameSpeedChange
 * of 2f and doubles its speed for the rest of totalDuration. Despawn speeds it off until it is
 * cullOffsetX past the camera, where it broadcasts 1f and deactivates itself. OnDisable rewinds
 * the Spine animation so that the next activation starts again from the appear clip.
 */
using CustomMessage;
using Spine.Unity;
using UnityEngine;

namespace GameScripts
{
    [RequireComponent(typeof(Rigidbody2D))]
    public class RavenSkill2 : DamageMessage
    {
        [HeaderAttribute("Particles")]
        public ParticleSystem ptcsEfxSpawn;
        public ParticleSystem ptcsEfxMoveDust;
        public float spawnTime;

        [HeaderAttribute("Animation")]
        public SkeletonAnimation skeletonAnimation;

        #region State
        public enum ShipState
        {
            Spawn,
            Move,
            Despawn
        }
        private ShipState _currentState = ShipState.Spawn;
        private float _spawnTime;
        private float _moveTime;

        /// <summary>
        /// The setter ignores a repeated value and runs the exit handler, then the enter handler;
        /// OnEnterState itself records the new state.
        /// </summary>
        public ShipState currentState
        {
            get { return _currentState; }
            set
            {
                if (_currentState == value)
                    return;
                OnExitState(_currentState);
                OnEnterState(value);
            }
        }

        private void OnEnterState(ShipState enterState)
        {
            _currentState = enterState;
            switch (enterState)
            {
                case ShipState.Spawn:
                    _spawnTime = spawnTime;
                    // totalDuration must be set before activation; with totalDuration 5 and
                    // spawnTime 1, the Move phase lasts 4 seconds.
                    _moveTime = totalDuration - spawnTime;
                    // Game speed is sampled once here; with gameSpeed 10, the ship starts at 13
                    // units per second.
                    m_Rigidbody2D.velocity = Vector2.right * (GameController.instance.gameSpeed + addtionalSpawnVelocity);
                    ptcsEfxSpawn.Play();
                    break;
                case ShipState.Move:
                    MessageManager.Broadcast(MessageName.GameSpeedChange, 2f, true);
                    m_Rigidbody2D.velocity = new Vector2(GameController.instance.gameSpeed * 2, 0);
                    ptcsEfxMoveDust.Play();
                    break;
                case ShipState.Despawn:
                    m_Rigidbody2D.velocity = Vector2.right * despawnVelocity;
                    break;
            }
        }
        private void OnExitState(ShipState exitState)
        {

        }
        #endregion

        public float totalDuration { get; set; }

        public float addtionalSpawnVelocity = 3;
        public float despawnVelocity = 30;
        public float cullOffsetX = 10f;

        [SpineAnimation("", "skeletonAnimation")]
        public string appearAnim = "appear";
        [SpineAnimation("", "skeletonAnimation")]
        public string moveAnim = "move";

        private Rigidbody2D m_Rigidbody2D;
        private Transform m_Cam;
        private Transform m_Transform;

        private void Awake()
        {
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
            m_Transform = transform;
        }

        GameObject currentEnemyDamaged;
        private void OnEnable()
        {
            // This calls OnEnterState directly because _currentState starts as Spawn, so the
            // setter would return early on the first activation. On later activations it resets
            // the state from Despawn.
            OnEnterState(ShipState.Spawn);

            currentEnemyDamaged = null;
        }
        private void Start()
        {
            m_Cam = Camera.main.transform;
            // Start runs once per object, so half the view width is added only once, giving 10
            // plus about 8.89 for size 5 at 16:9.
            cullOffsetX += Camera.main.orthographicSize * Camera.main.aspect;

            skeletonAnimation.state.ClearTrack(0);
            skeletonAnimation.state.SetAnimation(0, appearAnim, false);
            skeletonAnimation.state.AddAnimation(0, moveAnim, true, 0);
        }

        private void OnDisable()
        {
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.state.SetAnimation(0, appearAnim, false);
            skeletonAnimation.skeleton.SetBonesToSetupPose();
            skeletonAnimation.state.AddAnimation(0, moveAnim, true, 0);
            skeletonAnimation.Update();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Only the last enemy hit is remembered, so re-entry by the same enemy is skipped
            // unless another enemy was hit in between.
            if (other.gameObject.layer == (int)GameConstant.Layer.Enemy && currentEnemyDamaged != other.gameObject)
            {
                currentEnemyDamaged = other.gameObject;
                other.GetComponent<EnemyHealth>().TakenDamage(damage);
            }
        }

        private void Update()
        {
            switch (_currentState)
            {
                case ShipState.Spawn:
                    if (_spawnTime > 0)
                        _spawnTime -= Time.deltaTime;
                    else
                    {
                        currentState = ShipState.Move;
                    }
                    break;
                case ShipState.Move:
                    if (_moveTime > 0)
                    {
                        _moveTime -= Time.deltaTime;
                        // The switch to Despawn happens on the frame the countdown crosses zero.
                        if (_moveTime <= 0)
                        {
                            currentState = ShipState.Despawn;
                        }
                    }
                    break;
                case ShipState.Despawn:
                    // The ship must be cullOffsetX to the right of the camera centre, which means
                    // past the view's right edge plus the configured margin.
                    if (m_Transform.position.x - cullOffsetX > m_Cam.position.x)
                    {
                        ptcsEfxMoveDust.Stop();
                        MessageManager.Broadcast(MessageName.GameSpeedChange, 1f, true);
                        gameObject.SetActive(false);
                    }
                    break;
            }
        }
    }
}
