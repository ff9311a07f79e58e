/// <summary>
/// Indexes HirowBulletData.CBulletPrefabsPath.g_hirow_shot_b_collision_effect, so its order follows that table.
/// </summary>
public enum HIROW_SHOT_B_COLLISION_EFFECT
{
	S,
	M,
	L,
}
