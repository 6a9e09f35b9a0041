/*
 * Runs a cloud that slides into view above the camera, strikes one enemy at a time with lightning
 * for a set time, and then slides out. Spawn resets and tweens the cloud in over spawnTime, and
 * Update does nothing until that tween completes. Update alternates a 1 second cooldown with scans
 * for a new enemy every 0.2 seconds. It applies damage 0.1 seconds after each strike and drops the
 * bolt when the struck enemy falls more than 5 units behind. It calls Despawn when the remaining
 * time runs out.
 */
using UnityEngine;
using DigitalRuby.LightningBolt;
using DG.Tweening;

namespace GameScripts
{
    public class Char2Skill2 : DamageMessage
    {
        public LightningBoltScript lightingBolt;
        public Transform tfStartLightningPoint;
        public Vector2 detectSize, detectOffset;

        public Transform tfCloud1;

        public Transform prefabEfxLightingBolt;

        float delayAttack = 1.0f;
        float delayFindEnemy = 0.2f;
        float delayDmg = 0.1f;

        float spawnTime = 0.5f;
        float despawnTime = 0.5f;
        Collider2D[] arrCol = new Collider2D[3];
        public float durationTime { get; set; }

        float _currentDuration;
        Transform m_Transform;
        float _currentDelayAttack;
        float _currentDelayFindEnemy;
        float _currentDelayDmg;

        bool isCanAttack;

        Transform tfCurrentEnemy;
        void Awake()
        {
            m_Transform = transform;
            GetComponent<LineRenderer>().sortingLayerID = (int)GameConstant.SortingLayers.MediumFront;

            tfCloud1.localPosition = Vector3.left * 17.0f;

            // The field is replaced by its scene instance, so from here on it refers to the single
            // hit effect, not the prefab.
            prefabEfxLightingBolt = Instantiate(prefabEfxLightingBolt, GameController.instance.transform);
            prefabEfxLightingBolt.gameObject.SetActive(false);
        }

        void Start()
        {
            // Parenting to the camera keeps the cloud and its detection box moving with the view.
            m_Transform.parent = CameraController.instance.transform;
            m_Transform.localPosition = new Vector3(0.5f, 2.5f, 0);
        }

        // Update is called once per frame
        void Update()
        {
            if (!isCanAttack)
            {
                return;
            }

            if (tfCurrentEnemy != null)
            {
                prefabEfxLightingBolt.position = tfCurrentEnemy.position;
            }

            if (_currentDelayAttack > 0)
            {
                _currentDelayAttack -= Time.deltaTime;
                if (_currentDelayAttack <= 0)
                {
                    // A finished cooldown makes the next frame scan at once.
                    _currentDelayFindEnemy = 0;
                }
            }
            else
            {
                _currentDelayFindEnemy -= Time.deltaTime;
                if (_currentDelayFindEnemy <= 0)
                {
                    _currentDelayFindEnemy = delayFindEnemy;
                    Attack();
                }
            }

            // Damage lands 0.1 seconds after the strike, and the bolt is only cleared once that
            // damage is done.
            if (_currentDelayDmg > 0)
            {
                _currentDelayDmg -= Time.deltaTime;
                if (_currentDelayDmg <= 0)
                {
                    DamageEnemy();
                }
            }
            else
            {
                //check clear lightning
                if (tfCurrentEnemy != null)
                {
                    if (tfCurrentEnemy.position.x < m_Transform.position.x - 5)
                    {
                        ClearLightning();
                    }
                }
            }
            //check despawn 

            if (_currentDuration > 0)
            {
                _currentDuration -= Time.deltaTime;

                if (_currentDuration <= 0)
                {
                    // This timer only counts while attacks are enabled, that is, after the spawn
                    // tween has finished.
                    Despawn();
                }
            }
        }

        public void Spawn()
        {
            ResetValue();
            tfCloud1.DOLocalMoveX(0, spawnTime).OnComplete(OnSpawnComplete);
        }

        void OnSpawnComplete()
        {
            isCanAttack = true;
        }

        void Despawn()
        {
            isCanAttack = false;
            // Pending damage is applied early, so a strike cut off by despawn still hits.
            if (_currentDelayDmg > 0)
            {
                DamageEnemy();
            }
            ClearLightning();
            tfCloud1.DOLocalMoveX(17, despawnTime);
        }

        void Attack()
        {
            isCanAttack = true;
            // Looks for up to three Enemy-layer colliders in a box at the cloud plus detectOffset.
            // The first one that is not the current enemy becomes the new target and starts the
            // cooldown and damage delay. If the only hit is the current enemy, nothing changes and
            // the scan repeats 0.2 seconds later.
            int length = Physics2D.OverlapBoxNonAlloc(m_Transform.position + (Vector3)detectOffset, detectSize, 0f, arrCol, 1 << (int)GameConstant.Layer.Enemy);
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    if (arrCol[i].transform != tfCurrentEnemy)
                    {
                        _currentDelayAttack = delayAttack;
                        _currentDelayDmg = delayDmg;

                        tfCurrentEnemy = arrCol[i].transform;
                        ClearLightning();
                        lightingBolt.AddTarget(tfStartLightningPoint);
                        lightingBolt.AddTarget(tfCurrentEnemy);
                        lightingBolt.autoGen = true;
                        prefabEfxLightingBolt.gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }

        void DamageEnemy()
        {
            if (tfCurrentEnemy != null)
            {
                tfCurrentEnemy.GetComponent<EnemyHealth>().TakenDamage(damage);
            }
        }

        void ClearLightning()
        {
            prefabEfxLightingBolt.gameObject.SetActive(false);
            lightingBolt.autoGen = false;
            lightingBolt.Clear();
        }

        public void ResetValue()
        {
            isCanAttack = false;
            // Attack time excludes the slide in and out, so a durationTime of 5 gives 4 seconds.
            // If the result is 0 or less, the countdown in Update never starts.
            _currentDuration = durationTime - spawnTime - despawnTime;
            _currentDelayAttack = 0;
            _currentDelayFindEnemy = 0;
            _currentDelayDmg = 0;
            tfCurrentEnemy = null;
            tfCloud1.localPosition = Vector3.left * 17.0f;
            ClearLightning();
        }
    }
}
