namespace KiniroBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_kiniro_shot_b, so its order follows that table.
	/// </summary>
	public enum KINIRO_SHOT_B
	{
		SS,
		S,
		M,
		L,
	}
}
