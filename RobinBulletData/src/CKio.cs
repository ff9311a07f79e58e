/*
 * Builds and runs the laser attack of a mini pet. CKio picks one of three level-data families by
 * its m_nID and one of ten entries by attack level, then wraps that entry in a CKioLaserAttack and
 * forwards its own lifecycle calls to it. Each level-data class only fills m_Laser with one
 * KioBulletData.CKioLaser, and the attack reparents, places, shows, hides and finally destroys
 * each laser's control object. CKioLaserObject is one sprite piece under such a controller: it
 * stacks itself by ID and reports enemy contacts back to the controller, sending damage on each
 * enter and stay. The calls must run in order: Init, then any number of StartAttack/StopAttack,
 * then Release.
 */
using UnityEngine;

/// <summary>
/// One sprite piece, placed in a vertical stack by its ID. It forwards trigger events to
/// m_LaserCtrl and applies m_nDamage on each enemy event.
/// </summary>
public class CKioLaserObject : MonoBehaviour
{
    /// <summary>
    /// Controller that receives this piece's enter, stay and exit reports; both enemy handlers also
    /// read its m_Fighter for the player type, so that must be set before the first enemy contact.
    /// </summary>
    public CKioLaserControlObject m_LaserCtrl;

    public tk2dSprite m_Sprite;
    public GameObject m_This;
    public Transform m_Transform;

    /// <summary>
    /// Index of this piece; in Init it sets the GameObject name, the sprite variant, the sorting
    /// offset and the vertical offset.
    /// </summary>
    public int m_nID;
    public int m_nSpriteID;
    /// <summary>
    /// Number of sprite variants to cycle through; it must be non-zero, because Init takes m_nID
    /// modulo it and integer modulo by zero throws.
    /// </summary>
    public int m_nSpriteLength;
    /// <summary>
    /// Prefix of the sprite name; Init appends the variant index to it.
    /// </summary>
    public string m_spriteTag;

    public int m_nDamage;

    private const string g_strEnemyTag = "enemy";
    private static string g_strEnemyFlyTag = "enemyFly";

    private const string g_strFighterBulletTag = "fighterBullet";
    private const string g_strOnDamagedTag = "OnDamaged";

    /// <summary>
    /// Must run before any trigger event, since it caches the transform, GameObject and sprite.
    /// Example: nID 5 with m_nSpriteLength 3 selects variant 2, adds 5 to every child sprite's
    /// sorting order and lifts the piece by five sprite heights.
    /// </summary>
    public void Init(int nID, float fPositionX, float fPositionY)
    {
        m_Transform = transform;
        m_This = gameObject;

        // A sprite assigned in the inspector is kept; the component is only looked up when none is
        // set.
        if (m_Sprite == null)
        {
            m_Sprite = GetComponent<tk2dSprite>();
        }
        
        m_nID = nID;
        // The object's name becomes the ID as text, e.g. 5 becomes "5".
        m_This.name = m_nID + string.Empty;

        // The sprite is chosen before its id and bounds are read below, so both reflect the chosen
        // variant.
        m_Sprite.SetSprite(m_spriteTag + m_nID % m_nSpriteLength);
        m_nSpriteID = m_Sprite.spriteId;
        
        // GetComponentsInChildren also returns the sprite on this object itself. Raising every
        // order by the ID draws higher-ID pieces over lower ones.
        tk2dSprite[] spriteInChindren = GetComponentsInChildren<tk2dSprite>();
        
        for (int i = 0; i < spriteInChindren.Length; ++i)
        {
            spriteInChindren[i].SortingOrder += m_nID;
        }

        // Height comes from the untrimmed bounds, so trimmed transparent margins do not change the
        // spacing. With a height of 0.4 and nID 3 the piece sits 1.2 above fPositionY, and z is
        // forced to 0.
        m_Transform.position = new Vector3(fPositionX,fPositionY + m_Sprite.GetUntrimmedBounds().size.y * nID ,0);
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only enemy and flying-enemy colliders count. The controller is told first, then damage
        // goes to that collider together with the fighter's player type.
        if(other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
        {
            m_LaserCtrl.OnCollisionEnemyEnter(m_nID, other);
            CUtil.SendDamage(other, m_nDamage, m_LaserCtrl.m_Fighter.m_PlayerType);
        }
    }

    /// <summary>
    /// Runs while an enemy keeps overlapping and sends m_nDamage again on each call, so the total
    /// damage grows with contact time.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if(other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
        {
            m_LaserCtrl.OnCollisionEnemyStay(m_nID, other);
            CUtil.SendDamage(other, m_nDamage, m_LaserCtrl.m_Fighter.m_PlayerType);
        }
    }

