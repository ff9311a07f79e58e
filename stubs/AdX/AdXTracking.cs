// Stand-in for AdXTracking (the AdX install/event tracking SDK), for running the game's scripts outside Unity.
using System;

/// <summary>
/// Sends nothing anywhere: each report is one line on Console.Error when UNITY_LOG is 1.
/// </summary>
public static class AdXTracking
{
    public static void reportAppOpen(string clientId, string appleId)
    {
        Log("reportAppOpen client=" + clientId + " apple=" + appleId);
    }

    public static void SendAdXEvent(string clientId, string evt, string data, string currency)
    {
        Log("SendAdXEvent client=" + clientId + " event=" + evt + " data=" + data + " currency=" + currency);
    }

    private static void Log(string line)
    {
        if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1")
        {
            Console.Error.WriteLine("[AdX] " + line);
        }
    }
}
