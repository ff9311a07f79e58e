/*
 * Passes its head sprite and three neck sprites to enemy_st1_zakoCS_HeadCtrl for aiming, and runs
 * two CLeviCtrl instances on left and right transforms. Both transforms are activated and given
 * the effect sorting layer for fly layer 2 before their controllers start. The lifecycle overrides
 * call the base first and then both controllers.
 */
using UnityEngine;

public class enemy_st1_zakoCS : CEnemyBase {

    public enemy_st1_zakoCS_HeadCtrl m_HeadCtrl;
    public Transform m_LeftLeviTransform;
    public Transform m_RightLeviTransform;
    
    CLeviCtrl m_LeviLeft = new CLeviCtrl();
    CLeviCtrl m_LeviRight = new CLeviCtrl();

	// Use this for initialization
	void Start () {
		
		// Must be set before the sorting-layer lookups and the InitLevi calls, which all read it.
		m_nFlyLayerID = 2;

		InitEnemy();

        // Set expects the head first and then necks 1, 2 and 3 in that order.
        m_HeadCtrl.Set(  m_EnemyInfoList[FindSpriteByName("zakoCS_Head")]
                       , m_EnemyInfoList[FindSpriteByName("zakoCS_Neck_1")]
                       , m_EnemyInfoList[FindSpriteByName("zakoCS_Neck_2")]
                       , m_EnemyInfoList[FindSpriteByName("zakoCS_Neck_3")] );
                       
		m_LeftLeviTransform.gameObject.SetActive(true);
		m_RightLeviTransform.gameObject.SetActive(true);

		m_LeftLeviTransform.renderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];
		m_RightLeviTransform.renderer.sortingLayerName = FlyLayer.g_strFlyEffectLayer[m_nFlyLayerID];
        
        // Unlike zakoBS, these calls use 0.15 and 1.0 where zakoBS uses 0.3 and 0.75.
        m_LeviLeft.InitLevi( this, 1, 3
        				   , m_nFlyLayerID, m_nMinZorder
        				   , 1.0f, 1.0f, 1.0f
        				   , 0.15f, 1.0f
        				   , m_LeftLeviTransform
        				   , true, true );
        m_LeviRight.InitLevi( this, 1, 3
        				    , m_nFlyLayerID, m_nMinZorder
        				    , 1.0f, 1.0f, 1.0f
        				    , 0.15f, 1.0f
        				    , m_RightLeviTransform
        				    , true, true );
	}
	
	protected override void DestroyImpl(){
		base.DestroyImpl();
		m_LeviLeft.DestroyLevi();
		m_LeviRight.DestroyLevi();
	}

	protected override void BeforeMove(){
		base.BeforeMove();
        m_LeviLeft.SetLeviPos(0);
        m_LeviRight.SetLeviPos(0);
	}
	protected override void Impl(){
		base.Impl();
        m_LeviLeft.LeviImpl();
        m_LeviRight.LeviImpl();
	}
	protected override void AfterMove(){
		base.AfterMove();
        m_LeviLeft.SetLeviPos(1);
        m_LeviRight.SetLeviPos(1);
	}
}
