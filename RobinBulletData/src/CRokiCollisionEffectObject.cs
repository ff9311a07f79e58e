using UnityEngine;
using RokiBulletData;

/// <summary>
/// ロキの弾の衝突エフェクトのオブジェクトクラス
/// </summary>
public class CRokiCollisionEffectObject : CObject
{
	// 表示のアニメーション
	public tk2dSpriteAnimator	m_Animator;

	/// <summary>
	/// 起動
	/// </summary>
	private void Start()
	{
		// 背景にに隠れないようにソートオーダーを調整
		tk2dSprite[] Sprites = this.GetComponentsInChildren<tk2dSprite>();
		// Runs only once in Start, so the +5 is added once per instance and does not pile up when
		// a pooled object is enabled again.
		for(int i = 0; i < Sprites.Length; i++)
		{
			Sprites[i].SortingOrder += 5;
		}
	}

	/// <summary>
	/// 有効化
	/// </summary>
	private void OnEnable()
	{
		// アニメーションの再生
		m_Animator.Play();
		// 終了時の処理
		m_Animator.AnimationCompleted = (a, b) =>
		{
			// オブジェクトプールに戻す
			m_ObjectPool.Push(this);
		};
	}
}
