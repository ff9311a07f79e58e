/*
 * Drives a homing laser made of a chain of blocks whose tail follows the owner and whose tip bends
 * toward an enemy. Each frame Update runs Move, SetRotation, SetSprite and CheckCollision, in that
 * order. Move picks a target and slides the last block toward it. LaserPosMake then nudges four
 * cubic Bezier control points and places the other blocks along the curve. Collision callbacks
 * from the blocks truncate the chain at the hit block and park the impact effect there.
 * CheckCollision clears that state once the hit collider is gone and regrows the chain one block
 * per frame.
 */
using UnityEngine;

public class CHirowHomingLaserControlObject : MonoBehaviour
{
    /// <summary>
    /// Length of the position history. The newest owner position sits at index 0 and entries 15 and
    /// 31 are read as delayed anchors.
    /// </summary>
    private const int cFOPT_TR_SHOT_MAX = 48;
    public CFighter m_Fighter;
    public Transform m_Transform;
    public GameObject m_This;
    public HirowBulletData.CHirowLaser m_LaserData;
    public bool m_bCollision;
    public int m_nCollisionLaserID;
    public Collider2D m_CollisionOther;

    /// <summary>
    /// Ring of past owner positions, shifted by one slot every LaserPosMake call.
    /// </summary>
    Vector2[] m_PosTrace = new Vector2[cFOPT_TR_SHOT_MAX];
    /// <summary>
    /// Cubic Bezier control points: 0 is the owner, 3 is the tip, and 1 and 2 are pulled toward
    /// delayed trace points.
    /// </summary>
    Vector2[] m_ControlPoints = new Vector2[4];
    Vector2 m_vecTemp;
    Vector2 m_vecTemp2;
    public float m_fBaseAngle;
    float m_LaserLengthMax;
    /// <summary>
    /// Straight-ahead reference point in front of the owner, recomputed from m_fBaseAngle each
    /// frame.
    /// </summary>
    Vector2 m_BaseTopPos;
    int m_nSpriteCheck;
    Transform m_Target;
    /// <summary>
    /// Seconds since the last target recheck, advanced by IsCheckEnemy.
    /// </summary>
    float m_fCheckEnemyTime;
    //--------------------------------
    public void Init()
    {
        m_This = this.gameObject;
        m_Transform = this.transform;
        LaserPosInit();
    }
    /// <summary>
    /// Evaluates a cubic Bezier with Bernstein weights. Values above 1 are clamped, so t = 1
    /// returns v3 exactly, and at t = 0.5 the weights are 0.125, 0.375, 0.375, 0.125.
    /// </summary>
    Vector3 Bezer3D(double f, Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        if (1 < f)
            f = 1;
        double a, b, c, d;
        double t = f;

        a = (1 - t) * (1 - t) * (1 - t);
        b = 3 * (1 - t) * (1 - t) * t;
        c = 3 * (1 - t) * t * t;
        d = t * t * t;

        Vector3 v;
        v.x = (float)(a * v0.x + b * v1.x + c * v2.x + d * v3.x);
        v.y = (float)(a * v0.y + b * v1.y + c * v2.y + d * v3.y);
        v.z = (float)(a * v0.z + b * v1.z + c * v2.z + d * v3.z);
        return v;
    }
    /// <summary>
    /// The angle is measured clockwise from straight up (x uses sin, y uses cos), and the reach is
    /// 0.6 units per block gap. For example, angle 0 with 11 blocks puts the point 6 units above
    /// the owner.
    /// </summary>
    void MakeBaseTopPos()
    {
        Vector2 vDir;

        vDir.x = Mathf.Sin(m_fBaseAngle * Mathf.Deg2Rad);
        vDir.y = Mathf.Cos(m_fBaseAngle * Mathf.Deg2Rad);

        float fBaseLength = 0.6f * (m_LaserData.m_LaserBlock.Length - 1);

        Vector2 vDistance;
        vDistance.x = fBaseLength * vDir.x;
        vDistance.y = fBaseLength * vDir.y;

        m_BaseTopPos = m_Transform.position;
        m_BaseTopPos += vDistance;
    }
    /// <summary>
    /// Resets the trace and the control points for a fresh shot; it does nothing until m_LaserData
    /// is assigned.
    /// </summary>
    void LaserPosInit()
    {
        if (null == m_LaserData)
            return;

        // Filling every slot with the current position keeps the delayed anchors from pulling
        // toward stale positions from a previous shot.
        for (int i = 0; i < cFOPT_TR_SHOT_MAX; ++i)
            m_PosTrace[i] = m_Transform.position;

        MakeBaseTopPos();

        Vector2 vStart, vDistance;

        vStart = m_Transform.position;

        vDistance = m_BaseTopPos - vStart;


        m_LaserLengthMax = Vector2.Distance(m_BaseTopPos, vStart);
        float nUnitLaserDistance = 90f / 128f;

        m_ControlPoints[0] = m_Transform.position;
        // Random.Range with ints excludes the upper bound, so factorX falls in -16..15. At 90/128
        // degrees per step the random spread is about -11.25 to +10.55 degrees around the base
        // angle.
        int factorX = Random.Range(0, 32) - 16;
        float fAngle = factorX * nUnitLaserDistance + m_fBaseAngle;
        Vector2 vDir;

        vDir.x = Mathf.Sin(fAngle * Mathf.Deg2Rad);
        vDir.y = Mathf.Cos(fAngle * Mathf.Deg2Rad);

        Vector2 v;

        // The spread direction scales the straight reach component by component rather than
        // rotating it. Control points 1 to 3 therefore lie on one line at 1/3, 2/3 and the full
        // length.
        v.x = vDir.x * vDistance.x;

        v.y = vDir.y * vDistance.y;

        m_ControlPoints[1] = vStart + v / 3 * 1;
        m_ControlPoints[2] = vStart + v / 3 * 2;
        m_ControlPoints[3] = vStart + v;

    }
    void LaserPosMake()
    {
        MakeBaseTopPos();

        // Shifts the history back by one slot: the loop copies 46 to 47 down to 0 to 1, and a ends
        // at 0, so the current position is written to slot 0.
        int a = cFOPT_TR_SHOT_MAX - 1;
        int b = cFOPT_TR_SHOT_MAX;

        for (int i = 0; i < cFOPT_TR_SHOT_MAX - 1; ++i)
        {
            --a;
            --b;
            m_PosTrace[b] = m_PosTrace[a];
        }
        m_PosTrace[a] = m_Transform.position;

        m_vecTemp = m_LaserData.m_LaserBlock[m_LaserData.m_LaserBlock.Length - 1].m_Transform.position;
        
        // Calculate Laser Tail
        Vector2 start, end, dir;
        Vector2 v;
        
        start = m_Transform.position;
        m_ControlPoints[0] = start;
        end = m_BaseTopPos;
        dir = end - start;

        // Each middle control point moves a fixed 0.05 per frame toward its delayed trace point
        // plus its share of the straight reach. This makes the body lag behind the owner's
        // movement.
        Vector2 unitDir = dir.normalized * (m_LaserLengthMax / 3);
        Vector2 vDiff2 = m_ControlPoints[1] - (m_PosTrace[15] + unitDir);
        Vector2 n1 = vDiff2.normalized;
        m_ControlPoints[1] -= n1 * 0.05f;

        unitDir = dir.normalized * (m_LaserLengthMax / 3 *2);
        vDiff2 = m_ControlPoints[2] - (m_PosTrace[31] + unitDir);
        n1 = vDiff2.normalized;
        m_ControlPoints[2] -= n1  * 0.05f;
    
        // Subtracting the unit offset times the full distance lands control point 3 exactly on the
        // target, or on the base top point when there is no target.
        if( m_Target != null )
        {
            Vector2 currentTargetPos = m_Target.position;
            float dist = Vector2.Distance(m_ControlPoints[3], currentTargetPos);

            Vector2 vDiff = m_ControlPoints[3] - currentTargetPos;
            Vector2 n = vDiff.normalized;
            m_ControlPoints[3] -= n * dist;
        }
        else
        {
            float dist = Vector2.Distance(m_ControlPoints[3], m_BaseTopPos);

            Vector2 vDiff = m_ControlPoints[3] - m_BaseTopPos;
            Vector2 n = vDiff.normalized;
            m_ControlPoints[3] -= n * dist;
        }
        //---------------------------------------------------------

        float fSegment = 1.0f / m_LaserData.m_LaserBlock.Length;
        float t = 0.0f;
        for (int j = 0; j < m_LaserData.m_LaserBlock.Length - 1; ++j)
        {
            v = Bezer3D(t, m_ControlPoints[0], m_ControlPoints[1], m_ControlPoints[2], m_ControlPoints[3]);
            m_LaserData.m_LaserBlock[j].m_Transform.position = v;
            t += fSegment;
        }
    }
    /// <summary>
    /// Hides every block so the laser regrows from block 0 through CheckCollision, and resets the
    /// curve around the current position.
    /// </summary>
    void OnEnable()
    {
        m_bCollision = false;
        m_nCollisionLaserID = 0;

        if (null != m_LaserData)
        {
            for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
                m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
        }
        LaserPosInit();
    }
    void Update()
    {
        // A zero delta means the game is paused, so no movement, growth or target searching
        // happens.
        if( Time.deltaTime <= 0.0f ) return;

        Move();
        SetRotation();
        SetSprite();

        CheckCollision();
	}

