namespace KioBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_kio_laser_collision_effect, so its order follows that table.
	/// </summary>
	public enum KIO_LASER_COLLISION_EFFECT
	{
		KIO_01,
		KIO_02,
		KIO_03,
		KIO_04,
		KIO_05,
		KIO_06,
		KIO_07,
		KIO_08,
		KIO_09,
		KIO_10,
	}
}
