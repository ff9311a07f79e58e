namespace BurusiBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_burusi_laser_fire_effect, so its order follows that table.
	/// </summary>
	public enum BURUSI_LASER_FIRE_EFFECT
	{
		S,
		M,
		L,
	}
}
