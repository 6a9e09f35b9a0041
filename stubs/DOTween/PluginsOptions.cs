// Stand-in for DOTween's DG.Tweening.Plugins.Options namespace: src only names it in a using,
// so it holds nothing but a placeholder that makes the namespace exist.
namespace DG.Tweening.Plugins.Options
{
    internal static class NamespaceAnchor
    {
    }
}
