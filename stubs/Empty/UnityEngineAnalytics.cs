// Stand-in for the UnityEngine.Analytics namespace: SkillSystem only names it in a using, so it
// holds nothing but a placeholder that makes the namespace exist.
namespace UnityEngine.Analytics
{
    internal static class NamespaceAnchor
    {
    }
}
