// Stand-in for the OneSignalPush.MiniJSON namespace (OneSignal's JSON helper): PushNotifyManager
// only names it in a using, so it holds nothing but a placeholder that makes the namespace exist.
namespace OneSignalPush.MiniJSON
{
    internal static class NamespaceAnchor
    {
    }
}
