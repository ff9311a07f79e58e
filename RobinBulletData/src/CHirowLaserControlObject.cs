/*
 * Drives a straight laser built from a row of blocks fanned out from this object's position. With
 * style B the row bends using a history of the fighter's turn value, so outer blocks lag behind
 * and the beam sways. Every frame it regrows one block while nothing is hit and scrolls sprite IDs
 * along the blocks. In follow mode it also eases toward an offset from the fighter. Block
 * collision callbacks cut the beam at the hit block and move the impact effect to it.
 */
using UnityEngine;

public class CHirowLaserControlObject : MonoBehaviour
{
    /// <summary>
    /// Number of stored bend values; block spacing into this history is this divided by the block
    /// count.
    /// </summary>
    const int cLATRACEMAX = 40;
    public CFighter m_Fighter;
    public Transform m_Transform;
    public GameObject m_This;
    public HirowBulletData.CHirowLaser m_LaserData;
    public bool m_bCollision;
    public int m_nCollisionLaserID;
    public Collider2D m_CollisionOther;  
    public float m_fBaseAngle;
    int m_nLaserIndex;
    /// <summary>
    /// History of bend angles, newest at index 0.
    /// </summary>
    float[] m_LADirTraceArray = new float[cLATRACEMAX];
    /// <summary>
    /// Follow target: the fighter position plus the laser's X/Y offset, with z forced to 0.
    /// </summary>
    Vector3 m_vecDestPos = Vector3.zero;
    //-----------------------------------------

    public void Init()
    {
        m_This      = this.gameObject;
        m_Transform = this.transform;
        

        m_fBaseAngle = 0.0f;

        for (int i = 0; i < cLATRACEMAX; ++i )
            m_LADirTraceArray[i] = 0.0f;
    }
    /// <summary>
    /// Skipped while paused, so state is not reset during a zero-delta frame. Blocks are hidden so
    /// the beam regrows from block 0.
    /// </summary>
    void OnEnable()
    {
        if (Time.deltaTime == 0.0f) return;
        
        m_bCollision = false;
        m_nCollisionLaserID = 0;

        if (null != m_LaserData)
        {
            for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
                m_LaserData.m_LaserBlock[i].m_This.SetActive(false);
            // In follow mode the laser is detached and positioned manually each frame instead of
            // inheriting the parent's motion.
            if( m_LaserData.m_bFollow ) m_Transform.parent = null;
        }

        for (int i = 0; i < cLATRACEMAX; ++i)
            m_LADirTraceArray[i] = 0.0f;

        if( m_LaserData != null && m_LaserData.m_bFollow )
        {
            m_vecDestPos.Set(m_LaserData.m_Fighter.m_Transform.position.x + m_LaserData.m_fPositionX, m_LaserData.m_Fighter.m_Transform.position.y + m_LaserData.m_fPositionY, 0.0f);

            m_Transform.position = m_vecDestPos;
        }
    }

