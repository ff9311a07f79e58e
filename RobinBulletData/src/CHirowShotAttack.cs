/*
 * Fires repeated volleys of pooled bullets for up to three bullet groups (A, B and D) of one shot
 * level data object. StartAttack starts one coroutine per present group on the temporary object
 * picked by the fighter's player type: index 0 for Player0, 1 for any other. Each coroutine places
 * and shows its group's fire effects, then every m_fDelay seconds takes one bullet per slot from
 * that slot's pool, positions and orients it, and initializes it. StopAttack clears the run flag,
 * stops the coroutines and hides the effects, and Release frees the groups. Init must run before
 * StartAttack, which reads m_Parent.
 */
using System.Collections;
using UnityEngine;

public class CHirowShotAttack : CHirowAttack
{
    private CHirowShotLevelData     m_LevelData;

    /// <summary>
    /// constructer
    /// </summary>
    public CHirowShotAttack( CHirowShotLevelData levelData )
    {
        m_LevelData         = levelData;
    }
    
    /// <summary>
    /// awake
    /// </summary>
    public override void Init( CHirow parent )
    {
        this.m_Parent           = parent;
        this.m_bAttackRun       = false;
    }

    /// <summary>
    /// 攻撃開始
    /// </summary>
    public override void StartAttack()
    {
        this.m_bAttackRun   = true;

        if( m_LevelData.m_ShotA != null )
        {
            // Only group A passes true, so only its coroutine plays the shot sound.
            CGameSystem.Instance.m_TemporaryObject[( m_Parent.m_Fighter.m_PlayerType == EScreenPlayerType.Player0 ? 0 : 1 )].StartCoroutine( this.Attack( m_LevelData.m_ShotA, true ) );
        }

        if( m_LevelData.m_ShotB != null )
        {
            CGameSystem.Instance.m_TemporaryObject[( m_Parent.m_Fighter.m_PlayerType == EScreenPlayerType.Player0 ? 0 : 1 )].StartCoroutine( this.Attack( m_LevelData.m_ShotB, false ) );
        }

        if( m_LevelData.m_ShotD != null )
        {
            CGameSystem.Instance.m_TemporaryObject[( m_Parent.m_Fighter.m_PlayerType == EScreenPlayerType.Player0 ? 0 : 1 )].StartCoroutine( this.Attack( m_LevelData.m_ShotD, false ) );
        }
    }

    /// <summary>
    /// 攻撃ストップ
    /// </summary>
    public override void StopAttack()
    {
        this.m_bAttackRun   = false;

        // This stops every coroutine running on that temporary object, not just these ones. A
        // stopped coroutine never reaches its closing cleanup loop, which is why the effects are
        // hidden below.
        CGameSystem.Instance.m_TemporaryObject[( m_Parent.m_Fighter.m_PlayerType == EScreenPlayerType.Player0 ? 0 : 1 )].StopAllCoroutines();

        if( m_LevelData.m_ShotA != null ) { this.StopAttack( m_LevelData.m_ShotA ); }
        if( m_LevelData.m_ShotB != null ) { this.StopAttack( m_LevelData.m_ShotB ); }
        if( m_LevelData.m_ShotD != null ) { this.StopAttack( m_LevelData.m_ShotD ); }
    }

    /// <summary>
    /// 攻撃ストップ
    /// </summary>
    private void StopAttack( HirowBulletData.CHirowBullet bulletData )
    {
        for( int i=0; i<bulletData.m_FireEffectData.Length; ++i )
        {
            if( bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null )
            {
                bulletData.m_FireEffectData[i].m_FireEffect.SetActive( false );
            }
        }
    }

    /// <summary>
    /// 解放
    /// </summary>
    public override void Release()
    {
        // Setting the groups to null after Release makes a later StartAttack or StopAttack skip
        // them.
        if( m_LevelData.m_ShotA != null ) { m_LevelData.m_ShotA.Release(); m_LevelData.m_ShotA = null; }
        if( m_LevelData.m_ShotB != null ) { m_LevelData.m_ShotB.Release(); m_LevelData.m_ShotB = null; }
        if( m_LevelData.m_ShotD != null ) { m_LevelData.m_ShotD.Release(); m_LevelData.m_ShotD = null; }
    }

