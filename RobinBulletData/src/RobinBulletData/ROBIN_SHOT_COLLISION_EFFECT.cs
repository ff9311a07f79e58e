/// <summary>
/// Indexes RobinBulletData.CBulletPrefabsPath.g_robin_shot_collision_effect, so its order follows that table.
/// </summary>
public enum ROBIN_SHOT_COLLISION_EFFECT
{
	S,
	M,
	L,
	LL,
}
