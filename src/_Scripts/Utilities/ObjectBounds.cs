using UnityEngine;

namespace GameUtils
{
    public class ObjectBounds : MonoBehaviour
    {
        #region Variables

        public Vector2 size;

        private Transform _transform;

        #endregion

        #region Properties

        // Cached on first use: the object may start inactive (no Awake yet) when others place it.
        public Transform m_Transform
        {
            get
            {
                if (_transform == null)
                {
                    _transform = transform;
                }

                return _transform;
            }
        }

        #endregion
    }
}
