/*
 * Flying enemy with left and right CLeviCtrl effects on fly layer 2. Start shows both effect
 * transforms, puts them on that layer's effect sorting layer and initializes them, then unparents
 * the enemy. Each lifecycle override calls the base step first and then forwards to both effects:
 * position 0 before a move, per-tick update, position 1 after a move, and teardown on destroy.
 */
using UnityEngine;

public class enemy_st3_kamakiri : CEnemyBase
{

    public Transform m_LeftLeviTransform = null;
    public Transform m_RightLeviTransform = null;

    CLeviCtrl m_LeviLeft = new CLeviCtrl();
    CLeviCtrl m_LeviRight = new CLeviCtrl();
    // Use this for initialization
    void Start ()
    {
        // The layer is chosen before InitEnemy, and the sorting layer below uses it.
        m_nFlyLayerID = 2;
        InitEnemy(80, 0);
        
		m_LeftLeviTransform.gameObject.SetActive(true);
		m_RightLeviTransform.gameObject.SetActive(true);

        m_LeftLeviTransform.renderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];
        m_RightLeviTransform.renderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];

        // Both sides get the same settings and differ only in the transform they drive.
        m_LeviLeft.InitLevi(this, 4, 4, m_nFlyLayerID, m_nMinZorder, 0.0f, 1.0f, 1.0f, 0.15f, 1.0f, m_LeftLeviTransform);
        m_LeviRight.InitLevi(this, 4, 4, m_nFlyLayerID, m_nMinZorder, 0.0f, 1.0f, 1.0f, 0.15f, 1.0f, m_RightLeviTransform);


		m_Transform.parent = null;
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
