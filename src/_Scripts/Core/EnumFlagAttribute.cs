using UnityEngine;

namespace GameScripts
{
    /// <summary>
    /// Marks an enum field whose values are flags (shown as a mask in the inspector).
    /// </summary>
    public class EnumFlagAttribute : PropertyAttribute
    {
    }
}
