/// <summary>
/// Indexes RobinBulletData.CBulletPrefabsPath.g_robin_shot_fire_effect, so its order follows that table.
/// </summary>
public enum ROBIN_SHOT_FIRE_EFFECT
{
	ROBIN_01,
	ROBIN_02,
	ROBIN_03,
	ROBIN_04,
	ROBIN_05,
	ROBIN_06,
	ROBIN_07,
	ROBIN_08,
	ROBIN_09,
	ROBIN_10,
}
