// Stand-in for the SimpleQuests.Functions namespace: SkillSystem only names it in a using, so it
// holds nothing but a placeholder that makes the namespace exist.
namespace SimpleQuests.Functions
{
    internal static class NamespaceAnchor
    {
    }
}
