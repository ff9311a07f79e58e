/*
 * Manages the laser control objects listed in one laser level data object for one fighter. Init
 * attaches each present control object to the fighter's transform, at the fighter's position plus
 * that entry's X/Y offset, and stores the fighter in every entry. StartAttack then shows the
 * objects, StopAttack hides them, and Release destroys them. Init must run first, because the
 * other methods read m_Parent. The attack writes into the level data's own entries, so two attacks
 * built on the same level data object would overwrite each other's fighter reference.
 */
using UnityEngine;

public class CHirowLaserAttack : CHirowAttack
{
    private CHirowLaserLevelData    m_LevelData;


    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserAttack( CHirowLaserLevelData levelData )
    {
        m_LevelData = levelData;
    }

    /// <summary>
    /// awake
    /// </summary>
    public override void Init( CHirow parent )
    {
        this.m_Parent = parent;
        this.m_bAttackRun = false;

        // pos is rebuilt from the fighter's position for each entry, so offsets never add up
        // across entries. Example: with the fighter at (2, -3) and offsets -0.5 and 0.5, pos
        // becomes (1.5, -2.5).
        Vector3 pos;
        for( int i=0; i<m_LevelData.m_Laser.Length; ++i )
        {
            pos = parent.m_Fighter.m_Transform.position;
            pos.x += m_LevelData.m_Laser[i].m_fPositionX;
            pos.y += m_LevelData.m_Laser[i].m_fPositionY;

            m_LevelData.m_Laser[i].m_Fighter = this.m_Parent.m_Fighter;
            if( m_LevelData.m_Laser[i].m_LaserControlObject != null )
            {
                // The parent is set before the world position, so the object stays at fighter plus
                // offset and then moves along with the fighter.
                m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.parent = parent.m_Fighter.m_Transform;
                m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.position = pos;
            }

            if( m_LevelData.m_Laser[i].m_HomingLaserControlObject != null )
            {
                m_LevelData.m_Laser[i].m_HomingLaserControlObject.m_Transform.parent = parent.m_Fighter.m_Transform;
                m_LevelData.m_Laser[i].m_HomingLaserControlObject.m_Transform.position = pos;
            }
        }
    }

    /// <summary>
    /// 攻撃開始
    /// </summary>
    public override void StartAttack()
    {
        this.m_bAttackRun = true;

        for( int i=0; i<m_LevelData.m_Laser.Length; ++i )
        {
            // Because of the else, an entry that holds both kinds only gets its plain laser object
            // activated here, although Init and Release handle both kinds.
            if( m_LevelData.m_Laser[i].m_LaserControlObject != null )
            {
                m_LevelData.m_Laser[i].m_LaserControlObject.m_Fighter = this.m_Parent.m_Fighter;
                m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive( true );
            }
            else
            if( m_LevelData.m_Laser[i].m_HomingLaserControlObject != null )
            {
                m_LevelData.m_Laser[i].m_HomingLaserControlObject.m_Fighter = this.m_Parent.m_Fighter;
                m_LevelData.m_Laser[i].m_HomingLaserControlObject.m_This.SetActive( true );
            }
        }
    }

    /// <summary>
    /// 攻撃ストップ
    /// </summary>
    public override void StopAttack()
    {
        this.m_bAttackRun = false;

        for( int i=0; i<m_LevelData.m_Laser.Length; ++i )
        {
            // Objects are only hidden here, and a later StartAttack can show them again. Release
            // is what destroys them.
            if( m_LevelData.m_Laser[i].m_LaserControlObject != null )
            {
                m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive( false );
            }
            else
            if( m_LevelData.m_Laser[i].m_HomingLaserControlObject != null )
            {
                m_LevelData.m_Laser[i].m_HomingLaserControlObject.m_This.SetActive( false );
            }
        }
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void Release()
    {
        // The entries still hold references to the destroyed objects afterwards, so Init or
        // StartAttack must not run on this level data object after Release.
        for( int i=0; i<m_LevelData.m_Laser.Length; ++i )
        {
            if( m_LevelData.m_Laser[i].m_LaserControlObject != null )
            {
                GameObject.Destroy( m_LevelData.m_Laser[i].m_LaserControlObject.m_This );
            }

            if( m_LevelData.m_Laser[i].m_HomingLaserControlObject != null )
            {
                GameObject.Destroy( m_LevelData.m_Laser[i].m_HomingLaserControlObject.m_This );
            }
        }
    }
}
