// Stand-in for DigitalRuby's LightningBoltScript (DigitalRuby.LightningBolt), as the game's copy
// of it was extended: a component that draws bolts through a list of target transforms while
// autoGen is on. Nothing is drawn here.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public bool autoGen;

        public void AddTarget(Transform target)
        {
        }

        public void Clear()
        {
        }
    }
}
