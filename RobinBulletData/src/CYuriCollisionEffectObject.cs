/*
 * Plays a pooled collision effect each time it is enabled and pushes it back to its pool when the
 * animation completes.
 */
using UnityEngine;

public class CYuriCollisionEffectObject : CObject 
{
	public tk2dSpriteAnimator m_Animator;
	
	void Start () 
	{
		tk2dSprite[] spriteArr = GetComponentsInChildren<tk2dSprite>();
		for( int i = 0; i < spriteArr.Length; ++i )
		{
			spriteArr[i].SortingOrder += 5;
		}
	}

	void OnEnable()
	{
		m_Animator.Play();
		m_Animator.AnimationCompleted = 
		( tk2dSpriteAnimator tk2dAnimator, tk2dSpriteAnimationClip clip ) =>
		{
			m_ObjectPool.Push( this );
		};
	}
}
