/// <summary>
/// Indexes RokiBulletData.CBulletPrefabsPath.g_roki_shot_fire_effect, so its order follows that table.
/// </summary>
public enum ROKI_SHOT_FIRE_EFFECT
{
	S,
	M,
	L,
}
