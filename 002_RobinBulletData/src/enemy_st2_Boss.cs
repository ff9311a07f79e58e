using UnityEngine;

/// <summary>
/// The boss of stage 2. Only what its parts (st2_Boss_2) play on it is here: its animators and their clips.
/// </summary>
public class enemy_st2_Boss : CEnemyBase
{
	public tk2dSpriteAnimator[] _animator;
	public tk2dSpriteAnimationClip[] anim;
}
