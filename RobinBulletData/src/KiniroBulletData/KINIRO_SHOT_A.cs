namespace KiniroBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_kiniro_shot_a, so its order follows that table.
	/// </summary>
	public enum KINIRO_SHOT_A
	{
		SS,
		S,
		M,
		L,
	}
}
