namespace HirowBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hirow_laser_c_collision_effect, so its order follows that table.
	/// </summary>
	public enum HIROW_LASER_C_COLLISION_EFFECT
	{
		S,
		M,
		L,
	}
}
