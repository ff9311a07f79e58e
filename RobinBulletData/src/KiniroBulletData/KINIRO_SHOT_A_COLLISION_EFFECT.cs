namespace KiniroBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_kiniro_shot_a_collision_effect, so its order follows that table.
	/// </summary>
	public enum KINIRO_SHOT_A_COLLISION_EFFECT
	{
		SS,
		S,
		M,
		L,
	}
}
