using UnityEngine;

/// <summary>
/// A one-shot effect (an explosion, a foot's dust): it plays its animation once and is removed when it ends.
/// </summary>
public class CExplosionCtrl : MonoBehaviour
{
	void Start()
	{
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		animator.AnimationCompleted = (a, b) => Destroy(gameObject);
		animator.Play();
	}
}