    /// <summary>
    /// Returns the collider transform of the first listed enemy with an enabled collider that is
    /// above the fighter and within 0.24 horizontally. It returns null when none qualifies.
    /// </summary>
    Transform FindEnemy( Vector3 pos )
    {
        Transform target = null;

        if( CEnemyBase.enemyList.Count > 0 )
        {
            float x = 0.24f;
            for( int i = 0; i < CEnemyBase.enemyList.Count; ++i )
            {
                if( null != CEnemyBase.enemyList[i].m_Collider && CEnemyBase.enemyList[i].m_Collider.enabled )
                {
                    if( m_Fighter.m_Transform.position.y < CEnemyBase.enemyList[i].m_Transform.position.y )
                    if( m_Fighter.m_Transform.position.x - x < CEnemyBase.enemyList[i].m_Transform.position.x )
                    if( m_Fighter.m_Transform.position.x + x > CEnemyBase.enemyList[i].m_Transform.position.x )                    
                    {
                        target = CEnemyBase.enemyList[i].m_Collider.transform;                      
                        break;
                    }
                }
            }       
        }

        return target;
    }

    /// <summary>
    /// Without a target it asks for a search every frame. With a target it rechecks once per second
    /// and drops the target if the laser head has passed above it or its enemy component or
    /// collider is missing or disabled.
    /// </summary>
    bool IsCheckEnemy()
    {
        m_fCheckEnemyTime += Time.deltaTime;
        if( m_Target == null ) return true;
        if( m_fCheckEnemyTime < 1f ) return false;
        m_fCheckEnemyTime = 0;

        if( m_LaserData.m_LaserBlock[0].m_Transform.position.y > m_Target.position.y ) return true;



        // m_Target is the collider's transform, so the CEnemyBase lookup is on the collider's own
        // GameObject.
        CEnemyBase enemy = m_Target.GetComponent<CEnemyBase>();
        if( null == enemy ) return true;
        if( null == enemy.m_Collider ) return true;
        if( !enemy.m_Collider.enabled ) return true;

        return false;
    }

