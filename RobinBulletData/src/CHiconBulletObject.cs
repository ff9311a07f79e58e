/*
 * A pooled homing bullet. Init is called after the spawner has placed it, and it aims at the
 * enabled-collider enemy with the smallest distance value, or at a point 5 units above when none
 * exists. While the game is not paused, Update steers it toward that goal each frame through
 * CUtil.MoveHoming, and returns it to its pool once it leaves x -3.5..3.5 or y -6..5. The first
 * enemy-tagged trigger it touches does several things in turn: it plays the fighter's hit sound,
 * sends m_nDamage, spawns a collision effect at the bullet's pose and pushes the bullet back to
 * its pool.
 */
using UnityEngine;
using HiconBulletData;
using UniPlug;

public class CHiconBulletObject : CObject
{
    public CObjectPool m_CollisionObjectPool;

    public int m_nDamage;

    private float m_fSpeed;
    private float m_fVelocity;

    /// <summary>
    /// Tags compared in OnTriggerEnter2D; the fighter-bullet tag is given to the bullet itself in
    /// Start.
    /// </summary>
    static private string g_strEnemyFlyTag = "enemyFly";
    static private string g_strEnemyTag = "enemy";
    static private string g_strFighterBulletTag = "fighterBullet";

    /// <summary>
    /// Set once a hit is handled, which stops movement and further hits until OnEnable clears it on
    /// reuse.
    /// </summary>
    private bool m_bTrigger;

    private Vector3 m_VectorDirection = Vector3.zero;

    static Vector3 temp = Vector3.zero;


    private Vector3 m_vecPos;
    private bool m_bDirectMove = false;

    private Transform m_Target;
    private Vector2 m_vecDir = Vector2.zero;
    /// <summary>
    /// Turn limit passed to CUtil.MoveHoming. OnEnable resets it to 3 and MoveCurve adds 0.01 per
    /// frame, so after 100 frames it reaches 4.
    /// </summary>
    private float m_Angle = 10.0f;
    /// <summary>
    /// Movement step per second; MoveCurve multiplies it by the frame time before passing it to
    /// CUtil.MoveHoming.
    /// </summary>
    private float m_Speed = 6.0f;
    private Vector3 m_vecTargetPos = Vector3.zero;
    /// <summary>
    /// Assigned by the spawner before activation, and used on a hit for the audio call and for the
    /// player type sent with the damage.
    /// </summary>
    public CFighter m_Fighter;
    #region 내장 콜백 함수
    /// <summary>
    /// Start runs once per object, and the tag it sets stays through pool reuse.
    /// </summary>
    private void Start()
    {
        m_This.tag = g_strFighterBulletTag;
    }
    /// <summary>
    /// Runs on each activation from the pool. The spawner calls Init before SetActive(true), so
    /// this reset of hit state and turn limit comes after Init.
    /// </summary>
    private void OnEnable()
    {
        m_bTrigger = false;

        m_Angle = 3.0f;
    }

    private void Update()
    {
        if (!m_bTrigger && Time.timeScale > 0.0f)
        {
            m_fSpeed += (m_fVelocity * 3.0f);
            MoveCurve(Time.deltaTime, m_fSpeed);

			// Bounds check: a bullet at x = 3.6 or y = -6.1 is returned to the pool.
			if(m_Transform.position.x < -3.5f || m_Transform.position.x > 3.5f || m_Transform.position.y > 5.0f || m_Transform.position.y < -6.0f)
			{
				m_ObjectPool.Push(this);
			}
        }
    }

    private void MoveDirect(float fSpeed)
    {
        temp.x = m_Transform.position.x + m_VectorDirection.x * fSpeed;
        temp.y = m_Transform.position.y + m_VectorDirection.y * fSpeed;

        m_Transform.position = temp;
    }
    #endregion

    #region 외부 호출용 함수
    public void Init(float nAngle, float fSpeed, float fVelocity, CObjectPool collisionObjectPool)
    {
        m_fSpeed = fSpeed;

        m_fVelocity = fVelocity;

        m_CollisionObjectPool = collisionObjectPool;

        // Adding 360 keeps angles down to -360 non-negative, since C# % keeps the sign. For
        // example, nAngle = -30 gives 330 and nAngle = 0 gives 0. The final % keeps the index
        // inside the table.
        m_Transform.rotation = CUtil.m_EulerTable[(int)(360.0f + nAngle) % 360 % CUtil.m_EulerTable.Length];

        m_VectorDirection = CUtil.m_EulerTable[(int)(360.0f + nAngle) % 360 % CUtil.m_EulerTable.Length] * Vector3.up;

        m_VectorDirection = m_VectorDirection.normalized;

        // InitHoming searches from m_Transform.position, so the caller must place the bullet
        // before calling Init.
        InitHoming();
    }
    #endregion


