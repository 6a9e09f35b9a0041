/*
 * Chains a lightning bolt through targets found in a box tied to the camera, adding one link every
 * 0.1 seconds up to maxLightningChain. Attack appends every hit to listTarget and enters Chaining,
 * and each link moves the last stored target into the bolt. Chaining ends when the list empties or
 * the link limit is reached. End then holds for 0.5 seconds, and None clears the bolt and
 * counters.
 */
using System.Collections.Generic;
using UnityEngine;
using DigitalRuby.LightningBolt;

namespace GameScripts
{
    public class ZeusSkill1 : MonoBehaviour
    {
        public enum LightningState
        {
            None,
            Chaining,
            End
        }
        public LightningBoltScript lightninngBolt;
        public Vector2 detectSize = Vector2.one * 10;
        public LayerMask targetLayer;
        public float detectOffetX = 5;

        public DamageMessage sendDamage;

        /// <summary>
        /// This has no default, so at 0 Chaining goes straight to End without adding a link.
        /// </summary>
        public int maxLightningChain { get; set; }

        private float _timePerLightningChain = 0.1f;
        private float _timeLightningEnd = 0.5f;

        private int _currentLightningChain;
        private float _currentTimePerChain;
        private float _currentTimeLightningEnd;
        private Transform _targetTransform;

        Transform m_Cam, m_Transform;
        Vector3 _detectPos;

        bool isAttacking;

        Collider2D[] arrCol = new Collider2D[9];
        List<Transform> listTarget = new List<Transform>();

        /// <summary>
        /// Starting in End with a zero timer means the first Update switches to None, which resets
        /// again.
        /// </summary>
        LightningState _currentState = LightningState.End;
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
            m_Cam = Camera.main.transform;
            m_Transform = transform;

            ResetValue();
        }

        void Update()
        {
            switch (_currentState)
            {
                case LightningState.Chaining:

                    // Targets are taken from the end of the list and removed, so the list shrinks
                    // with each link. With 4 targets and a limit of 3, one target is left over and
                    // is cleared in ResetValue.
                    if (listTarget.Count == 0 || _currentLightningChain == maxLightningChain)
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
                            if (_currentLightningChain < maxLightningChain)
                            {
                                _currentLightningChain++;
                                _currentTimePerChain = _timePerLightningChain;

                                lightninngBolt.AddTarget(listTarget[listTarget.Count - 1]);
                                listTarget.RemoveAt(listTarget.Count - 1);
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
            // Uses the same box placement as the camera scan, with the left edge detectOffetX
            // behind camera x, and here takes up to 9 colliders.
            _detectPos.Set(m_Cam.position.x + detectSize.x / 2 - detectOffetX, m_Cam.position.y, 0); // CenterPoint of box detect
            int length = Physics2D.OverlapBoxNonAlloc(_detectPos, detectSize, 0f, arrCol, targetLayer);
            if (length > 0)
            {
                for (int i = 0; i < length; i++)
                {
                    listTarget.Add(arrCol[i].transform);
                }
                // If already Chaining, new hits join the remaining list and the setter does
                // nothing.
                currentState = LightningState.Chaining;
            }
        }

        /// <summary>
        /// Leaves the state as it is, and clears the bolt without adding any start point.
        /// </summary>
        void ResetValue()
        {
            lightninngBolt.autoGen = false;
            lightninngBolt.Clear();
            _currentTimePerChain = 0;
            _currentLightningChain = 0;
            listTarget.Clear();
        }
    }
}
