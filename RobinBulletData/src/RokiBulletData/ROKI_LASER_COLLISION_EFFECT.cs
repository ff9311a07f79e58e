/// <summary>
/// Indexes RokiBulletData.CBulletPrefabsPath.g_roki_laser_collision_effect, so its order follows that table.
/// </summary>
public enum ROKI_LASER_COLLISION_EFFECT
{
	S,
	M,
	L,
}
