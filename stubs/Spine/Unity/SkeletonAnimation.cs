// Stand-in for Spine-Unity's SkeletonAnimation (Spine.Unity): the component that plays a
// skeleton's AnimationState. Its Update moves the state on by Time.deltaTime * timeScale; the
// animations come from skeletonDataAsset (registered by the host). Nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        private Spine.AnimationState _state;
        private Skeleton _skeleton;
        private SkeletonData _fallbackData;

        public Spine.AnimationState state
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

        public Skeleton skeleton
        {
            get
            {
                if (_skeleton == null)
                {
                    _skeleton = new Skeleton();
                }
                return _skeleton;
            }
        }

        public virtual void Update()
        {
            state.Update(Time.deltaTime * timeScale);
        }

        private SkeletonData GetData()
        {
            return SkeletonDataAsset.DataOf(skeletonDataAsset, ref _fallbackData);
        }
    }
}
