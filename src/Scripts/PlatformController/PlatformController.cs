/*
 * One pooled platform. LevelManager calls Spawn, which resets the ResetValueObject children,
 * places the platform and shows it. Update hides it once its right end is more than 20 units
 * behind the camera's left edge. isActivePlatform tells LevelManager whether the platform is in
 * use.
 */
using UnityEngine;
using CustomPool;
using GameUtils;

namespace GameScripts
{
    [RequireComponent(typeof(ObjectBounds))]
    public class PlatformController : MonoBehaviour
    {
        public ObjectBounds bound;

        private ResetValueObject[] allResetObjects;
        private Transform m_Transform;
        private Transform m_Cam;
        private float _cullOffsetX = 20;
        private float camSizeX;

        public float platformSizeX
        {
            get => bound.size.x;
        }

        public bool isActivePlatform { get; private set; }

        private void Awake()
        {
            m_Transform = transform;
            // Gathered once in Awake; each Spawn resets them so a reused platform starts fresh.
            allResetObjects = GetComponentsInChildren<ResetValueObject>();
        }

        private void Start()
        {
            m_Cam = Camera.main.transform;
            camSizeX = Camera.main.orthographicSize * Camera.main.aspect;
            isActivePlatform = false;
            // Platforms begin hidden and unused until Spawn is called.
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (m_Transform.position.x + platformSizeX + _cullOffsetX < m_Cam.position.x - camSizeX)
            {
                Despawn();
            }
        }

        public void Spawn(Vector3 pos)
        {
            isActivePlatform = true;

            if (allResetObjects != null)
            {
                for (int i = 0; i < allResetObjects.Length; i++)
                {
                    allResetObjects[i].ResetValue();
                }
            }

            m_Transform.position = pos;
            gameObject.SetActive(true);
        }

        private void Despawn()
        {
            isActivePlatform = false;
            gameObject.SetActive(false);
        }
    }
}
