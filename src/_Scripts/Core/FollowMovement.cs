/*
 * Keeps this object within distanceOffset of target, like a leash. Each LateUpdate it measures the
 * direction from target and, when too far, moves to the point at exactly that distance along it.
 */
using UnityEngine;

namespace GameScripts
{
    public class FollowMovement : MonoBehaviour
    {
        public Transform target;
        public float distanceOffset;
        Vector2 _newMoveDirect;
        Vector3 _targetPos;
        float _currentDistance;
        Transform m_Transform;

        void Awake()
        {
            m_Transform = transform;
        }

        void OnEnable()
        {
            _targetPos = target.position;
        }

        void LateUpdate()
        {
            _newMoveDirect.Set(m_Transform.position.x - target.position.x, m_Transform.position.y - target.position.y);
            _currentDistance = _newMoveDirect.magnitude;
            _newMoveDirect.Normalize();
            // For example, with target at the origin, object at (3, 4) and offset 2, the distance
            // is 5, so the object moves to (1.2, 1.6). z becomes the target's z.
            _targetPos = target.position + (Vector3)_newMoveDirect * distanceOffset;
            // Inside the leash distance the object stays where it is.
            if (_currentDistance > distanceOffset)
            {
                m_Transform.position = _targetPos;
            }
        }
    }
}
