/*
 * A pooled hit effect. On Start it raises each child tk2dSprite's sorting order by 5. Each
 * activation replays the animation and sets a completion callback that pushes the effect back to
 * its pool.
 */
using UnityEngine;

public class CHiconCollisionEffectObject : CObject 
{
    public tk2dSpriteAnimator m_Animator = null;

    private void Start()
    {
        tk2dSprite[] sprites = this.GetComponentsInChildren<tk2dSprite>();

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].SortingOrder = sprites[i].SortingOrder + 5;
        }
    }

    private void OnEnable()
    {
        m_Animator.Play();

        m_Animator.AnimationCompleted = delegate(tk2dSpriteAnimator anim, tk2dSpriteAnimationClip clp)
        {
            m_ObjectPool.Push(this);
        };
    }   
}
