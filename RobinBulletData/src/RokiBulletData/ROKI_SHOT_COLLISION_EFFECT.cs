/// <summary>
/// Indexes RokiBulletData.CBulletPrefabsPath.g_roki_shot_collision_effect, so its order follows that table.
/// </summary>
public enum ROKI_SHOT_COLLISION_EFFECT
{
	S,
	M,
	L,
}
