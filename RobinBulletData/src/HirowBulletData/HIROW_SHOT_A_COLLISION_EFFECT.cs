/// <summary>
/// Indexes HirowBulletData.CBulletPrefabsPath.g_hirow_shot_a_collision_effect, so its order follows that table.
/// </summary>
public enum HIROW_SHOT_A_COLLISION_EFFECT
{
	S,
	M,
	L,
}
