/*
 * Moves a pooled player bullet in a fixed direction at a growing speed and returns it to its pool
 * when it leaves the play area. On hitting an enemy it deals damage, shows a pooled hit effect and
 * returns itself. Init must run after each Pop to set direction, speed and the effect pool.
 * CRobinBullet groups the fire effects and bullet data of one shot and frees them in Release,
 * while CRobinFireEffectData loads one hidden fire-effect instance when it is built.
 */
using UnityEngine;
using UniPlug;

public class CRobinBulletObject : CObject
{
    public CObjectPool          m_CollisionObjectPool;

    public int                  m_nDamage;
    public CFighter             m_Fighter;

    private float               m_fSpeed;
    private float               m_fVelocity;

    private Vector3             m_VectorDirection = Vector3.zero;
    private bool                m_bTrigger;
    /// <summary>
    /// Shared scratch vector; only x and y are written, so every move sets the bullet's z to 0.
    /// </summary>
    private static Vector3      temp = Vector3.zero;


    private static string g_strEnemyFlyTag = "enemyFly";
    private static string g_strEnemyTag = "enemy";
    private static string g_strFighterBulletTag = "fighterBullet";

    private void Start()
    {
        m_This.tag = g_strFighterBulletTag;
    }

    /// <summary>
    /// Pooled objects are re-enabled on reuse, so this clears the hit flag left over from the
    /// previous life.
    /// </summary>
    private void OnEnable()
    {
        m_bTrigger = false;
    }

    private void Update()
    {
        if (m_bTrigger == false && Time.timeScale > 0.0f)
        {
            // Speed grows by three times m_fVelocity each frame, not per second. For example,
            // speed 2 with velocity 0.5 gives 3.5 after one frame, and that frame's step is
            // deltaTime*3.5.
            m_fSpeed += m_fVelocity * 3.0F;
            MoveDirect(Time.deltaTime * m_fSpeed);

            // Going past x ±3.5, above y 5 or below y -6 sends the bullet back to its pool.
            if (m_Transform.position.x < -3.5f ||
                m_Transform.position.x > 3.5f  ||
                m_Transform.position.y > 5.0f  ||
                m_Transform.position.y < -6.0f)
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

    public void Init(float nAngle, float fSpeed, float fVelocity, CObjectPool collisionObjectPool)
    {
        m_fSpeed = fSpeed;
        m_fVelocity = fVelocity;
        m_CollisionObjectPool = collisionObjectPool;
        
        // The index wraps the angle into 0 to 359 and then into the table length: -90 gives 270,
        // and 405.7 truncates to 405, which gives 45. It stays in range only for angles of -360 or
        // more.
        m_Transform.rotation    = CUtil.m_EulerTable[((int)(360 + nAngle) % 360 % (CUtil.m_EulerTable.Length))];
        m_VectorDirection       = (CUtil.m_EulerTable[((int)(360 + nAngle) % 360 % (CUtil.m_EulerTable.Length))] * Vector3.up);
        m_VectorDirection       = m_VectorDirection.normalized;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
        {
            CGameSystem.Instance.m_Fighter1P.PlayDamagedAudio(0);
            CUtil.SendDamage(other, m_nDamage, m_Fighter.m_PlayerType);

            // Stops Update from moving the bullet before it is pushed back.
            m_bTrigger = true;

            CObject effect = m_CollisionObjectPool.Pop();

            if (effect != null)
            {
                effect.m_Transform.position = m_Transform.position;
                effect.m_Transform.rotation = m_Transform.rotation;
                effect.m_This.SetActive(true);
            }
            m_ObjectPool.Push(this);
        }
    }
}

namespace RobinBulletData
{
    public class CRobinBullet
    {
        public float m_fDelay;
        public CRobinFireEffectData[] m_FireEffectData;
        public CRobinBulletData[] m_BulletData;

        public CRobinBullet(float fDelay, CRobinFireEffectData[] fireEffectData, CRobinBulletData[] bulletData)
        {
            m_fDelay = fDelay;
            m_FireEffectData = fireEffectData;
            m_BulletData = bulletData;
        }

        /// <summary>
        /// Destroys every fire-effect instance and releases both pools of each bullet entry.
        /// </summary>
        public void Release()
        {
            for (int i = 0; i < m_FireEffectData.Length; ++i)
            {
                GameObject.Destroy(m_FireEffectData[i].m_FireEffect);
            }

            for (int i = 0; i < m_BulletData.Length; ++i)
            {
                m_BulletData[i].m_CollisionPool.Release();
                m_BulletData[i].m_BulletPool.Release();
            }
        }
    }

    public class CRobinFireEffectData
    {
        public int m_FireEffectType;
        public float m_fPositionX;
        public float m_fPositionY;
        public float m_fAngle;

        public GameObject m_FireEffect;

        public CRobinFireEffectData(ROBIN_SHOT_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle)
        {
            m_FireEffectType = (int)fireEffectType;
            m_fPositionX = fPositionX;
            m_fPositionY = fPositionY;
            m_fAngle = fAngle;
            // Loads the prefab for this type from the robin fire-effect path table and keeps an
            // inactive instance of it.
            m_FireEffect = GameObject.Instantiate(CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(CBulletPrefabsPath.g_robin_shot_fire_effect[m_FireEffectType])) as GameObject;
            m_FireEffect.SetActive(false);
        }
    }
}