    private void MoveCurve(float frameRate, float fSpeed)
    {
        m_vecPos = m_Transform.position;

            // Without a target, the goal stays at the fixed point set by InitHoming or at the last
            // target position copied here.
            if (m_Target != null)
            {
                m_vecTargetPos = m_Target.position;
            }

            CUtil.MoveHoming(ref m_vecPos, ref m_vecDir,
                m_vecTargetPos, frameRate * m_Speed, m_Angle, m_bDirectMove);

            m_Transform.position = m_vecPos;

            m_Angle += 0.01f;

            float fDist = CUtil.DistanceNoSqrt(m_vecTargetPos.x,
                m_vecTargetPos.y, m_vecPos.x, m_vecPos.y);

            // Once inside the 0.5 threshold, m_bDirectMove stays true until InitHoming clears it
            // on the next launch.
            if (fDist < 0.5f)
            {
                m_bDirectMove = true;
            }

            // Gives the heading's angle from +Y, counterclockwise. Direction (0, 1) gives 0 and
            // (-1, 0) gives 90. Direction (1, 0) gives -90, which the +360 below turns into index
            // 270.
            float angle = Mathf.Atan2(-m_vecDir.x, m_vecDir.y) * Mathf.Rad2Deg;

            m_Transform.rotation = CUtil.m_EulerTable[(int)(360.0f + angle) % 360 % CUtil.m_EulerTable.Length];
    }

    private void InitHoming()
    {
        m_Target = FindEnemy(m_Transform.position);

        if (m_Target == null)
        {
            // Fallback goal: 5 units straight above the spawn point. With a target, m_vecTargetPos
            // is filled on the first MoveCurve instead.
            m_vecTargetPos.Set(m_Transform.position.x, m_Transform.position.y + 5.0f, 0);
        }


        // Each launch starts heading straight up and out of direct mode, whatever state the
        // previous use of this pooled object left.
        m_vecDir.Set(0.0f, 1.0f);

        m_bDirectMove = false;

        m_vecDir.Normalize();
    }


    /// <summary>
    /// Works in two passes. The first finds the first entry with an enabled collider and returns
    /// null if there is none. The second starts there and keeps the entry with the smallest
    /// distance value; ties go to the earlier entry.
    /// </summary>
    private Transform FindEnemy(Vector3 pos)
        {

            Transform enemy = null;

            if (CEnemyBase.enemyList.Count > 0)
            {
                int i = 0;

                for (int index = 0; index < CEnemyBase.enemyList.Count; index++)
                {
                    if (CEnemyBase.enemyList[index].m_Collider != null 
					    && CEnemyBase.enemyList[index].m_Collider.enabled)
                    {
                        enemy = CEnemyBase.enemyList[index].m_Collider.transform;

                        i = index;

                        break;
                    }
                }

                if (enemy == null)
                    return enemy;

                float fMinDist = CUtil.DistanceNoSqrt(pos.x, pos.y, enemy.position.x, enemy.position.y);

                float fDist = 0;

                for (int index = i; index < CEnemyBase.enemyList.Count; index++)
                {
                    if (CEnemyBase.enemyList[index].m_Collider != null
					    && CEnemyBase.enemyList[index].m_Collider.enabled)
                    {
                        fDist = CUtil.DistanceNoSqrt(pos.x, pos.y, 
                            CEnemyBase.enemyList[index].transform.position.x, 
                            CEnemyBase.enemyList[index].transform.position.y);

                        if (fDist < fMinDist)
                        {
                            fMinDist = fDist;

                            enemy = CEnemyBase.enemyList[index].m_Collider.transform;
                        }
                    }


                }
            }

            if (enemy != null)
            {
                // Prefers a CGameObjectCenter child as the aim point when the chosen collider has
                // one.
                CGameObjectCenter mon = enemy.GetComponentInChildren<CGameObjectCenter>();

                if (mon != null)
                {
                    return mon.transform;
                }
                return enemy;
            }

            return enemy;
        }

    #region 트리거 함수
    void OnTriggerEnter2D(Collider2D other)
        {
            // Only colliders tagged as ground or flying enemies count as hits; anything else is
            // ignored, and so is every trigger after the first hit.
            if (!m_bTrigger && (other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag)))
            {
                m_Fighter.PlayDamagedAudio(0);
                // 데미지 전달
                CUtil.SendDamage(other, m_nDamage, m_Fighter.m_PlayerType);                

                // Setting the flag stops Update from moving this bullet after the hit.
                m_bTrigger = true;

                // If the collision pool gives null, only the effect is skipped; the bullet is
                // still returned to its pool.
                CObject CollisionObject = m_CollisionObjectPool.Pop();

                if (CollisionObject != null)
                {
                    CollisionObject.m_Transform.position = m_Transform.position;
                    CollisionObject.m_Transform.rotation = m_Transform.rotation;
                    CollisionObject.m_This.SetActive(true);
                }

                m_ObjectPool.Push(this);
            }
        }
    #endregion
}
