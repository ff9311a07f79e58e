using UnityEngine;

/// <summary>
/// A pooled impact effect that plays its animation once, then pushes itself back to its pool.
/// </summary>
public class CKiniroCollisionEffectObject : CObject
{	
	public tk2dSpriteAnimator m_Animator;
	
	/// <summary>
	/// Raise the sort order of every child sprite so the effect draws above the pet when they
	/// overlap. This runs once per instance, so the +5 is not added again when the object is reused
	/// from the pool.
	/// </summary>
	private void Start()
	{
		/* 미리 설정해 놓아야 겹쳐졌을때, 펫 보다 밑으로 취급 되지 않는다. */
		tk2dSprite[] sprite = GetComponentsInChildren<tk2dSprite>();
		for(int i=0; i<sprite.Length; i++)
		{
			sprite[i].SortingOrder += 5;			
		}
	}
	
	/// <summary>
	/// This runs on every reuse from the pool. The completion callback is assigned rather than
	/// added, so a reused instance never pushes itself twice.
	/// </summary>
	private void OnEnable()
	{
		m_Animator.Play();
		m_Animator.AnimationCompleted = (animator, clip) =>
		{
			m_ObjectPool.Push(this);
		};
	}
}
