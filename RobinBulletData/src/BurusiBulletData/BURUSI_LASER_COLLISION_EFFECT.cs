namespace BurusiBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_burusi_laser_collision_effect, so its order follows that table.
	/// </summary>
	public enum BURUSI_LASER_COLLISION_EFFECT
	{
		S,
		M,
		L,
	}
}
