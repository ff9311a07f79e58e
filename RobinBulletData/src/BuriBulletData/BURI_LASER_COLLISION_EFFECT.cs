namespace BuriBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_buri_laser_collision_effect, so its order follows that table.
	/// </summary>
	public enum BURI_LASER_COLLISION_EFFECT
	{
		BURI_01,
		BURI_02,
		BURI_03,
		BURI_04,
		BURI_05,
		BURI_06,
		BURI_07,
		BURI_08,
		BURI_09,
		BURI_10,
	}
}
