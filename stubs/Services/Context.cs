// Stand-in for the company SDK's Context (called by GameManager): no company server; Init writes a log line.
using UnityEngine;

public static class Context
{
    public static void Init()
    {
        Debug.Log("Context: Init");
    }
}
