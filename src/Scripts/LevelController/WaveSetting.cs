/*
 * Inspector data for one wave. Distances and wave length are turned into seconds by dividing by
 * the fixed GameConstant.gameSpeedForCalWaveTime, not by the wave's gameSpeed.
 */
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

        [Header("Enemies on the platforms")]
        public CustomPool.PoolKey[] listEnemy;
        public int maxEnemyOnPlatform;

        public float currentWaveDuration {get; set;}
        public float delaySpawnPlatform
        {
            // Each read rolls a new value. For example, a range of 10 to 20 with a constant of 10
            // gives 1 to 2 s.
            get => Random.Range(distanceBetweenPlatform.x, distanceBetweenPlatform.y) / GameConstant.gameSpeedForCalWaveTime;
        }

        public void GetWaveDuration()
        {
            currentWaveDuration = waveLength / GameConstant.gameSpeedForCalWaveTime;
        }
    }
}
