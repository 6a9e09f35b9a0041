using CustomPool;
using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// Spawns a pooled item every so often: the delay is drawn between rangeDelaySpawnItem.x and .y seconds.
    /// </summary>
    [System.Serializable]
    public class GroupItemSetting
    {
        public PoolKey poolKey;
        public Vector2 rangeDelaySpawnItem;

        public float currentDelaySpawnItem { get; set; }

        public void GetDelaySpawnItem()
        {
            currentDelaySpawnItem = Random.Range(rangeDelaySpawnItem.x, rangeDelaySpawnItem.y);
        }
    }

    /// <summary>
    /// Spawns the special item (a soul box) every so often: the delay is drawn between
    /// rangeDelaySpawnSpecialItem.x and .y seconds.
    /// </summary>
    [System.Serializable]
    public class SpecialItemSetting
    {
        public Vector2 rangeDelaySpawnSpecialItem;

        public float currentDelaySpawnSpecialItem { get; set; }

        public void GetDelaySpawnSpecialItem()
        {
            currentDelaySpawnSpecialItem = Random.Range(rangeDelaySpawnSpecialItem.x, rangeDelaySpawnSpecialItem.y);
        }
    }
}