    /// <summary>
    /// Unlike enter and stay, exit has no tag check, so the controller also hears about exits of
    /// non-enemy colliders.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        m_LaserCtrl.OnCollisionEnemyExit(m_nID);
    }
}

/// <summary>
/// Blue level 1 data: one laser using the KIO_01 laser, fire-effect and collision-effect kinds. The
/// blue first argument runs 17, 23, 30, 34, 42, 48, 55, 59, 67, 72 over levels 1 to 10, which is
/// above the green and default values at every level.
/// </summary>
public class CKioBlueLaserLevelData_1 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_1()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   17, 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_01, new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_01), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_01) )
        };
    }
}

/// <summary>
/// Blue data for level index 9, the last case in CreateKioBlueAttack; it uses the KIO_10 kinds.
/// </summary>
public class CKioBlueLaserLevelData_10 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_10()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   72 ,0.0f,0.1f,30 , KioBulletData.KIO_LASER.KIO_10 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_10), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_10) )
        };
    }
}

public class CKioBlueLaserLevelData_2 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_2()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   23  , 0.0f,0.1f,30 , KioBulletData.KIO_LASER.KIO_02 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_02), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_02) )
        };
    }
}

public class CKioBlueLaserLevelData_3 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_3()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   30 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_03 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_03), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_03) )
        };
    }
}

public class CKioBlueLaserLevelData_4 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_4()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   34,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_04 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_04), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_04) )
        };
    }
}

public class CKioBlueLaserLevelData_5 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_5()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   42 ,0.0f,0.1f,30 , KioBulletData.KIO_LASER.KIO_05 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_05), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_05) )
        };
    }
}

public class CKioBlueLaserLevelData_6 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_6()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   48 ,0.0f,0.1f,30 , KioBulletData.KIO_LASER.KIO_06 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_06), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_06) )
        };
    }
}

public class CKioBlueLaserLevelData_7 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_7()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   55 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_07 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_07), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_07) )
        };
    }
}

public class CKioBlueLaserLevelData_8 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_8()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   59 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_08, new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_08), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_08) )
        };
    }
}

public class CKioBlueLaserLevelData_9 : CKioLaserLevelData
{
    public CKioBlueLaserLevelData_9()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   67 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_09 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_09), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_09) )
        };
    }
}

/// <summary>
/// Green level 1 data: one laser with the KIO_01 kinds. The green first argument runs 15, 19, 27,
/// 30, 38, 42, 48, 53, 59, 63 over levels 1 to 10.
/// </summary>
public class CKioGreenLaserLevelData_1 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_1()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   15 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_01 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_01), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_01) )
        };
    }
}

/// <summary>
/// Green data for level index 9, the last case in CreateKioGreenAttack.
/// </summary>
public class CKioGreenLaserLevelData_10 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_10()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   63 , 0.0f,0.1f,30 , KioBulletData.KIO_LASER.KIO_10 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_10), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_10) )
        };
    }
}

public class CKioGreenLaserLevelData_2 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_2()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   19 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_02 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_02), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_02) )
        };
    }
}

public class CKioGreenLaserLevelData_3 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_3()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   27 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_03 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_03), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_03) )
        };
    }
}

public class CKioGreenLaserLevelData_4 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_4()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   30 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_04 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_04), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_04) )
        };
    }
}

public class CKioGreenLaserLevelData_5 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_5()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   38 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_05 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_05), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_05) )
        };
    }
}

public class CKioGreenLaserLevelData_6 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_6()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   42 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_06 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_06), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_06) )
        };
    }
}

public class CKioGreenLaserLevelData_7 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_7()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   48 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_07 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_07), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_07) )
        };
    }
}

public class CKioGreenLaserLevelData_8 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_8()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   53 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_08, new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_08), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_08) )
        };
    }
}

public class CKioGreenLaserLevelData_9 : CKioLaserLevelData
{
    public CKioGreenLaserLevelData_9()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   59 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_09 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_09), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_09) )
        };
    }
}

/// <summary>
/// Attack that drives every laser of one level-data instance as a group, acting through each
/// laser's control object.
/// </summary>
public class CKioLaserAttack : CKioAttack
{
    /// <summary>
    /// Supplies the laser list that every method below iterates; one instance is owned per attack.
    /// </summary>
    private CKioLaserLevelData m_LevelData;

    public CKioLaserAttack(CKioLaserLevelData levelData)
    {
        m_LevelData = levelData;
    }
    
