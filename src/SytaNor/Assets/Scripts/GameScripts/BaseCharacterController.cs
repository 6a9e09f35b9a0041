using Spine.Unity;
using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// A running character other than the player (a skill's clone or companion).
    /// </summary>
    public class BaseCharacterController : MonoBehaviour
    {
        #region Properties

        public bool isAutoMove { get; set; }
        public float currentSpeed { get; set; }
        public CharacterState currentState { get; set; }

        #endregion

        #region Variables

        [Header("Animation")]
        public SkeletonAnimation skeletonAnimation;

        protected Transform m_Transform;
        protected bool isJump;

        #endregion

        #region MonoBehaviour callbacks

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        #endregion

        #region Protected Method

        protected virtual void ResetValue()
        {
        }

        #endregion
    }
}
