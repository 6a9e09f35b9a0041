/*
 * Chains a lightning bolt from a start point through up to three enemies near the camera, damaging
 * each as it is reached. Attack resets, collects up to three Enemy-layer colliders in a box at the
 * camera plus detectOffet, and enters Chaining. Every 0.1 seconds the next link is added, with
 * damage and a hit effect that follows its enemy. Once all found enemies or maxLightningChain
 * links are reached, it enters End and holds the bolt for 0.35 seconds. It then returns to None,
 * whose entry clears everything through ResetValue. Damage uses the inherited damage value.
 */
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.LightningBolt;

namespace GameScripts
{
    public class Char2Skill1 : DamageMessage
    {
        public enum LightningState
        {
            None,
            Chaining,
            End
        }
        public LightningBoltScript lightninngBolt;
        public Vector2 detectSize = Vector2.one * 10;
        public Transform tfStartLightningPoint;

        /// <summary>
        /// Links are also limited by arrCol, which holds three hits.
        /// </summary>
        int maxLightningChain = 3;
        float _timePerLightningChain = 0.1f;
        float _timeLightningEnd = 0.35f;

        public Vector2 detectOffet = new Vector2(0, 0);
        public Transform prefabEfxLightingBolt;

        private int _currentLightningChain;
        private float _currentTimePerChain;
        private float _currentTimeLightningEnd;
        private Transform _targetTransform;

        Transform m_Cam, m_Transform;
        Vector3 _detectPos;

        bool isAttacking;

        Collider2D[] arrCol = new Collider2D[3];
        List<Transform> listTarget = new List<Transform>();
        /// <summary>
        /// One hit effect per link, created in Awake and reused.
        /// </summary>
        Transform[] arrEfxLightingPoint = new Transform[3];

        LightningState _currentState;
        public LightningState currentState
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

        void OnEnterState(LightningState enterState)
        {
            _currentState = enterState;
            switch (_currentState)
            {
                case LightningState.None:
                    ResetValue();
                    break;
                case LightningState.Chaining:
                    // Bolt drawing starts with chaining; ResetValue switches it off again.
                    lightninngBolt.autoGen = true;
                    break;
                case LightningState.End:
                    _currentTimeLightningEnd = _timeLightningEnd;
                    break;

            }
        }

        void OnExitState(LightningState exitState)
        {

        }

        void Awake()
        {
            m_Transform = transform;
            GetComponent<LineRenderer>().sortingLayerID = (int)GameConstant.SortingLayers.MediumFront;

            for (int i = 0; i < arrEfxLightingPoint.Length; i++)
            {
                arrEfxLightingPoint[i] = Instantiate(prefabEfxLightingBolt, GameController.instance.transform);
                arrEfxLightingPoint[i].gameObject.SetActive(false);
            }
        }

        void Start()
        {
            m_Cam = Camera.main.transform;
        }

        void Update()
        {
            // update efx point
            for (int i = 0; i < _currentLightningChain; i++)
            {
                arrEfxLightingPoint[i].position = listTarget[i].position;
            }

            switch (_currentState)
            {
                case LightningState.Chaining:

                    // Checked before a link is added, so End starts on the frame after the last
                    // link. With three targets, links land at about 0, 0.1 and 0.2 seconds.
                    if (_currentLightningChain == listTarget.Count || _currentLightningChain == maxLightningChain)
                    {
                        currentState = LightningState.End;
                    }
                    else
                    {
                        if (_currentTimePerChain > 0.0f)
                        {
                            _currentTimePerChain -= Time.deltaTime;
                        }
                        else
                        {
                            if (_currentLightningChain < maxLightningChain && _currentLightningChain < listTarget.Count)
                            {
                                _currentLightningChain++;
                                _currentTimePerChain = _timePerLightningChain;

                                // Links follow the order the overlap query returned; index
                                // _currentLightningChain - 1 is the target just counted.
                                lightninngBolt.AddTarget(listTarget[_currentLightningChain - 1]);

                                listTarget[_currentLightningChain - 1].GetComponent<EnemyHealth>().TakenDamage(damage);
                                arrEfxLightingPoint[_currentLightningChain - 1].gameObject.SetActive(true);
                            }
                        }
                    }

                    break;

                case LightningState.End:

                    _currentTimeLightningEnd -= Time.deltaTime;
                    if (_currentTimeLightningEnd <= 0.0f)
                    {
                        currentState = LightningState.None;
                    }
                    break;
            }
        }

        public void Attack()
        {
            ResetValue();
            // Requires Start to have run, since m_Cam is cached there.
            _detectPos.Set(m_Cam.position.x + detectOffet.x, m_Cam.position.y + detectOffet.y, 0); // CenterPoint of box detect
            int length = Physics2D.OverlapBoxNonAlloc(_detectPos, detectSize, 0f, arrCol, 1 << (int)GameConstant.Layer.Enemy);
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    listTarget.Add(arrCol[i].transform);
                }
                currentState = LightningState.Chaining;
            }
        }

        /// <summary>
        /// Sets the state field directly, so no enter or exit work runs. The bolt is emptied and
        /// given the start point again, so the next chain begins there.
        /// </summary>
        public void ResetValue()
        {
            _currentState = LightningState.None;
            _currentTimePerChain = 0;
            _currentLightningChain = 0;
            for (int i = 0; i < arrEfxLightingPoint.Length; i++)
            {
                arrEfxLightingPoint[i].gameObject.SetActive(false);
            }
            listTarget.Clear();
            lightninngBolt.autoGen = false;
            lightninngBolt.Clear();
            lightninngBolt.AddTarget(tfStartLightningPoint);
        }
    }
}
