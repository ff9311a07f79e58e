namespace SpecialBulletData
{
	/// <summary>
	/// Indexes CBulletPrefabsPath.g_special_laser_fire_effect, so its order follows that table.
	/// </summary>
	public enum SPECIAL_LASER_FIRE_EFFECT
	{
		SPECIAL_TYPE_1_01,
		SPECIAL_TYPE_1_02,
		SPECIAL_TYPE_1_03,
		SPECIAL_TYPE_1_04,
		SPECIAL_TYPE_2_01,
		SPECIAL_TYPE_2_02,
		SPECIAL_TYPE_2_03,
		SPECIAL_TYPE_2_04,
	}
}
