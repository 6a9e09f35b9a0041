using CustomPool;
using UnityEngine;

namespace GameScripts
{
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
