/*
 * Stage-5 enemy that drives two CLeviCtrl helpers, one on each side transform, and keeps its
 * m_Human animator aimed at the player. Start sets up both helpers against this enemy and starts a
 * coroutine that re-aims m_Human every 0.1 s. The BeforeMove, Impl, AfterMove and DestroyImpl
 * overrides each run the base version first. Each then forwards the same step to both helpers,
 * passing 0 to SetLeviPos before the move and 1 after it.
 */
using UnityEngine;
using System.Collections;

public class enemy_st5_wyven : CEnemyBase
{
	public tk2dSpriteAnimator m_Human;
	private static int g_Count;
	public Transform m_LeftLeviTransform;
	public Transform m_RightLeviTransform;
	
	private CLeviCtrl m_LeviLeft = new CLeviCtrl();
	private CLeviCtrl m_LeviRight = new CLeviCtrl();
	
	private void Start()
	{
		m_nFlyLayerID = 1;
		// g_Count is static, so each live instance passes a different value: the first gets 0 and
		// the second 4. OnDestroy decrements it again.
		InitEnemy(70, g_Count++ * 4);
		m_LeftLeviTransform.gameObject.SetActive(true);
		m_RightLeviTransform.gameObject.SetActive(true);
		m_LeftLeviTransform.renderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];
		m_RightLeviTransform.renderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];
		// With no parent, the enemy keeps its world position and no longer follows its former
		// parent.
		m_Transform.parent = null;
		m_LeviLeft.InitLevi(this, 1, 3, m_nFlyLayerID, m_nMinZorder, 1f, 1f, 1f, 0.15f, 0.75f, m_LeftLeviTransform);
		m_LeviRight.InitLevi(this, 1, 3, m_nFlyLayerID, m_nMinZorder, 1f, 1f, 1f, 0.15f, 0.75f, m_RightLeviTransform);
		StartCoroutine(HumanImpl());
	}
	
	private IEnumerator HumanImpl()
	{
		Vector3 vecFighterDir = new Vector3();
		while(true)
		{
			vecFighterDir = m_Player.position - m_Transform.position;
			float angle = CUtil.Angle(vecFighterDir);
			// Scales the angle to a frame index: 90 gives (int)8.0 = 8, and 180 gives 16.
			m_Human.SetFrame((int)(angle * 0.08888889f));
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	private void OnDestroy()
	{
		g_Count--;
	}
	
	protected override void DestroyImpl()
	{
		base.DestroyImpl();
		m_LeviLeft.DestroyLevi();
		m_LeviRight.DestroyLevi();
	}

	protected override void BeforeMove ()
	{
		base.BeforeMove ();
		m_LeviLeft.SetLeviPos(0);
		m_LeviRight.SetLeviPos(0);
	}
	protected override void Impl ()
	{
		base.Impl ();
		m_LeviLeft.LeviImpl();
		m_LeviRight.LeviImpl();
	}
	
	protected override void AfterMove()
	{
		base.AfterMove();
		m_LeviLeft.SetLeviPos(1);
		m_LeviRight.SetLeviPos(1);
	}
}
