/*
 * Aims a head and three neck sprites at the player and shifts them sideways. Set and Update both
 * run Look, which picks frames and fills m_posX. Each then runs SetPosition, which places every
 * part at this object's position plus its m_posX entry and its fixed y field. The head uses slot
 * 3, neck 3 slot 2, neck 2 slot 1 and neck 1 slot 0.
 */
using UnityEngine;

public class enemy_st1_zakoCS_HeadCtrl : MonoBehaviour {

    public float m_posNeck1;
    public float m_posNeck2;
    public float m_posNeck3;
    public float m_posHead;

    public float[] m_posX = new float[4];
    public CEnemyInfo[] m_NeckInfo = new CEnemyInfo[4];

    Transform   m_Transform;
    Transform   m_Player;

    Vector3     m_VectorDirection;
    Vector3     m_VectorTemp = Vector3.zero;

    static string g_strPlayerTag = "Player";

	void Start () {
		
		m_Transform = transform;
		
		if ( GameObject.FindGameObjectWithTag( g_strPlayerTag ) != null ) {
			m_Player = GameObject.FindGameObjectWithTag( g_strPlayerTag ).transform;
		}
	}

	public void Set ( CEnemyInfo headInfo, CEnemyInfo neck1, CEnemyInfo neck2, CEnemyInfo neck3 ) {
		
		m_NeckInfo[0] = headInfo;
		m_NeckInfo[1] = neck1;
		m_NeckInfo[2] = neck2;
		m_NeckInfo[3] = neck3;
 
		Look();
 
 		SetPosition( m_NeckInfo[0].m_Transform, m_posX[3], m_posHead );
		SetPosition( m_NeckInfo[3].m_Transform, m_posX[2], m_posNeck3 );
		SetPosition( m_NeckInfo[2].m_Transform, m_posX[1], m_posNeck2 );
		SetPosition( m_NeckInfo[1].m_Transform, m_posX[0], m_posNeck1 );

	}

	// Update is called once per frame
	void Update () {

		Look();

        SetPosition( m_NeckInfo[0].m_Transform, m_posX[3], m_posHead );
        SetPosition( m_NeckInfo[3].m_Transform, m_posX[2], m_posNeck3 );
        SetPosition( m_NeckInfo[2].m_Transform, m_posX[1], m_posNeck2 );
        SetPosition( m_NeckInfo[1].m_Transform, m_posX[0], m_posNeck1 );
    }
 
    void SetPosition( Transform targetTransform, float posX, float posY )
    {
		m_VectorTemp.Set( posX, posY, 0 );

        targetTransform.position = transform.position + m_VectorTemp;
    }

    void Look()
    {
        // If Set runs before Start has found a Player-tagged object, this returns before
        // m_Transform is read. SetPosition then uses the current m_posX values.
        if ( m_Player == null )
        {
            return;
        }

        m_VectorDirection = m_Transform.position - m_Player.position;

        float angle = Mathf.Atan(m_VectorDirection.y / m_VectorDirection.x) * Mathf.Rad2Deg;

        LookPlayer( m_VectorDirection.x, m_NeckInfo[0], angle, 3 );
        LookPlayer( m_VectorDirection.x, m_NeckInfo[3], angle, 2 );
        LookPlayer( m_VectorDirection.x, m_NeckInfo[2], angle, 1 );
        LookPlayer( m_VectorDirection.x, m_NeckInfo[1], angle, 0 );
    }
    
    void LookPlayer( float direction, CEnemyInfo enemy, float angle, int index )
    {

        // E.g. 19 frames give a centre of 9. At 30 degrees attitude is 6, so when direction < 0
        // the frame is centre − 6 and slot 3 shifts by 0.18. At attitude 0 the frame stays and the
        // offset is zero. Slot 0 never shifts, since the offset is multiplied by index.
        int attitude = (enemy.m_SpriteLength / 2) - (int)( Mathf.Abs(angle) / 10.0f );

        if ( attitude > (enemy.m_SpriteLength / 2) ) {
			attitude = (enemy.m_SpriteLength / 2);
        }

        if ( attitude < 0 ) {
			attitude = 0;
        }

		// Sprite変更
		int sprite = enemy.m_SpriteID + ( enemy.m_SpriteLength / 2 );

        if ( attitude == 0 )
        {
			m_posX[index] = 0;
        }
        else if ( direction < 0 )
        {
			if ( enemy.m_SpriteLength > 1 ) {
				enemy.m_Sprite.SetSprite( sprite - attitude );
			}

			m_posX[index] = attitude * index * 0.01f ;
		} else {
			if ( enemy.m_SpriteLength > 1 ) {
				enemy.m_Sprite.SetSprite( sprite + attitude );
			}

			m_posX[index] = -attitude * index * 0.01f ;
        }
    }
}