    /// <summary>
    /// Places each control object at the pet's world position plus that laser's offsets, then
    /// parents it to the pet so it moves along with it. Example: a pet at (1, 2) with offsets (0,
    /// 0.1) puts the control object at (1, 2.1), keeping the pet's z.
    /// </summary>
    public override void Init(CKio parent)
    {
        m_Parent = parent;
        m_bAttackRun = false;

        for (int i = 0; i < m_LevelData.m_Laser.Length; ++i)
        {
            Vector3 position = parent.m_Transform.position;
            position.x += m_LevelData.m_Laser[i].m_fPositionX;
            position.y += m_LevelData.m_Laser[i].m_fPositionY;
            m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.parent = parent.m_Transform;
            m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.position = position;
        }
    }

    /// <summary>
    /// Init must have run first, because this reads m_Parent. The fighter is assigned before
    /// SetActive, so it is already in place when the object becomes active.
    /// </summary>
    public override void StartAttack()
    {
        m_bAttackRun = true;

        for (int i = 0; i < m_LevelData.m_Laser.Length; ++i)
        {
            m_LevelData.m_Laser[i].m_LaserControlObject.m_Fighter = m_Parent.m_Fighter;
            m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive(true);
        }
    }

    /// <summary>
    /// Only hides the control objects; they stay parented and placed, so StartAttack can show them
    /// again without another Init.
    /// </summary>
    public override void StopAttack()
    {
        m_bAttackRun = false;

        for (int i = 0; i < m_LevelData.m_Laser.Length; ++i)
        {
            m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys each control object, so Release is the last call this attack can take.
    /// </summary>
    public override void Release()
    {
        for (int i = 0; i < m_LevelData.m_Laser.Length; ++i)
        {
            GameObject.Destroy(m_LevelData.m_Laser[i].m_LaserControlObject.m_This);
        }
    }
}

/// <summary>
/// Base that holds the laser list. Subclasses fill m_Laser in their constructors, and
/// CKioLaserAttack loops over it in every call, so it must not be null.
/// </summary>
public class CKioLaserLevelData
{
    public KioBulletData.CKioLaser[] m_Laser;
}

/// <summary>
/// Default level 1 data: one laser with the KIO_01 kinds. The default first argument runs 13, 17,
/// 23, 27, 32, 36, 42, 46, 51, 55 over levels 1 to 10.
/// </summary>
public class CKioLaserLevelData_1 : CKioLaserLevelData
{
    public CKioLaserLevelData_1()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   13, 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_01 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_01), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_01) )
        };
    }
}

/// <summary>
/// Default data for level index 9, the last case in CreateKioAttack.
/// </summary>
public class CKioLaserLevelData_10 : CKioLaserLevelData
{
    public CKioLaserLevelData_10()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   55 ,0.0f,0.1f,30 , KioBulletData.KIO_LASER.KIO_10 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_10), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_10) )
        };
    }
}

public class CKioLaserLevelData_2 : CKioLaserLevelData
{
    public CKioLaserLevelData_2()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   17 , 0.0f,0.1f,30 , KioBulletData.KIO_LASER.KIO_02 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_02), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_02) )
        };
    }
}

public class CKioLaserLevelData_3 : CKioLaserLevelData
{
    public CKioLaserLevelData_3()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   23 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_03 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_03), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_03) )
        };
    }
}

public class CKioLaserLevelData_4 : CKioLaserLevelData
{
    public CKioLaserLevelData_4()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   27 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_04 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_04), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_04) )
        };
    }
}

public class CKioLaserLevelData_5 : CKioLaserLevelData
{
    public CKioLaserLevelData_5()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   32 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_05 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_05), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_05) )
        };
    }
}

public class CKioLaserLevelData_6 : CKioLaserLevelData
{
    public CKioLaserLevelData_6()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   36 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_06 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_06), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_06) )
        };
    }
}

public class CKioLaserLevelData_7 : CKioLaserLevelData
{
    public CKioLaserLevelData_7()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   42 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_07 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_07), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_07) )
        };
    }
}

public class CKioLaserLevelData_8 : CKioLaserLevelData
{
    public CKioLaserLevelData_8()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   46 ,0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_08, new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_08), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_08) )
        };
    }
}

public class CKioLaserLevelData_9 : CKioLaserLevelData
{
    public CKioLaserLevelData_9()
        : base()
    {
        m_Laser = new KioBulletData.CKioLaser[]
        {
            new KioBulletData.CKioLaser(   51 , 0.0f,0.1f,30, KioBulletData.KIO_LASER.KIO_09 , new KioBulletData.CKioLaserFireEffectData(KioBulletData.KIO_LASER_FIRE_EFFECT.KIO_09), new KioBulletData.CKioLaserCollisionEffectData(KioBulletData.KIO_LASER_COLLISION_EFFECT.KIO_09) )
        };
    }
}


