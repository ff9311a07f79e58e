namespace HirowBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hirow_laser_b_fire_effect, so its order follows that table.
	/// </summary>
	public enum HIROW_LASER_B_FIRE_EFFECT
	{
		S,
		M,
		L,
	}
}
