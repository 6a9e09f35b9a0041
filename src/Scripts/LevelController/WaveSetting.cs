using UnityEngine;

namespace GameScripts
{
    [System.Serializable]
    public class WaveSetting
    {
        [Header("Wave Setting")]
        public float waveLength;
        public float gameSpeed;
        public Vector2 distanceBetweenPlatform;

        [Header("ListPlatform")]
        public PlatformController[] listPlatform;

        public float currentWaveDuration {get; set;}
        public float delaySpawnPlatform
        {
            get => Random.Range(distanceBetweenPlatform.x, distanceBetweenPlatform.y) / 7f;
        }

        public void GetWaveDuration()
        {
            currentWaveDuration = waveLength / 7f;
        }
    }
}
