/*
 * Scrolls an endless floor by recycling a fixed ring of ground pieces. Start lays out the first
 * three pieces end to end from spawnPos and hides the rest. Each frame, a piece that has fully
 * left the view on the left is hidden, and the next piece in the ring is placed after the
 * rightmost one. _lastGroundIndex points at the leftmost visible piece and _firstGroundIndex at
 * the rightmost, and both advance with wrap-around.
 */
using UnityEngine;
using GameUtils;

namespace GameScripts
{
    public class GroundController : MonoBehaviour
    {
        public Vector3 spawnPos;
        public ObjectBounds[] listGrounds;

        private int _firstGroundIndex;
        private int _lastGroundIndex;
        private Transform m_Cam;
        private float camSizeX;
        public float cullOffsetX = 5;
        private int visibleGround = 3;

        private void Start()
        {
            m_Cam = Camera.main.transform;
            camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
            InitGroud();
        }

        private void Update()
        {
            // Because the index tested changes after each SpawnGround, this loop can recycle up to
            // listGrounds.Length pieces in one frame.
            for (int i = 0; i < listGrounds.Length; i++)
            {
                // A piece counts as gone once its x plus half its width plus cullOffsetX is left
                // of the camera's left edge.
                if (listGrounds[_lastGroundIndex].m_Transform.position.x + (listGrounds[_lastGroundIndex].size.x / 2) + cullOffsetX < m_Cam.position.x - camSizeX)
                {
                    SpawnGround();
                }
            }
        }

        private void InitGroud()
        {
            _lastGroundIndex = 0;
            // With three visible pieces, the rightmost starts at index 2 and the leftmost at index
            // 0.
            _firstGroundIndex = _lastGroundIndex + visibleGround - 1;

            listGrounds[0].transform.position = spawnPos;
            listGrounds[0].gameObject.SetActive(true);

            for (int i = 1; i < listGrounds.Length; i++)
            {
                if (i < visibleGround)
                {
                    spawnPos = listGrounds[i - 1].m_Transform.position;
                    spawnPos.Set(spawnPos.x + listGrounds[i - 1].size.x, spawnPos.y, spawnPos.z);

                    listGrounds[i].m_Transform.position = spawnPos; 
                    listGrounds[i].gameObject.SetActive(true);
                }
                else
                {
                    listGrounds[i].gameObject.SetActive(false);
                }
            }   
        }

        private void SpawnGround()
        {
            listGrounds[_lastGroundIndex].gameObject.SetActive(false);

            _lastGroundIndex++;
            if (_lastGroundIndex >= listGrounds.Length)
            {
                _lastGroundIndex = 0;
            }

            spawnPos = listGrounds[_firstGroundIndex].m_Transform.position;
            // Subtracting 0.1 makes neighbouring pieces overlap. For example, a rightmost piece at
            // x 20 with width 10 puts the next piece at 29.9.
            spawnPos.Set(spawnPos.x + listGrounds[_firstGroundIndex].size.x - 0.1f, spawnPos.y, spawnPos.z);

            _firstGroundIndex++;
            if (_firstGroundIndex >= listGrounds.Length)
            {
                _firstGroundIndex = 0;
            }

            listGrounds[_firstGroundIndex].m_Transform.position = spawnPos;
            listGrounds[_firstGroundIndex].gameObject.SetActive(true);
        }
    }
}