    void Update()
    {
        if (Time.deltaTime <= 0.0f) return;

        if (m_LaserData.m_LaserStyle == HirowBulletData.HIROW_LASER_STYLE.B)
        {


            // Positive turn values are damped by 10 and every value is split across inner layers.
            // For example, 20 with m_InsideIdx 1 becomes 2, then 1. Beams with a negative base
            // angle bend the opposite way.
            float fDir = m_Fighter.GetFighterDir();

            if (0 < fDir)
                fDir /= 10f;

            float divMax = m_LaserData.m_InsideIdx + 1;
            fDir /= divMax;

            if (0 > m_fBaseAngle) fDir = -fDir;

            int ary01, ary02, nAryUnit;

            // Shifts the history back by one slot, ending with ary01 at 0, where the new bend
            // value goes.
            ary01 = cLATRACEMAX - 1;
            ary02 = cLATRACEMAX;

            for (int i = 0; i < cLATRACEMAX - 1; ++i)
            {
                --ary01;
                --ary02;
                m_LADirTraceArray[ary02] = m_LADirTraceArray[ary01];
            }

            m_LADirTraceArray[ary01] = fDir;

            // Integer division: with 10 blocks each step is 4, so block 9 reads the bend from 36
            // frames ago. With more than 40 blocks the step is 0 and every block uses the newest
            // value.
            nAryUnit = cLATRACEMAX / m_LaserData.m_LaserBlock.Length;

            int currAry = 0;
            for (int i = 0; i < m_LaserData.m_LaserBlock.Length; ++i)
            {
                float fAngle = m_LADirTraceArray[currAry] + m_fBaseAngle;
                Vector3 v;

                float angle = fAngle * Mathf.Deg2Rad;
                // Blocks sit 0.36 apart along the bent direction, with block 0 on this object's
                // position.
                float radius = 0.36f * i;

                v.x = radius * Mathf.Sin(angle);
                v.y = radius * Mathf.Cos(angle);
                v.z = 0.0f;

                m_LaserData.m_LaserBlock[i].m_Transform.position = m_Transform.position + v;

                m_LaserData.m_LaserBlock[i].m_Transform.rotation = CUtil.m_EulerTable[((int)(360.0f + fAngle) % 360) % CUtil.m_EulerTable.Length];
                currAry += nAryUnit;
            }
            // Inner blocks are re-aimed along the chord between their neighbours for a smoother
            // curve. The first and last blocks keep the per-block angle set above.
            for(int i=1; i<m_LaserData.m_LaserBlock.Length-1; ++i ) 
            {
                Vector3 b = m_LaserData.m_LaserBlock[i+1].m_Transform.position;
                Vector3 a = m_LaserData.m_LaserBlock[i-1].m_Transform.position;
                Vector3 direction = b-a;
                
                //	North is 0 degrees.
                float fAngle = Mathf.Atan2(direction.x, direction.y ) ;
                
                m_LaserData.m_LaserBlock[i].m_Transform.rotation = CUtil.m_EulerTable[(360 + (int)(fAngle * Mathf.Rad2Deg )) % 360 % CUtil.m_EulerTable.Length];
            }
        }


        SetSprite();


        // Same growth rule as the homing laser: one block per frame while nothing is hit, capped
        // at 3 in UI mode or one short of the full length otherwise.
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

        // Clears the hit once the collider is destroyed, disabled or inactive. Unlike the homing
        // laser, the impact effect's visibility is left alone here.
        if (null == m_CollisionOther ||
            false == m_CollisionOther.collider2D.enabled || 
            false == m_CollisionOther.gameObject.activeSelf ||
            null == m_CollisionOther.collider2D ||
            false == m_CollisionOther.collider2D) 
        {
            m_bCollision = false;
            m_CollisionOther = null;
        }

        if( m_LaserData.m_bFollow )
        {
            m_vecDestPos.Set(m_LaserData.m_Fighter.m_Transform.position.x + m_LaserData.m_fPositionX, m_LaserData.m_Fighter.m_Transform.position.y + m_LaserData.m_fPositionY, 0.0f);

            // The step is 10 times the gap per second, so each frame covers about 10 × deltaTime
            // of the remaining distance. At 60 fps roughly a sixth of the gap closes per frame.
            float dist = Vector3.Distance( m_vecDestPos, m_Transform.position ) * 10;
            m_Transform.position = Vector3.MoveTowards(m_Transform.position, m_vecDestPos, Time.deltaTime * 1f * dist);
        }
    }

    /// <summary>
    /// During growth this runs before the index increments, so the effect sits on the block just
    /// shown.
    /// </summary>
    void SetHeadPos()
    {
        m_LaserData.m_CollisionEffectData.m_CollisionEffect.transform.position = m_LaserData.m_LaserBlock[m_nCollisionLaserID].m_Transform.position;
    }
    /// <summary>
    /// Block i shows the stored sprite ID of block (m_nLaserIndex + i) mod length. Decrementing the
    /// index and wrapping it scrolls the pattern one block per frame.
    /// </summary>
    void SetSprite()
    {
		for(int i=0; i<m_LaserData.m_LaserBlock.Length; ++i )
		{
			m_LaserData.m_LaserBlock[i].m_Sprite.SetSprite(m_LaserData.m_LaserBlock[(m_nLaserIndex + i) % m_LaserData.m_LaserBlock.Length].m_nSpriteID);
		}
		
		--m_nLaserIndex;
		if (0 > m_nLaserIndex )
			m_nLaserIndex = m_LaserData.m_LaserBlock.Length - 1;
    }

    /// <summary>
    /// Shows blocks 0..id and hides the rest so the beam ends at the hit block.
    /// </summary>
    public void OnCollisionEnemyEnter(int id, Collider2D other)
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

        m_CollisionOther = other;
        SetHeadPos();
    }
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
        m_CollisionOther = other;
        SetHeadPos();
    }
    /// <summary>
    /// Clears the hit for any block leaving any collider, so growth restarts next frame.
    /// </summary>
    public void OnCollisionEnemyExit(int id)
    {
        m_bCollision = false;
        m_CollisionOther = null;
    }
}
