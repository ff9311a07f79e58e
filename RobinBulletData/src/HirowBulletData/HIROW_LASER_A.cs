namespace HirowBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_hirow_laser_a, so its order follows that table.
	/// </summary>
	public enum HIROW_LASER_A
	{
		SS,
		S,
		M,
		L,
	}
}
