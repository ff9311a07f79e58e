/// <summary>
/// Indexes BurusiBulletData.CBulletPrefabsPath.g_burusi_shot_fire_effect, so its order follows that table.
/// </summary>
public enum BURUSI_SHOT_FIRE_EFFECT
{
	S,
	M,
}
