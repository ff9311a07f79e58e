/// <summary>
/// Indexes HirowBulletData.CBulletPrefabsPath.g_hirow_shot_d_fire_effect, so its order follows that table.
/// </summary>
public enum HIROW_SHOT_D_FIRE_EFFECT
{
	S,
	M,
	L,
}
