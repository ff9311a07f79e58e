namespace BurusiBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_burusi_laser, so its order follows that table.
	/// </summary>
	public enum BURUSI_LASER
	{
		S,
		M,
		L,
	}
}