    void Move()
    {
        if( IsCheckEnemy() )
        {
            m_Target = FindEnemy( m_LaserData.m_LaserBlock[0].m_Transform.position );
        }

        // The tip block moves at 10 units per second toward the target. With no target it heads
        // for a point 0.8 units per block gap above block 0.
        m_vecTemp = m_LaserData.m_LaserBlock[m_LaserData.m_LaserBlock.Length - 1].m_Transform.position;

        if( m_Target != null ) m_vecTemp2 = m_Target.position;
        else m_vecTemp2.Set( m_LaserData.m_LaserBlock[0].m_Transform.position.x, m_LaserData.m_LaserBlock[0].m_Transform.position.y + 0.8f * (m_LaserData.m_LaserBlock.Length - 1 ) );

        m_vecTemp = Vector2.MoveTowards(m_vecTemp, m_vecTemp2, Time.deltaTime * 10.0f ) ;
        m_LaserData.m_LaserBlock[m_LaserData.m_LaserBlock.Length - 1].m_Transform.position = m_vecTemp;

        LaserPosMake();
    }
    void SetRotation()
    {
        float fAngle = 0.0f;
        // Each block faces the next one. Atan2(-x, y) gives the counter-clockwise angle from up,
        // and 360 minus it becomes the table index; for example a rightward direction gives -90,
        // then 450, then 90.
        for (int i = 0; i < m_LaserData.m_LaserBlock.Length - 1; ++i)
        {
            m_vecTemp = (m_LaserData.m_LaserBlock[i + 1].m_Transform.position - m_LaserData.m_LaserBlock[i].m_Transform.position);
            fAngle = Mathf.Atan2(-m_vecTemp.x, m_vecTemp.y) * Mathf.Rad2Deg;

            // The last block is skipped here and keeps whatever rotation it already has.
            m_LaserData.m_LaserBlock[i].m_Transform.rotation = CUtil.m_EulerTable[((int)(360.0f - fAngle) % 360) % CUtil.m_EulerTable.Length];
        }
    }

