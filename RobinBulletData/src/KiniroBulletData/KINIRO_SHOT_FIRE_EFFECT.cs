namespace KiniroBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_kiniro_shot_fire_effect, so its order follows that table.
	/// </summary>
	public enum KINIRO_SHOT_FIRE_EFFECT
	{
		S,
		M,
		L,
	}
}
