/*
 * Pooled hit effect: it replays on each enable and returns to its pool when the clip ends.
 */
using UnityEngine;

public class CRobinCollisionEffectObject : CObject 
{
	public tk2dSpriteAnimator		m_Animator;

	void Start()
	{
		tk2dSprite[] fxs = GetComponentsInChildren<tk2dSprite>();

		for(int i = 0; i < fxs.Length; ++i) fxs[i].SortingOrder += 5;
	}

	void OnEnable()
	{
        m_Animator.Play();  
        // The handler is assigned, not added, so each enable replaces it rather than stacking
        // another.
        m_Animator.AnimationCompleted = 
        ( animator, clip) =>
        {
            m_ObjectPool.Push(this);
        };
	}
}