    /// <summary>
    /// Turns a direction into a clockwise angle from up in 0..360: (1,1) gives 45, (1,-1) gives
    /// 135, (-1,-1) gives 225 and (-1,1) gives 315.
    /// </summary>
    public static float Angle(Vector3 direction)
    {
        float fAngle = Mathf.Atan(direction.y / direction.x) * Mathf.Rad2Deg;

        float absAngle = Mathf.Abs(fAngle);
        if (direction.x > 0)
        {
            if (direction.y > 0) fAngle = 90 - fAngle;
            else fAngle = 90 + absAngle;
        }
        else
        {
            if (direction.y > 0) fAngle = 270 + absAngle;
            else fAngle = 180 + (90 - absAngle);
        }
        return fAngle;
    }

    void CheckCollision()
    {
        // Head Status
        m_nSpriteCheck = (m_nSpriteCheck + 1) % 3;
        // While nothing is hit, one more block is shown each frame. In UI mode growth stops at 3
        // blocks; otherwise it stops one short of the full length. Growth resumes from the last
        // hit index once a hit clears.
        if (CGameSystem.Instance.IsUI)
        {
            if (!m_bCollision && m_nCollisionLaserID < 3)
            {
                if (!m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf)
                    m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive(true);
                SetHeadPos();
                ++m_nCollisionLaserID;
            }
        }
        else
        {
            if (!m_bCollision && m_nCollisionLaserID < m_LaserData.m_LaserBlock.Length - 1)
            {
                if (!m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.activeSelf)
                    m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_This.SetActive(true);
                SetHeadPos();
                ++m_nCollisionLaserID;
            }
        }

        // A hit collider that was destroyed, disabled or deactivated ends the collision state and
        // hides the impact effect, which lets growth continue.
        if (null == m_CollisionOther ||
            false == m_CollisionOther.collider2D.enabled ||
            false == m_CollisionOther.gameObject.activeSelf ||
            null == m_CollisionOther.collider2D ||
            false == m_CollisionOther.collider2D)
        {
            m_bCollision = false;
            m_CollisionOther = null;
            m_LaserData.m_CollisionEffectData.m_CollisionEffect.SetActive(false);
        }
    }
    /// <summary>
    /// Finds the highest-index active block, which is the visible head of the beam, and copies its
    /// position and rotation to the impact effect.
    /// </summary>
    void SetHeadPos()
    {
        Transform currT = null;
        for( int i=0; i<m_LaserData.m_LaserBlock.Length; ++i )
        {
           if( m_LaserData.m_LaserBlock[i].m_This.activeSelf )
           {
                currT = m_LaserData.m_LaserBlock[i].m_Transform;
           }
        }

        if (null != currT)
        {
            m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.position = currT.position;
            m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.rotation = currT.rotation;
        }
    }
    void SetSprite()
    {
    }
    /// <summary>
    /// Keeps blocks 0..id visible and hides the rest, so the beam ends at the block that touched
    /// the enemy, and shows the impact effect there.
    /// </summary>
    public void OnCollisionEnemyEnter(int id, Collider2D other)
    {
        m_bCollision = true;
        m_nCollisionLaserID        = id;

        for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
        {
            if (i <= m_nCollisionLaserID)
            {
                if (!m_LaserData.m_LaserBlock[i].m_This.activeSelf)
                    m_LaserData.m_LaserBlock[i].m_This.SetActive(true);
            }
            else
            {
                if (m_LaserData.m_LaserBlock[i].m_This.activeSelf)
                    m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
            }
        }

        m_LaserData.m_CollisionEffectData.m_CollisionEffect.SetActive(true);
        m_CollisionOther = other;
        SetHeadPos();
    }
    /// <summary>
    /// Runs the same truncation each physics step while overlapping, so the cut point follows
    /// whichever block reports last.
    /// </summary>
    public void OnCollisionEnemyStay(int id, Collider2D other)
    {
        m_bCollision = true;
        m_nCollisionLaserID = id;

        for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
        {
            if (i <= m_nCollisionLaserID)
            {
                if (!m_LaserData.m_LaserBlock[i].m_This.activeSelf)
                    m_LaserData.m_LaserBlock[i].m_This.SetActive(true);
            }
            else
            {
                if (m_LaserData.m_LaserBlock[i].m_This.activeSelf)
                    m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
            }
        }

        m_LaserData.m_CollisionEffectData.m_CollisionEffect.SetActive(true);
        m_CollisionOther = other;
        SetHeadPos();

    }
    /// <summary>
    /// The block id is ignored. Any block leaving any collider clears the hit and hides the effect,
    /// and growth restarts on the next frame.
    /// </summary>
    public void OnCollisionEnemyExit(int id)
    {
        m_bCollision = false;
        m_CollisionOther = null;
        m_LaserData.m_CollisionEffectData.m_CollisionEffect.SetActive(false);
    }
}