    /// <summary>
    /// 攻撃
    /// </summary>
    private IEnumerator Attack( HirowBulletData.CHirowBullet bulletData, bool bSound )
    {
        Vector3 tempPos = Vector3.zero;

        for( int i=0; i<bulletData.m_FireEffectData.Length; ++i )
        {
            tempPos.Set( m_Parent.m_Fighter.m_Transform.position.x + bulletData.m_FireEffectData[i].m_fPositionX, m_Parent.m_Fighter.m_Transform.position.y + bulletData.m_FireEffectData[i].m_fPositionY, 0.0f );

            bulletData.m_FireEffectData[i].m_FireEffect.transform.parent   = m_Parent.m_Fighter.m_Transform;
            bulletData.m_FireEffectData[i].m_FireEffect.transform.position = tempPos;
            // The angle is truncated to an int and wrapped by the table length. For example, 370.5
            // becomes 370 and, with a 360-entry table, index 10. A negative angle gives a negative
            // remainder, which is out of range for the table.
            bulletData.m_FireEffectData[i].m_FireEffect.transform.rotation = CUtil.m_EulerTable[(int)bulletData.m_FireEffectData[i].m_fAngle % CUtil.m_EulerTable.Length];
            bulletData.m_FireEffectData[i].m_FireEffect.SetActive( true );
        }

        while( this.m_bAttackRun )
        {
            // The wait comes first, so the first volley appears one m_fDelay after StartAttack. A
            // StopAttack during the wait ends the coroutine before that volley is fired.
            yield return new WaitForSeconds( bulletData.m_fDelay );

            if( bSound ) { m_Parent.m_Fighter.m_Pet.PlayAttackShotSound( bulletData.m_fDelay ); }

            for( int i=0; i<bulletData.m_BulletData.Length; ++i )
            {
                CHirowBulletObject  hirowBulletObject   = (CHirowBulletObject)bulletData.m_BulletData[i].m_BulletPool.Pop();
            
                // A null from Pop skips this slot for this volley only; the other slots still
                // fire.
                if( hirowBulletObject != null )
                {
                    tempPos.Set( m_Parent.m_Fighter.m_Transform.position.x + bulletData.m_BulletData[i].m_fPositionX, m_Parent.m_Fighter.m_Transform.position.y + bulletData.m_BulletData[i].m_fPositionY, 0.0f );
                    hirowBulletObject.m_Transform.position = tempPos;

                    hirowBulletObject.m_Fighter  = this.m_Parent.m_Fighter;

                    if( hirowBulletObject.m_Sprite != null )
                    {
                        // Slots with a negative X offset get m_EulerY180 on their sprite, while
                        // all other slots, including X of 0, get the table's first entry. The
                        // transform itself always gets the first entry.
                        if( bulletData.m_BulletData[i].m_fPositionX < 0.0f )
                        {
                            hirowBulletObject.m_Transform.rotation  = CUtil.m_EulerTable[0];
                            hirowBulletObject.m_Sprite.rotation  = CUtil.m_EulerY180;
                        }
                        else
                        {
                            hirowBulletObject.m_Transform.rotation  = CUtil.m_EulerTable[0];
                            hirowBulletObject.m_Sprite.rotation  = CUtil.m_EulerTable[0];
                        }
                    }

                    // Init runs after the position and rotation are set and before SetActive, so
                    // the bullet is fully set up when it becomes active. The damage is copied from
                    // the slot each time.
                    hirowBulletObject.Init( bulletData.m_BulletData[i].m_fAngle, bulletData.m_BulletData[i].m_fSpeed, bulletData.m_BulletData[i].m_fVelocity, bulletData.m_BulletData[i].m_CollisionPool );
                    hirowBulletObject.m_nDamage  = bulletData.m_BulletData[i].m_nDamage;
                    hirowBulletObject.m_This.SetActive( true );
                }
            }
        }

        // This loop runs only when the while loop ends because the flag was cleared without
        // StopAllCoroutines; StopAttack's StopAllCoroutines means it never runs in that path.
        for( int i=0; i<bulletData.m_FireEffectData.Length; ++i )
        {
            if( bulletData.m_FireEffectData[i] != null && bulletData.m_FireEffectData[i].m_FireEffect != null )
            {
                bulletData.m_FireEffectData[i].m_FireEffect.SetActive( false );
            }
        }
    }
}
