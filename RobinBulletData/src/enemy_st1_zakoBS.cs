/*
 * Turns a head sprite toward the player each frame and runs two CLeviCtrl instances on left and
 * right transforms. Start finds the head by name and stores its middle frame id. Impl picks frames
 * on either side of that middle. The Before/After/Destroy overrides call the base first and then
 * both controllers.
 */
using UnityEngine;

public class enemy_st1_zakoBS : CEnemyBase {

	Vector2  m_VectorDirection;

	CEnemyInfo	m_SpriteHead;
	int			m_nCenterSpriteID;

    public Transform m_LeftLeviTransform;
    public Transform m_RightLeviTransform;
    
    CLeviCtrl m_LeviLeft = new CLeviCtrl();
    CLeviCtrl m_LeviRight = new CLeviCtrl();

	// Use this for initialization
	void Start () {
        m_nFlyLayerID = 1;

		InitEnemy( 10, 0 );
        
        int nSpriteHead = FindSpriteByName("zakoBS_E");
        
        if ( nSpriteHead >= 0 ) {
        	m_SpriteHead = m_EnemyInfoList[nSpriteHead];
        
        	m_nCenterSpriteID = m_SpriteHead.m_SpriteID + ( m_SpriteHead.m_SpriteLength / 2 );
        	
        } else {
        	// With no head found, Impl returns at once, so neither controller's LeviImpl runs.
        	m_SpriteHead = null;
        }
        
        m_LeviLeft.InitLevi( this, 1, 3
        				   , m_nFlyLayerID, m_nMinZorder
        				   , 1.0f, 1.0f, 1.0f
        				   , 0.3f, 0.75f
        				   , m_LeftLeviTransform
        				   , true, true );
        m_LeviRight.InitLevi( this, 1, 3
        				    , m_nFlyLayerID, m_nMinZorder
        				    , 1.0f, 1.0f, 1.0f
        				    , 0.3f, 0.75f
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
	
	protected override void AfterMove(){
		base.AfterMove();
        m_LeviLeft.SetLeviPos(1);
        m_LeviRight.SetLeviPos(1);
	}

	protected override void Impl() {
		
		if ( m_SpriteHead == null ) {
			return;
		}

		m_VectorDirection = m_Transform.position - m_Player.position;

		// Atan of y/x gives −90 to 90 degrees, and sprite = 9 − |angle|/10, capped at 8: 45
		// degrees gives 5, level gives 8 and vertical gives 0. The sign of x picks frames below or
		// above the centre.
		float angle = Mathf.Atan( m_VectorDirection.y / m_VectorDirection.x ) * Mathf.Rad2Deg;
		
		int	  sprite = 9 - (int)( Mathf.Abs( angle ) / 10 );
		
		if ( sprite > 8 ) {
			sprite = 8;
		}

		if ( m_VectorDirection.x < 0 ) {
			m_SpriteHead.m_Sprite.SetSprite( m_nCenterSpriteID - sprite );
		} else {
			m_SpriteHead.m_Sprite.SetSprite( m_nCenterSpriteID + sprite );
		}

        m_LeviLeft.LeviImpl();
        m_LeviRight.LeviImpl();
	}
}
