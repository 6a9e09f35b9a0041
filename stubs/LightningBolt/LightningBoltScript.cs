// Stand-in for DigitalRuby's LightningBoltScript (DigitalRuby.LightningBolt), as the game's copy
// of it was extended: a component that draws bolts through a list of target transforms while
// autoGen is on. Nothing is drawn here; it keeps the targets it is given.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public bool autoGen;

        private List<Transform> _targets;

        public void AddTarget(Transform target)
        {
            if (_targets == null)
            {
                _targets = new List<Transform>();
            }
            _targets.Add(target);
        }

        public void Clear()
        {
            if (_targets != null)
            {
                _targets.Clear();
            }
        }
    }
}
