// Stand-in for Spine-Unity's inspector attributes (Spine.Unity): SpineAnimation and SpineEvent
// mark string fields that name an animation or an event of a skeleton. Markers only.
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class SpineAnimation : Attribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class SpineEvent : Attribute
    {
        public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
        }
    }
}
