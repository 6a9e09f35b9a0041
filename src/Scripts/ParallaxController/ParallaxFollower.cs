/*
 * One parallax layer made of background pieces laid end to end. Following moves every piece by the
 * camera's horizontal movement since the last frame, scaled by parallaxScales. MovePosition moves
 * the next piece in the ring to the right end of the current one once that end comes on screen, so
 * the layer never runs out. Init must run before either method, since it caches the camera and
 * creates the per-piece SmoothDamp velocities.
 */
using UnityEngine;
using GameUtils;

namespace GameScripts
{
    [System.Serializable]
    public class ParallaxFollower
    {
        [Range(0, 1)]
        public float parallaxScales = 1f;
        public float offsetMoveX;

        private Vector3[] _moveVelocity;
        private Transform followTransform;
        private Vector3 lastFollowPos;
        private Vector3 _tempPos = new Vector3();
        public ObjectBounds[] backgrounds;
        private Vector3 originPos;
        int _currentIndex = 0;
        private float camSizeX;

        public void Init(Transform track)
        {
            followTransform = track;
            _currentIndex = 0;
            camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
            _tempPos = Vector3.zero;
            _moveVelocity = new Vector3[backgrounds.Length];
            originPos = backgrounds[0].transform.localPosition;
            ResetPos();
        }

        public void ResetPos()
        {
            backgrounds[0].transform.localPosition = originPos;
            lastFollowPos = originPos;

            // Chains the pieces: each next piece goes at the previous one's x plus its width plus
            // offsetMoveX.
            for (int i = 0; i < backgrounds.Length; i++)
            {
                Vector3 tmp_SpawnPos = new Vector3(backgrounds[i].m_Transform.position.x + backgrounds[i].size.x + offsetMoveX, backgrounds[i].m_Transform.position.y, backgrounds[i].m_Transform.position.z);

                if (i < backgrounds.Length - 1)
                {
                    backgrounds[i + 1].m_Transform.localPosition = tmp_SpawnPos;
                }
            }
        }

        public void Following()
        {
            for (int i = 0; i < backgrounds.Length; i++)
            {
                // moveX is minus the camera's travel times the scale, so subtracting it moves the
                // piece the same way as the camera. For example, the camera moving 2 units right
                // with a scale of 0.5 moves the piece 1 unit right.
                float moveX = (lastFollowPos.x - followTransform.position.x) * parallaxScales;
                float endPosX = backgrounds[i].m_Transform.position.x - moveX;

                _tempPos.Set(endPosX, backgrounds[i].m_Transform.position.y, backgrounds[i].m_Transform.position.z);

                if (parallaxScales == 1)
                {
                    backgrounds[i].m_Transform.position = _tempPos;
                }
                else
                {
                    // A smoothing time of 0.001 makes SmoothDamp reach the target almost at once.
                    backgrounds[i].m_Transform.position = Vector3.SmoothDamp(backgrounds[i].m_Transform.position, _tempPos, ref _moveVelocity[i], 0.001f);
                }
            }

            lastFollowPos = followTransform.position;
        }

        public void MovePosition()
        {
            if (backgrounds.Length > 1)
            {
                // At most one piece moves per call, and _currentIndex then points to the piece
                // just placed.
                if (backgrounds[_currentIndex].m_Transform.position.x + backgrounds[_currentIndex].size.x < followTransform.position.x + camSizeX)
                {
                    int indexTmp = _currentIndex + 1;
                    if (indexTmp == backgrounds.Length)
                    {
                        indexTmp = 0;
                    }

                    _tempPos.Set(backgrounds[_currentIndex].m_Transform.position.x + backgrounds[_currentIndex].size.x + offsetMoveX, backgrounds[_currentIndex].m_Transform.position.y, backgrounds[_currentIndex].m_Transform.position.z);
                    backgrounds[indexTmp].m_Transform.position = _tempPos;

                    _currentIndex = indexTmp;
                }
            }
        }
    }
}
