/*
 * Represents one block of a laser beam: it picks its sprite, stacks itself above the base point,
 * and forwards enemy trigger contacts to whichever controller owns it. Damage goes out on both
 * enter and stay, so a block deals damage every physics step while it overlaps an enemy.
 */
using UnityEngine;
using System;

public class CHirowLaserObject : MonoBehaviour
{
    private const string g_strEnemyTag = "enemy";
    private static string g_strEnemyFlyTag = "enemyFly";
    private const string g_strFighterBulletTag = "fighterBullet";
    private const string g_strOnDamagedTag     = "OnDamaged";

    /// <summary>
    /// Sprite IDs per laser type; each block takes the entry at its ID modulo the row length.
    /// </summary>
    private static int[][] g_SpriteList = new int[][] { 
                                                        new int[] { 16,19,9,17,15,18,21,23,12,10,20,22,13,14,11 }, 
                                                        new int[] { 246,247,248,249}, 
                                                        new int[] { 500,501,502,503}
                                                      };

    public CHirowHomingLaserControlObject m_HomingLaserCtrl;
    public CHirowLaserControlObject m_LaserCtrl;
    public tk2dSprite m_Sprite;
    public GameObject m_This;
    public Transform m_Transform;
    public int m_nID;
    public int m_nSpriteID;
    public int m_nLaserType;
    public int m_nDamage;
    float m_fDamageRate;

    /// <summary>
    /// The block's ID names the GameObject and sets its height. Each block is placed one untrimmed
    /// sprite height above the previous one, so ID 3 with height 0.36 sits at fPositionY + 1.08.
    /// </summary>
    public void Init(int nID, float fPositionX, float fPositionY)
    {
        m_Transform = this.transform;
        m_This      = this.gameObject;
        m_nID       = nID;
        m_This.name = m_nID + "";
        

        if (null == m_Sprite)
        {
            m_Sprite = GetComponent<tk2dSprite>();
            m_Sprite.SetSprite( g_SpriteList[m_nLaserType][ m_nID % g_SpriteList[m_nLaserType].Length ] );
        }
        else
        {
            m_Sprite.SetSprite(g_SpriteList[m_nLaserType][m_nID % g_SpriteList[m_nLaserType].Length]);
        }

        // Stored so the controller's sprite scrolling can copy this block's sprite to others.
        m_nSpriteID = m_Sprite.spriteId;

        m_Transform.position = new Vector3(fPositionX, fPositionY + m_Sprite.GetUntrimmedBounds().size.y * nID, 0.0f );
        
    }
    void OnEnable()
    {
        // Type 2 starts its animation at a random frame in 0..row length - 1, so neighbouring
        // blocks do not animate in step.
        if( m_nLaserType == 2 )
        {
            m_Sprite.gameObject.GetComponent<tk2dSpriteAnimator>().PlayFromFrame(UnityEngine.Random.Range(0, g_SpriteList[m_nLaserType].Length));
        }


        // The damage multiplier depends on the fighter's pet ID: 2 gives 1.0, 4 gives 1.14 and 6
        // gives 1.31. Any other ID keeps the value the field already had.
        if( null != m_LaserCtrl && null != m_LaserCtrl.m_Fighter )
        {
            if( m_LaserCtrl.m_Fighter.m_Pet.m_nID == 2 ) m_fDamageRate = 1.0f;
            else if( m_LaserCtrl.m_Fighter.m_Pet.m_nID == 4 ) m_fDamageRate = 1.14f;
            else if( m_LaserCtrl.m_Fighter.m_Pet.m_nID == 6 ) m_fDamageRate = 1.31f;
        }
        else if( null != m_HomingLaserCtrl && null != m_HomingLaserCtrl.m_Fighter )
        {
            if( m_HomingLaserCtrl.m_Fighter.m_Pet.m_nID == 2 ) m_fDamageRate = 1.0f;
            else if( m_HomingLaserCtrl.m_Fighter.m_Pet.m_nID == 4 ) m_fDamageRate = 1.14f;
            else if( m_HomingLaserCtrl.m_Fighter.m_Pet.m_nID == 6 ) m_fDamageRate = 1.31f;
        }

    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Only the two enemy tags count. The straight-laser controller is used first when both
        // controllers are set.
        if ( other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
        {
            if (null != m_LaserCtrl)
            {
                m_LaserCtrl.OnCollisionEnemyEnter(m_nID, other);
                // The product is truncated, so 10 damage at 1.14 sends 11.
                CUtil.SendDamage( other, (int)(m_nDamage * m_fDamageRate ), m_LaserCtrl.m_Fighter.m_PlayerType );
            }
            else if (null != m_HomingLaserCtrl)
            {
                m_HomingLaserCtrl.OnCollisionEnemyEnter(m_nID, other);
                CUtil.SendDamage( other, (int)(m_nDamage * m_fDamageRate ), m_HomingLaserCtrl.m_Fighter.m_PlayerType );
            }
        }
    }
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
        {
            if (null != m_LaserCtrl)
            {
                m_LaserCtrl.OnCollisionEnemyStay(m_nID, other);
                CUtil.SendDamage( other, (int)(m_nDamage * m_fDamageRate ), m_LaserCtrl.m_Fighter.m_PlayerType );
            }
            else if (null != m_HomingLaserCtrl)
            {
                m_HomingLaserCtrl.OnCollisionEnemyStay(m_nID, other);
                CUtil.SendDamage( other, (int)(m_nDamage * m_fDamageRate), m_HomingLaserCtrl.m_Fighter.m_PlayerType );
            }
        }
    }
    /// <summary>
    /// No tag check here: leaving any collider ends the owner's hit state.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (null != m_LaserCtrl)
        {
            m_LaserCtrl.OnCollisionEnemyExit(m_nID);
        }
        else if (null != m_HomingLaserCtrl)
        {
            m_HomingLaserCtrl.OnCollisionEnemyExit(m_nID);
        }
    }
}
