/*
 * Holds the laser layout for each attack level. The base class keeps named integer constants and
 * the m_Laser array. Each numbered subclass fills that array in its constructor with one A laser
 * and, from level 2 on, mirrored pairs of B or C lasers. Each entry is built from a Dmg constant,
 * a few numeric values, a type and size value, and matching fire and collision effect data.
 * CHirowLaserAttack later walks m_Laser to position, show, hide and destroy each entry's control
 * object, so the array's length sets how many lasers that attack manages.
 */
using UnityEngine;

/// <summary>
/// Every subclass constructor creates a new array with new entries. Each level data object
/// therefore owns its own entries, which CHirowLaserAttack.Init then writes the fighter into.
/// </summary>
public class CHirowLaserLevelData
{
    public const int    HiroLaser_Def           = 70;
    public const int    HiroLaser_Add           = 49;
    /// <summary>
    /// The Dmg constant names read as laser letter, then size S, M or L, then level. The letter and
    /// size always match the HIROW_LASER enum value used in the same entry: for example,
    /// AS_Dmg_Lv_1 goes with HIROW_LASER_A.S, and BL_Dmg_Lv_7 goes with HIROW_LASER_B.L.
    /// </summary>
    public const int    HiroLaser_AS_Dmg_Lv_1   = 105;
    public const int    HiroLaser_AS_Dmg_Lv_2   = 69;
    public const int    HiroLaser_BS_Dmg_Lv_2   = 36;
    public const int    HiroLaser_AS_Dmg_Lv_3   = 93;
    public const int    HiroLaser_CS_Dmg_Lv_3   = 49;
    /// <summary>
    /// From level 4 the A constants switch from the S to the M suffix, matching HIROW_LASER_A.M in
    /// levels 4 to 7. From level 8 they switch to L.
    /// </summary>
    public const int    HiroLaser_AM_Dmg_Lv_4   = 119;
    public const int    HiroLaser_BM_Dmg_Lv_4   = 62;
    public const int    HiroLaser_AM_Dmg_Lv_5   = 105;
    public const int    HiroLaser_BM_Dmg_Lv_5   = 45;
    public const int    HiroLaser_AM_Dmg_Lv_6   = 127;
    public const int    HiroLaser_BM_Dmg_Lv_6   = 53;
    public const int    HiroLaser_AM_Dmg_Lv_7   = 149;
    /// <summary>
    /// Level 7 is where the B lasers move to size L while its A laser stays at M, so this one level
    /// mixes two sizes.
    /// </summary>
    public const int    HiroLaser_BL_Dmg_Lv_7   = 61;
    public const int    HiroLaser_AL_Dmg_Lv_8   = 171;
    public const int    HiroLaser_BL_Dmg_Lv_8   = 68;
    public const int    HiroLaser_AL_Dmg_Lv_9   = 193;
    public const int    HiroLaser_CL_Dmg_Lv_9   = 76;
    public const int    HiroLaser_AL_Dmg_Lv_10  = 200;
    public const int    HiroLaser_BL_Dmg_Lv_10  = 84;

    /// <summary>
    /// CHirowLaserAttack reads Length and each entry's fields in every method, so a null array
    /// would throw a NullReferenceException there. Every subclass shown here sets it in its
    /// constructor.
    /// </summary>
    public HirowBulletData.CHirowLaser[]    m_Laser;
}

/// <summary>
/// The smallest layout is a single A laser of size S, so the Dmg constants passed total 105, and
/// CHirowLaserAttack manages just one control object.
/// </summary>
public class CHirowLaserLevelData_1 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_1()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AS_Dmg_Lv_1, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.S,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.S ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.S ) ),
        };
    }
}

/// <summary>
/// Level 10 is declared here, out of numeric order, which has no effect on anything. It repeats
/// level 8's layout value for value and changes only the constants, 200 and 84, for a total of 200
/// + 4 × 84 = 536.
/// </summary>
public class CHirowLaserLevelData_10 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_10()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AL_Dmg_Lv_10, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.L ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_10, -0.5f, 0.5f, 1.5f,  1, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_10, 0.5f, 0.5f, -1.5f, 1, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_10, -0.85f, 0.3f, 3.0f, 0, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_10, 0.85f, 0.3f, -3.0f, 0, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
        };
    }
}

/// <summary>
/// Level 2 lowers the A constant from level 1's 105 to 69 and adds two BS entries at 36 each. The
/// constants passed total 69 + 2 × 36 = 141.
/// </summary>
public class CHirowLaserLevelData_2 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_2()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AS_Dmg_Lv_2, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.S,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.S ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.S ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BS_Dmg_Lv_2, -0.25f, 0.5f, 1.2f,  1, HirowBulletData.HIROW_LASER_B.S,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.S ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.S ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BS_Dmg_Lv_2, 0.25f, 0.5f, -1.2f, 1, HirowBulletData.HIROW_LASER_B.S,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.S ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.S ) ),
        };
    }
}

