/*
 * Runs a temporary helper character that appears at the player, runs a little ahead of it, and
 * attacks until its time runs out. Spawn resets and hides it, plays the spawn/death effect and
 * enters the Spawn state. Update then drives a small state machine: it reveals the helper after a
 * short delay, switches between fast and normal speed to hold a gap ahead of the player, and
 * finally hides it and waits for the effect before deactivating. UseBaseAttack and UseSkill2 only
 * start animations. Hits happen when the Spine animation raises the matching event, which
 * HandleEvent turns into an enabled collider or a volley of three pooled darts.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

namespace GameScripts
{
    public class DominoSkill1 : CharacterController
    {
        public enum NinjutsuState
        {
            Spawn,
            FastMove,
            NormalMove,
            Despawn,
        }

        [SpineAnimation(dataField: "skeletonAnimation")]
        public string[] baseAttackAnimationName;
        /// <summary>
        /// Picks one configured attack animation at random. The integer Random.Range excludes its
        /// upper bound, so every index can be chosen, and the array needs at least one entry.
        /// </summary>
        string getBaseAttackAnimationName
        {
            get
            {
                int random = Random.Range(0, baseAttackAnimationName.Length);
                return baseAttackAnimationName[random];
            }
        }

        [SpineAnimation(dataField: "playerController.skeletonAnimation")]
        public string animationAttackSkill2 = "attackSkill1";

        [Header("Animation Event")]
        [SpineEvent(dataField: "skeletonAnimation")]
        public string eventAttack = "eventAttack";
        [SpineEvent(dataField: "skeletonAnimation")]
        public string eventAttackSkill2 = "eventAttackSkill2";

        [Header("Inspector value")]
        public HelpPlayerItemCollect itemCollect;
        public ParticleSystem efxSpawnAndDeathPrefab;
        public SkillData skillData;

        public GameObject baseAttackCollider;
        public Transform spawnSkill2Point;
        public DominoSkill2 prefabSkill2;

        /// <summary>
        /// Three dart instances created once in Awake and reused for every volley; they live under
        /// the GameController transform, not under this object.
        /// </summary>
        DominoSkill2[] _arrSkill2;

        Rigidbody2D _Rigidbody2D;

        float _baseAttackTime = 0.1f;
        float _currentBaseAttackTime;

        /// <summary>
        /// Remaining active time, loaded from duration in ResetValue and decremented every frame in
        /// Update. At or below 0 it blocks every attack entry point and sends the move states to
        /// Despawn.
        /// </summary>
        float _currentDuration;

        public Transform player { get; set; }
        public float duration { get; set; }
        /// <summary>
        /// Target horizontal lead over the player; the two move states swap around it with a 0.1
        /// band of hysteresis.
        /// </summary>
        float offsetX = 3.0f;
        float _efxDelay;

        public float fastRunSpeed { get { return GameController.instance.gameSpeed * 2; } }

        float dartsAttackDegree = 90;

        NinjutsuState _currentNinjutsuState = NinjutsuState.FastMove;
        /// <summary>
        /// The setter ignores repeats, then runs the exit handler for the old state before the
        /// enter handler stores the new one. Spawn calls OnEnterNinjutsuState directly, so Spawn
        /// restarts even if it is already the current state.
        /// </summary>
        public NinjutsuState currentNinjutsuState
        {
            get { return _currentNinjutsuState; }
            set
            {
                if (_currentNinjutsuState == value)
                {
                    return;
                }

                OnExitNinjutsuState(_currentNinjutsuState);
                OnEnterNinjutsuState(value);
            }
        }

        void OnEnterNinjutsuState(NinjutsuState enterState)
        {
            _currentNinjutsuState = enterState;

            switch (enterState)
            {
                case NinjutsuState.Spawn:
                    _efxDelay = 0.05f;
                    break;
                case NinjutsuState.Despawn:
                    OnDespawn();
                    break;
            }
        }

        void OnExitNinjutsuState(NinjutsuState exitState)
        {
            // Leaving Spawn is what makes the helper visible and physical, so the reveal happens
            // on the switch from Spawn to FastMove.
            switch (exitState)
            {
                case NinjutsuState.Spawn:
                    OnSpawn();
                    break;
            }
        }

        void OnUpdateNinjutsuState()
        {
            switch (_currentNinjutsuState)
            {
                case NinjutsuState.Spawn:
                    m_Transform.position = player.position;
                    if (_efxDelay > 0.0f)
                    {
                        _efxDelay -= Time.deltaTime;
                        if (_efxDelay <= 0)
                        {
                            currentNinjutsuState = NinjutsuState.FastMove;
                        }
                    }
                    break;
                case NinjutsuState.Despawn:
                    // Deactivation waits for the death effect started in OnDespawn, so the object
                    // stays active but invisible until the particles finish.
                    if (!efxSpawnAndDeathPrefab.isPlaying)
                    {
                        gameObject.SetActive(false);
                    }
                    break;
                case NinjutsuState.FastMove:
                    if (_currentDuration <= 0)
                    {
                        currentNinjutsuState = NinjutsuState.Despawn;
                    }
                    else
                    {
                        // Example with offsetX 3: with the player at x 10, a helper at 13.05
                        // switches to NormalMove. The fast speed below is still applied on that
                        // frame and corrected on the next.
                        if (m_Transform.position.x - player.position.x > offsetX)
                        {
                            currentNinjutsuState = NinjutsuState.NormalMove;
                        }
                        currentSpeed = fastRunSpeed;
                    }
                    break;
                case NinjutsuState.NormalMove:
                    if (_currentDuration <= 0)
                    {
                        currentNinjutsuState = NinjutsuState.Despawn;
                    }
                    else
                    {
                        // Returns to fast movement only once the gap is below 2.9, so the states
                        // don't flicker when the gap sits at exactly 3.
                        if (m_Transform.position.x - player.position.x < offsetX - 0.1f)
                        {
                            currentNinjutsuState = NinjutsuState.FastMove;
                        }
                        currentSpeed = GameController.instance.gameSpeed;
                    }
                    break;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _Rigidbody2D = GetComponent<Rigidbody2D>();
            baseAttackCollider.GetComponent<DamageMessage>().damage = skillData.baseAttack.damage;
            InitSkill2();
        }

        // Use this for initialization
        protected override void Start()
        {
            base.Start();
            skeletonAnimation.state.Event += HandleEvent;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            skeletonAnimation.state.Event -= HandleEvent;
        }

        // Update is called once per frame
        protected override void Update()
        {
            _currentDuration -= Time.deltaTime;

            if (_currentBaseAttackTime > 0)
            {
                _currentBaseAttackTime -= Time.deltaTime;

                if (_currentBaseAttackTime <= 0)
                {
                    baseAttackCollider.SetActive(false);
                }
            }
            isJump = InputController.isTouchBegan;

            // State logic runs before base.Update, so the speed and position set here are already
            // in place when it runs.
            OnUpdateNinjutsuState();

            base.Update();
        }

        protected virtual void HandleEvent(TrackEntry trackEntry, Spine.Event e)
        {
            // Animations still finishing after expiry cause no hits.
            if (_currentDuration <= 0)
            {
                return;
            }

            if (string.CompareOrdinal(e.data.name, eventAttack) == 0)
            {
                baseAttackCollider.SetActive(true);
                _currentBaseAttackTime = _baseAttackTime;
            }

            if (string.CompareOrdinal(e.data.name, eventAttackSkill2) == 0)
            {
                AttackSkill2();
            }
        }

        /// <summary>
        /// Builds the dart pool and gives each dart a fixed launch direction from a fan. With 90
        /// degrees and 3 darts, originRadian is 30 degrees and startRadian is 60. Index 0 gets 60,
        /// index 1 gets 30 and index 2 gets 90. Because the vector is (sin, cos), the angle is
        /// measured from straight up, giving (0.87, 0.5), (0.5, 0.87) and (1, 0).
        /// </summary>
        void InitSkill2()
        {
            _arrSkill2 = new DominoSkill2[3];

            float originRadian = dartsAttackDegree / _arrSkill2.Length * Mathf.Deg2Rad;
            float startRadian = Mathf.PI / 2 - dartsAttackDegree / 3 * Mathf.Deg2Rad;
            if (_arrSkill2.Length % 2 == 0)
            {
                startRadian = Mathf.PI / 2 - originRadian / 2 * Mathf.Deg2Rad;
            }
            float currentRadian = startRadian;

            for (int i = 0; i < _arrSkill2.Length; i++)
            {
                _arrSkill2[i] = Instantiate(prefabSkill2, GameController.instance.transform);
                _arrSkill2[i].gameObject.SetActive(false);
                _arrSkill2[i].durationTime = skillData.skill2.duration;
                _arrSkill2[i].damageMessage.damage = skillData.skill2.damage;
                if (i % 2 == 0)
                {
                    currentRadian = startRadian + originRadian * (i / 2);
                }
                else
                {
                    currentRadian = startRadian - originRadian * ((i + 1) / 2);
                }
                _arrSkill2[i].originAttackDirection = new Vector2(Mathf.Sin(currentRadian), Mathf.Cos(currentRadian));
            }
        }
        protected override void ResetValue()
        {
            base.ResetValue();
            m_Transform.position = player.position;
            _Rigidbody2D.simulated = false;
            skeletonAnimation.skeleton.a = 0;
            _currentDuration = duration;
        }

        public void UseBaseAttack()
        {
            if (_currentDuration <= 0)
            {
                return;
            }

            // Melee plays on track 1 and then queues an empty animation with zero mix and delay,
            // so the track clears as soon as the clip ends. Skill2 does the same on track 2, so
            // the two attacks can overlap.
            skeletonAnimation.state.SetAnimation(1, getBaseAttackAnimationName, false);
            skeletonAnimation.state.AddEmptyAnimation(1, 0.0f, 0);
        }

        public void UseSkill2()
        {
            if (_currentDuration <= 0)
            {
                return;
            }

            skeletonAnimation.state.SetAnimation(2, this.animationAttackSkill2, false);
            skeletonAnimation.state.AddEmptyAnimation(2, 0.0f, 0);
        }

        void AttackSkill2()
        {
            for (int i = 0; i < _arrSkill2.Length; i++)
            {
                _arrSkill2[i].Spawn(spawnSkill2Point.position);
            }
        }

        public void Spawn(Vector3 pos)
        {
            ResetValue();
            gameObject.SetActive(true);
            efxSpawnAndDeathPrefab.Play();
            OnEnterNinjutsuState(NinjutsuState.Spawn);
        }

        void OnSpawn()
        {
            isAutoMove = true;
            m_Transform.position = player.position;
            _Rigidbody2D.simulated = true;
            skeletonAnimation.skeleton.a = 1;
        }

        /// <summary>
        /// Hides the helper and zeroes each dart's currentDuration, so the darts stop bouncing and
        /// fly off screen. The death effect plays, and Update deactivates the object once it stops.
        /// </summary>
        void OnDespawn()
        {
            isAutoMove = false;
            efxSpawnAndDeathPrefab.Play();
            _Rigidbody2D.simulated = false;
            skeletonAnimation.skeleton.a = 0;
            for (int i = 0; i < _arrSkill2.Length; i++)
            {
                _arrSkill2[i].currentDuration = 0;
            }
        }
    }
}
