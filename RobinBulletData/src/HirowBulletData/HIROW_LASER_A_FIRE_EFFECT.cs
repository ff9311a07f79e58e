namespace HirowBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hirow_laser_a_fire_effect, so its order follows that table.
	/// </summary>
	public enum HIROW_LASER_A_FIRE_EFFECT
	{
		SS,
		S,
		M,
		L,
	}
}