/// <summary>
/// Lifecycle contract for a pet attack: Init once with the owning pet, StartAttack and StopAttack
/// to toggle it, and Release at the end.
/// </summary>
public abstract class CKioAttack
{
    protected CKio m_Parent;
    /// <summary>
    /// Set to true by StartAttack and to false by Init and StopAttack in CKioLaserAttack.
    /// </summary>
    protected bool m_bAttackRun;

    public abstract void Init(CKio parent);
    public abstract void StartAttack();
    public abstract void StopAttack();
    public abstract void Release();
}

/// <summary>
/// Pet that owns one attack, built from its m_nID and the attack level; each public call forwards
/// to that attack.
/// </summary>
public class CKio : CMiniPet
{
    
    private CKioAttack m_LaserAttack;

    /// <summary>
    /// If m_nID is not 3, 5 or 7, or the level is outside 0 to 9, creation yields null and the Init
    /// call throws a NullReferenceException.
    /// </summary>
    protected override void InitAttack(int nAttackLevel)
    {
        m_LaserAttack = CreateLaserAttack(nAttackLevel);
        m_LaserAttack.Init(this);
    }

    /// <summary>
    /// Destroys the laser objects set up in InitAttack; InitAttack must have run, or m_LaserAttack
    /// is null.
    /// </summary>
    public override void Release()
    {
        m_LaserAttack.Release();
    }

    public override void Attack()
    {
        m_LaserAttack.StartAttack();
    }

    public override void StopAttack()
    {
        m_LaserAttack.StopAttack();
    }

    /// <summary>
    /// An m_nID of 3 selects the default lasers, 5 the green lasers and 7 the blue lasers; any
    /// other ID returns null.
    /// </summary>
    private CKioAttack CreateLaserAttack(int nLevel)
    {
        CKioAttack levelAttack = null;

        if (m_nID == 3)
        {
            levelAttack = CreateKioAttack(nLevel);
        }
        else if (m_nID == 5)
        {
            levelAttack = CreateKioGreenAttack(nLevel);
        }
        else if (m_nID == 7)
        {
            levelAttack = CreateKioBlueAttack(nLevel);
        }

        return levelAttack;
    }

    /// <summary>
    /// Level index n maps to CKioLaserLevelData_(n+1), so 0 gives _1 and 9 gives _10; any other
    /// value returns null. Each call builds a fresh level-data instance.
    /// </summary>
    private CKioAttack CreateKioAttack(int nLevel)
    {
        CKioAttack levelAttack = null;

        switch(nLevel)
        {
            case 0:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_1());
                break;
            case 1:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_2());
                break;
            case 2:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_3());
                break;
            case 3:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_4());
                break;
            case 4:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_5());
                break;
            case 5:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_6());
                break;
            case 6:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_7());
                break;
            case 7:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_8());
                break;
            case 8:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_9());
                break;
            case 9:
                levelAttack = new CKioLaserAttack(new CKioLaserLevelData_10());
                break;
        }
        return levelAttack;
    }

    /// <summary>
    /// Same index mapping as CreateKioAttack, applied to the green family.
    /// </summary>
    private CKioAttack CreateKioGreenAttack(int nLevel)
    {
        CKioAttack levelAttack = null;

        switch (nLevel)
        {
            case 0:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_1());
                break;
            case 1:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_2());
                break;
            case 2:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_3());
                break;
            case 3:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_4());
                break;
            case 4:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_5());
                break;
            case 5:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_6());
                break;
            case 6:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_7());
                break;
            case 7:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_8());
                break;
            case 8:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_9());
                break;
            case 9:
                levelAttack = new CKioLaserAttack(new CKioGreenLaserLevelData_10());
                break;
        }
        return levelAttack;
    }

    /// <summary>
    /// Same index mapping as CreateKioAttack, applied to the blue family.
    /// </summary>
    private CKioAttack CreateKioBlueAttack(int nLevel)
    {
        CKioAttack levelAttack = null;

        switch (nLevel)
        {
            case 0:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_1());
                break;
            case 1:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_2());
                break;
            case 2:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_3());
                break;
            case 3:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_4());
                break;
            case 4:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_5());
                break;
            case 5:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_6());
                break;
            case 6:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_7());
                break;
            case 7:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_8());
                break;
            case 8:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_9());
                break;
            case 9:
                levelAttack = new CKioLaserAttack(new CKioBlueLaserLevelData_10());
                break;
        }
        return levelAttack;
    }
}
