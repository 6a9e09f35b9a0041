using UnityEngine;

namespace GameScripts
{
    public class EnumFlagAttribute : PropertyAttribute
    {
    }
}
