// Stand-in for HSPMessage (the HSP SDK, hangame Smart Platform: push notifications), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>No device receives the push here: it goes to the engine log; the answer arrives on the next frame.</summary>
public static class HSPMessage
{
	public interface HSPSendPushNotificationCB
	{
		void OnPushNotificationSend(HSPResult result);
	}

	public static void SendPushNotification(long receiverMemberNo, string message, Dictionary<string, string> data, HSPSendPushNotificationCB callback)
	{
		HSPResult result;
		if (receiverMemberNo <= 0 || string.IsNullOrEmpty(message))
		{
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_INVALID_PARAMETER, "no receiver or no message");
		}
		else
		{
			Debug.Log("HSPMessage push to member " + receiverMemberNo + ": " + message + (data != null ? " (" + data.Count + " values)" : ""));
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_SUCCESS, "push sent to member " + receiverMemberNo);
		}
		HSPCore.Answer(() => callback.OnPushNotificationSend(result));
	}
}
