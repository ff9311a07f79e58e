/*
 * Flying enemy on fly layer 1 with left and right CLeviCtrl effects. It is set up the same way as
 * the fly-layer-2 enemy, but passes 2 rather than 4 as InitLevi's first count. It gives InitEnemy
 * a spacing of 4 per live instance. Each lifecycle override calls the base step first and then
 * drives both effects.
 */
using UnityEngine;

public class enemy_st3_kanabun : CEnemyBase
{
	private static int g_Count = 0;
    public Transform m_LeftLeviTransform = null;
    public Transform m_RightLeviTransform = null;

    CLeviCtrl m_LeviLeft = new CLeviCtrl();
    CLeviCtrl m_LeviRight = new CLeviCtrl();
    // Use this for initialization
    void Start ()
    {
        m_nFlyLayerID = 1;
        // Post-increment means instances receive 0, 4, 8 and so on, in start order.
        InitEnemy(70, g_Count ++ * 4);

        m_LeftLeviTransform.gameObject.SetActive(true);
        m_RightLeviTransform.gameObject.SetActive(true);

        m_LeftLeviTransform.renderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];
        m_RightLeviTransform.renderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];

        // The enemy is unparented before its effects are initialized.
        m_Transform.parent = null;

        m_LeviLeft.InitLevi(this, 2, 4, m_nFlyLayerID, m_nMinZorder, 0.0f, 1.0f, 1.0f, 0.15f, 1.0f, m_LeftLeviTransform);
        m_LeviRight.InitLevi(this, 2, 4, m_nFlyLayerID, m_nMinZorder, 0.0f, 1.0f, 1.0f, 0.15f, 1.0f, m_RightLeviTransform);
    }

	void OnDestroy()
	{
		g_Count --;
	}

    protected override void DestroyImpl()
    {
        base.DestroyImpl();
        m_LeviLeft.DestroyLevi();
        m_LeviRight.DestroyLevi();
    }

    protected override void BeforeMove()
    {
        base.BeforeMove();
        m_LeviLeft.SetLeviPos(0);
        m_LeviRight.SetLeviPos(0);
    }

    protected override void Impl()
    {
        base.Impl();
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
