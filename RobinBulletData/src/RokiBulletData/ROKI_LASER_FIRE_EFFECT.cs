/// <summary>
/// Indexes RokiBulletData.CBulletPrefabsPath.g_roki_laser_fire_effect, so its order follows that table.
/// </summary>
public enum ROKI_LASER_FIRE_EFFECT
{
	S,
	M,
	L,
}
