namespace HirowBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hirow_laser_a_collision_effect, so its order follows that table.
	/// </summary>
	public enum HIROW_LASER_A_COLLISION_EFFECT
	{
		SS,
		S,
		M,
		L,
	}
}
