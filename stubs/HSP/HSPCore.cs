// Stand-in for HSPCore (the HSP SDK, hangame Smart Platform: sign-in and account mapping), for running the game's scripts outside Unity.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Nodes;
using UnityEngine;

/// <summary>
/// Signed in as a guest: a member number for this run, no linked account. Mapping the account to an
/// identity provider links that provider's account to the member in this run; Logout ends the session
/// and signs in again as a new guest. Every callback arrives on the next frame, as the native SDK's do.
/// </summary>
public class HSPCore
{
	public enum HSPLoginType
	{
		Guest,
		Google,
		Facebook,
		HSP_LOGIN_TYPE_HEYSTAR,
		GUEST = Guest,
		HSP_LOGIN_GUEST = Guest,
		TYPE_LOCAL = Guest,
		HSP_LOGIN_IDP_GOOGLEPLUS = Google,
		HSP_LOGIN_IDP_FACEBOOK = Facebook,
	}

	public enum HSPMappingType
	{
		MAPPING_GOOGLE = 1,
		MAPPING_FB = 2,
		HSP_IDP_GOOGLEPLUS = MAPPING_GOOGLE,
		HSP_IDP_FACEBOOK = MAPPING_FB,
	}

	public interface HSPReMappingAndMemberNoCB
	{
		/// <summary>prevMemberNo: the member the provider's account was linked to before, 0 if none.</summary>
		void OnIdpIDMap(HSPResult result, long prevMemberNo);
	}

	public interface HSPLogoutCB
	{
		void OnLogout(HSPResult result);
	}

	private const int GameNo = 1;
	private const string DefaultServerUrl = "http://127.0.0.1:18780/";
	private static readonly HttpClient s_client = new HttpClient();
	private static long s_lastMemberNo = new System.Random().Next(1, int.MaxValue) * 1000L;
	private static HSPCore s_instance;

	private readonly Dictionary<HSPMappingType, long> m_linkedMembers = new Dictionary<HSPMappingType, long>();
	private long m_memberNo;
	private HSPLoginType m_loginType;

	private HSPCore()
	{
		SignInAsGuest();
	}

	public static HSPCore GetInstance()
	{
		return s_instance ?? (s_instance = new HSPCore());
	}

	/// <summary>Not HSP API: for tests, a fresh run: a new guest, no linked accounts, nothing paid.</summary>
	internal static void Reset()
	{
		s_instance = new HSPCore();
		HSPPayment.ClearPaid();
	}

	public HSPLoginType GetLoginType()
	{
		return m_loginType;
	}

	public int GetGameNo()
	{
		return GameNo;
	}

	/// <summary>The signed-in member; the game server knows the player by this number.</summary>
	public long GetMemberNo()
	{
		return m_memberNo;
	}

	/// <summary>
	/// Links the provider's account to this member and signs in with it. It fails with
	/// HSP_RESULT_AUTH_REMAP_ALREADY_EXISTED_ACCOUNT when that account is linked to another member,
	/// unless overwrite moves it here.
	/// </summary>
	public void RequestMappingToAccount(HSPMappingType mappingType, bool overwrite, HSPReMappingAndMemberNoCB callback)
	{
		HSPResult result;
		long prevMemberNo;
		m_linkedMembers.TryGetValue(mappingType, out prevMemberNo);
		if (prevMemberNo != 0 && prevMemberNo != m_memberNo && !overwrite)
		{
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_AUTH_REMAP_ALREADY_EXISTED_ACCOUNT, mappingType + " account is linked to member " + prevMemberNo);
		}
		else
		{
			m_linkedMembers[mappingType] = m_memberNo;
			m_loginType = mappingType == HSPMappingType.MAPPING_GOOGLE ? HSPLoginType.Google : HSPLoginType.Facebook;
			result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_SUCCESS, mappingType + " account linked to member " + m_memberNo);
		}
		Answer(() => callback.OnIdpIDMap(result, prevMemberNo));
	}

	public void Logout(HSPLogoutCB callback)
	{
		HSPResult result = new HSPResult(HSPResult.HSPResultCode.HSP_RESULT_SUCCESS, "member " + m_memberNo + " logged out");
		SignInAsGuest();
		Answer(() => callback.OnLogout(result));
	}

	/// <summary>Calls back on the next frame, as the native SDK's answers reach Unity.</summary>
	internal static void Answer(Action callback)
	{
		EngineHost.QueueDeviceMessage(callback);
	}

	/// <summary>
	/// Not HSP API: what the real platform gets from the game's side (the server's scores, the shop's
	/// products), the stand-ins ask of the game server stand-in at the client's setting ROBIN_SERVER_URL: a
	/// form of the fields (name, value, ...), answered with JSON; null when it does not answer.
	/// </summary>
	internal static JsonNode AskGameServer(params string[] fields)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			form[fields[i]] = fields[i + 1];
		}
		string url = Environment.GetEnvironmentVariable("ROBIN_SERVER_URL");
		try
		{
			HttpResponseMessage reply = s_client.PostAsync(string.IsNullOrEmpty(url) ? DefaultServerUrl : url, new FormUrlEncodedContent(form)).Result;
			return JsonNode.Parse(reply.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result);
		}
		catch (Exception)
		{
			return null;
		}
	}

	private void SignInAsGuest()
	{
		m_memberNo = ++s_lastMemberNo;
		m_loginType = HSPLoginType.Guest;
	}
}
