namespace HirowBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hirow_laser_b, so its order follows that table.
	/// </summary>
	public enum HIROW_LASER_B
	{
		S,
		M,
		L,
	}
}
