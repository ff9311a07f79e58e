/*
 * A pooled hit effect that raises its child sprites' sorting order by 5 once and returns itself to
 * the pool when its animation completes.
 */
using UnityEngine;

public class CBurusiCollisionEffectObject : CObject
{
    public tk2dSpriteAnimator m_Animator;

    void Start()
    {
        tk2dSprite[] _sprite = GetComponentsInChildren<tk2dSprite>();
        for(int i=0;i<_sprite.Length;++i)
        _sprite[i].SortingOrder += 5;
    }

    void OnEnable()
    {
        m_Animator.Play();
        m_Animator.AnimationCompleted = ((_animator, clip) => {
            m_ObjectPool.Push(this);
        });
    }
}
