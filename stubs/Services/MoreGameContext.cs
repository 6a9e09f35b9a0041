// Stand-in for the company SDK's MoreGameContext (called by GameManager): with no network the
// coroutine that would fetch the "more games" list writes a log line and ends at once.
using System.Collections;
using UnityEngine;

public static class MoreGameContext
{
    public static IEnumerator LoadJSON()
    {
        Debug.Log("MoreGameContext: LoadJSON (no network)");
        yield break;
    }
}
