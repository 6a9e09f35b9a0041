// Stand-in for Spine-Unity's inspector attributes (Spine.Unity): SpineAnimation and SpineEvent
// mark string fields that name an animation or an event of a skeleton. Markers only.
using System;

namespace Spine.Unity
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class SpineAnimation : Attribute
    {
        public string startsWith;
        public string dataField;
        public bool includeNone;
        public bool fallbackToTextField;

        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public class SpineEvent : Attribute
    {
        public string startsWith;
        public string dataField;
        public bool includeNone;
        public bool fallbackToTextField;

        public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false)
        {
            this.startsWith = startsWith;
            this.dataField = dataField;
            this.includeNone = includeNone;
            this.fallbackToTextField = fallbackToTextField;
        }
    }
}
