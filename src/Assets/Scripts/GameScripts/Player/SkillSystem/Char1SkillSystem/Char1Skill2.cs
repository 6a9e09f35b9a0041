/*
 * Drives one falling skill projectile. Spawn places it above the camera view and drops it. Update
 * stops it at a set local height, turns on the explosion collider and particles there, then
 * switches off both damage colliders on the following frame. Once it sits past the camera's
 * horizontal edges, or the game restarts, it hands itself back through
 * skillSystem.OnSkill2Despawn.
 */
using CustomMessage;
using UnityEngine;

namespace GameScripts
{
    public class Char1Skill2 : MonoBehaviour
    {
        public float moveSpeed;
        public float localPosYStopMove;
        public TrailRenderer trail;
        public ParticleSystem ptcsExplosion;
        public Collider2D colDmg;
        public Collider2D colExplosion;

        private Transform m_Transform;
        private Rigidbody2D m_rigidBody2d;
        private Transform m_Cam;
        private Vector2 _camSize;

        private bool isMoving;
        private bool isDisableDmg;

        private float _spawnOffsetX = 3f;
        private float _spawnOffsetY = 2f;
        private float _despawnOffsetX = 2;

        public Char1SkillSystem skillSystem { get; set; }

        private void Awake()
        {
            trail.sortingLayerID = -1903397629;
            m_Transform = transform;
            m_rigidBody2d = GetComponent<Rigidbody2D>();

            colExplosion.enabled = false;

            m_Cam = Camera.main.transform;
            // These are the half-width and half-height of the orthographic view; for size 5 and
            // aspect 16:9 they are about (8.89, 5).
            _camSize.Set(Camera.main.orthographicSize * Camera.main.aspect, Camera.main.orthographicSize);

            MessageManager.AddListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void OnDestroy()
        {
            MessageManager.RemoveListener<GameState>(MessageName.GameStateChange, OnGameStateChange);
        }

        private void Update()
        {
            if (isMoving)
            {
                if (m_Transform.localPosition.y <= localPosYStopMove)
                {
                    isMoving = false;
                    m_rigidBody2d.velocity = Vector2.zero;
                    m_Transform.localPosition = new Vector3(m_Transform.localPosition.x, localPosYStopMove, 0);
                    colExplosion.enabled = true;
                    ptcsExplosion.Play();
                }
            }
            else
            {
                // This runs once after the drop ends, so the explosion collider enabled in the
                // stopping branch stays on only until the next Update.
                if (!isMoving && !isDisableDmg)
                {
                    isDisableDmg = true;
                    colDmg.enabled = false;
                    colExplosion.enabled = false;
                }

                // Only x is tested. Once stopped, the object leaves when the camera scrolls it
                // more than 2 units past either side of the view.
                if (m_Transform.position.x < m_Cam.position.x - _camSize.x - _despawnOffsetX || m_Transform.position.x > m_Cam.position.x + _camSize.x + _despawnOffsetX)
                {
                    Despawn();
                }
            }
        }

        public void Spawn()
        {
            isMoving = true;
            isDisableDmg = false;
            colDmg.enabled = true;
            colExplosion.enabled = false;
            // The spawn point is 3 units right of the camera centre and 2 units above the view's
            // top edge. Flags and colliders are reset first so that a reused instance falls and
            // damages again.
            m_Transform.position = new Vector3(m_Cam.position.x + _spawnOffsetX, m_Cam.position.y + _camSize.y + _spawnOffsetY, 0);
            gameObject.SetActive(true);
            m_rigidBody2d.velocity = Vector2.down * moveSpeed;
        }

        private void Despawn()
        {
            skillSystem.OnSkill2Despawn(this);
        }

        private void OnGameStateChange(GameState gameState)
        {
            switch (gameState)
            {
                case GameState.GameRestart:
                    Despawn();
                    break;
            }
        }
    }
}