/// <summary>
/// Level 3 replaces level 2's B pair with two C entries at 49 each, for 93 + 2 × 49 = 191, and it
/// keeps size S for all three entries.
/// </summary>
public class CHirowLaserLevelData_3 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_3()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AS_Dmg_Lv_3, 0.0f, 0.5f,  0, HirowBulletData.HIROW_LASER_A.S,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.S ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.S ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_CS_Dmg_Lv_3, -0.25f, 0.3f, -5.0f, HirowBulletData.HIROW_LASER_C.S,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_C_FIRE_EFFECT.S ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_C_COLLISION_EFFECT.S ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_CS_Dmg_Lv_3, 0.25f, 0.3f, 5.0f,  HirowBulletData.HIROW_LASER_C.S,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_C_FIRE_EFFECT.S ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_C_COLLISION_EFFECT.S ) ),
        };
    }
}

/// <summary>
/// Level 4 goes back to level 2's shape of A plus one B pair, but moves to size M and uses wider
/// values of ±0.35 with ∓1.3. Total: 119 + 2 × 62 = 243.
/// </summary>
public class CHirowLaserLevelData_4 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_4()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AM_Dmg_Lv_4, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.M ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_4, -0.35f, 0.5f, 1.3f,  1, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_4, 0.35f, 0.5f, -1.3f, 1, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),
        };
    }
}

/// <summary>
/// Level 5 adds an outer B pair with 0.3 and 0, which makes five entries, as in every later level.
/// Total: 105 + 4 × 45 = 285. As at level 2, the A constant drops when entries are added (119 to
/// 105).
/// </summary>
public class CHirowLaserLevelData_5 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_5()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AM_Dmg_Lv_5, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.M ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_5, -0.35f, 0.5f, 1.3f,  1, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_5, 0.35f, 0.5f, -1.3f, 1, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_5, -0.6f, 0.3f, 2.7f, 0, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_5, 0.6f, 0.3f, -2.7f, 0, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),
        };
    }
}

/// <summary>
/// Level 6 has the same layout and sizes as level 5. Only the constants rise, to 127 and 53, for
/// 127 + 4 × 53 = 339.
/// </summary>
public class CHirowLaserLevelData_6 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_6()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AM_Dmg_Lv_6, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.M ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_6, -0.35f, 0.5f, 1.3f,  1, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_6, 0.35f, 0.5f, -1.3f, 1, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_6, -0.6f, 0.3f, 2.7f, 0, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BM_Dmg_Lv_6, 0.6f, 0.3f, -2.7f, 0, HirowBulletData.HIROW_LASER_B.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.M ) ),
        };
    }
}

/// <summary>
/// Here the pairs use ±0.35 with ∓1.5 and ±0.7 with ∓3.0, with B size L and L effects while the A
/// laser stays M. Total: 149 + 4 × 61 = 393.
/// </summary>
public class CHirowLaserLevelData_7 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_7()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AM_Dmg_Lv_7, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.M,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.M ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.M ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_7, -0.35f, 0.5f, 1.5f,  1, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_7, 0.35f, 0.5f, -1.5f, 1, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_7, -0.7f, 0.3f, 3.0f, 0, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_7, 0.7f, 0.3f, -3.0f, 0, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
        };
    }
}

/// <summary>
/// Level 8 moves the A laser to size L and widens the pairs to ±0.5 and ±0.85, which is the layout
/// level 10 copies. Total: 171 + 4 × 68 = 443.
/// </summary>
public class CHirowLaserLevelData_8 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_8()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AL_Dmg_Lv_8, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.L ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_8, -0.5f, 0.5f, 1.5f,  1, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_8, 0.5f, 0.5f, -1.5f, 1, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_8, -0.85f, 0.3f, 3.0f, 0, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_BL_Dmg_Lv_8, 0.85f, 0.3f, -3.0f, 0, HirowBulletData.HIROW_LASER_B.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_B_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_B_COLLISION_EFFECT.L ) ),
        };
    }
}

/// <summary>
/// Level 9 replaces all four B entries with C entries of size L. It is the only level here with
/// four C lasers. Total: 193 + 4 × 76 = 497.
/// </summary>
public class CHirowLaserLevelData_9 : CHirowLaserLevelData
{
    /// <summary>
    /// constructer
    /// </summary>
    public CHirowLaserLevelData_9()
    {
        m_Laser = new HirowBulletData.CHirowLaser[]
        {
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_AL_Dmg_Lv_9, 0.0f, 0.5f, 0, HirowBulletData.HIROW_LASER_A.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_A_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_A_COLLISION_EFFECT.L ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_CL_Dmg_Lv_9, -0.85f, 0.3f,  -20.0f, HirowBulletData.HIROW_LASER_C.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_C_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_C_COLLISION_EFFECT.L ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_CL_Dmg_Lv_9, 0.85f, 0.3f,   20,   HirowBulletData.HIROW_LASER_C.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_C_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_C_COLLISION_EFFECT.L ) ),

            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_CL_Dmg_Lv_9, -0.5f, 0.3f,  -8, HirowBulletData.HIROW_LASER_C.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_C_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_C_COLLISION_EFFECT.L ) ),
            new HirowBulletData.CHirowLaser( CHirowLaserLevelData.HiroLaser_CL_Dmg_Lv_9, 0.5f, 0.3f,   8,  HirowBulletData.HIROW_LASER_C.L,
                        new HirowBulletData.CHirowLaserFireEffectData( HirowBulletData.HIROW_LASER_C_FIRE_EFFECT.L ),
                        new HirowBulletData.CHirowLaserCollisionEffectData( HirowBulletData.HIROW_LASER_C_COLLISION_EFFECT.L ) ),
        };
    }
}
