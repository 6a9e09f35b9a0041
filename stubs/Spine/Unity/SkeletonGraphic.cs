// Stand-in for Spine-Unity's SkeletonGraphic (Spine.Unity): the UI component that plays a
// skeleton's AnimationState on a canvas. Plain component here: its Update moves the state on by
// Time.deltaTime * timeScale; the animations come from skeletonDataAsset. Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        private Spine.AnimationState _state;
        private SkeletonData _fallbackData;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (_state == null)
                {
                    _state = new Spine.AnimationState(GetData);
                }
                return _state;
            }
        }

        public virtual void Update()
        {
            AnimationState.Update(Time.deltaTime * timeScale);
        }

        private SkeletonData GetData()
        {
            return SkeletonDataAsset.DataOf(skeletonDataAsset, ref _fallbackData);
        }
    }
}
