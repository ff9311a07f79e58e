namespace KiniroBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_kiniro_shot_b_collision_effect, so its order follows that table.
	/// </summary>
	public enum KINIRO_SHOT_B_COLLISION_EFFECT
	{
		SS,
		S,
		M,
		L,
	}
}
