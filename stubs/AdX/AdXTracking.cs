// Stand-in for AdXTracking (the AdX install/event tracking SDK), for running the game's scripts outside Unity.
using UnityEngine;

/// <summary>
/// Sends nothing anywhere: each report is one Debug.Log line (on Console.Error when UNITY_LOG is 1).
/// </summary>
public static class AdXTracking
{
    public static void reportAppOpen(string clientId, string appleId)
    {
        Debug.Log("AdX reportAppOpen client=" + clientId + " apple=" + appleId);
    }

    public static void SendAdXEvent(string clientId, string evt, string data, string currency)
    {
        Debug.Log("AdX SendAdXEvent client=" + clientId + " event=" + evt + " data=" + data + " currency=" + currency);
    }
}
