/// <summary>
/// Indexes HirowBulletData.CBulletPrefabsPath.g_hirow_shot_a_fire_effect, so its order follows that table.
/// </summary>
public enum HIROW_SHOT_A_FIRE_EFFECT
{
	SS,
	S,
	M,
	L,
}
