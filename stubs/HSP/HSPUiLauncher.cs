// Stand-in for HSPUiLauncher, HSPUiFactory and HSPUiUri (the HSP SDK, hangame Smart Platform: its own web screens), for running the game's scripts outside Unity.
using UnityEngine;

/// <summary>Names one of the SDK's screens, for example "profile.myprofile".</summary>
public class HSPUiUri
{
	internal readonly string m_name;

	internal HSPUiUri(string name)
	{
		m_name = name;
	}
}

public static class HSPUiFactory
{
	public static HSPUiUri GetUiUri(string name)
	{
		return new HSPUiUri(name);
	}
}

/// <summary>There are no SDK screens here: a launch goes to the engine log.</summary>
public class HSPUiLauncher
{
	private static readonly HSPUiLauncher s_instance = new HSPUiLauncher();

	public static HSPUiLauncher GetInstance()
	{
		return s_instance;
	}

	public void Launch(HSPUiUri uri)
	{
		Debug.Log("HSPUiLauncher.Launch " + uri.m_name);
	}
}
