// Stand-in for Spine-Unity's SkeletonDataAsset (Spine.Unity): the asset that holds a
// skeleton's data. Here the host or scene builder registers the animations an exported
// skeleton would hold: AddAnimation(name, duration, (eventName, time)...).
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        private SkeletonData _skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (_skeletonData == null)
            {
                _skeletonData = new SkeletonData();
            }
            return _skeletonData;
        }

        // The data of a component's asset; a component without one gets empty data of its own.
        internal static SkeletonData DataOf(SkeletonDataAsset asset, ref SkeletonData fallback)
        {
            if (asset != null)
            {
                return asset.GetSkeletonData(true);
            }
            if (fallback == null)
            {
                fallback = new SkeletonData();
            }
            return fallback;
        }

        // Host hook: registers an animation with its duration (seconds) and its events (name, time in seconds).
        public Animation AddAnimation(string name, float duration, params (string name, float time)[] events)
        {
            return GetSkeletonData(true).AddAnimation(name, duration, events);
        }
    }
}
