namespace HirowBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hirow_laser_c, so its order follows that table.
	/// </summary>
	public enum HIROW_LASER_C
	{
		S,
		M,
		L,
	}
}
