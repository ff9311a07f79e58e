/// <summary>
/// Indexes BurusiBulletData.CBulletPrefabsPath.g_burusi_shot_collision_effect, so its order follows that table.
/// </summary>
public enum BURUSI_SHOT_COLLISION_EFFECT
{
	S,
	M,
}
