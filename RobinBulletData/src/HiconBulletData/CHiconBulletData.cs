/*
 * Describes a shot pattern and creates its Unity objects when it is constructed. Each fire-effect
 * entry instantiates a hidden effect from an asset-bundle prefab, and each bullet entry builds a
 * bullet pool and a collision-effect pool. The int values of the effect and shot enums index the
 * name arrays in CBulletPrefabsPath, so each must fall inside its array. CHiconBullet groups these
 * entries with the volley delay, and its Release destroys the effects and releases both pools of
 * each bullet entry.
 */
using UnityEngine;
using UniPlug;

namespace HiconBulletData
{
    #region 클래스 : CHiconBullet
    /// <summary>
    /// Hicon 레벨에 따라 공격에 사용될 클래스
    /// </summary>
    public class CHiconBullet
    {
        /// <summary>
        /// Seconds CHiconShotAttack waits before each volley.
        /// </summary>
        public float m_fDelay;

        public CHiconFireEffectData[] m_FireEffectData = null;

        public CHiconBulletData[] m_BulletData = null;

        public CHiconBullet(float fDelay, CHiconFireEffectData[] fireEffectData, CHiconBulletData[] bulletData)
        {
            m_fDelay = fDelay;

            m_FireEffectData = fireEffectData;

            m_BulletData = bulletData;
        }

        /// <summary>
        /// Hicon 레벨에 사용된 데이터 메모리 반환
        /// </summary>
        public void Release()
        {
            // Both arrays and each entry in them must be non-null here, or the loop throws.
            for (int i = 0; i < m_FireEffectData.Length; i++)
            {
                Object.Destroy(m_FireEffectData[i].m_FireEffect);
            }

            for (int i = 0; i < m_BulletData.Length; i++)
            {
                // Hicon 불릿 충돌에 사용된 풀의 모든 객체 반환
                m_BulletData[i].m_CollisionPool.Release();

                // Hicon 불릿에 사용된 풀의 모든 객체 반환
                m_BulletData[i].m_BulletPool.Release();
            }

        }
    }
    #endregion


    /// <summary>
    /// 불릿 발사시 발생하는 이펙트 데이터
    /// </summary>
    public class CHiconFireEffectData
    {
        public int m_FireEffectType;

        /// <summary>
        /// Offset from the shooter's position where Attack places the effect when an attack starts.
        /// </summary>
        public float m_fPositionX;
        public float m_fPositionY;

        // 시작할때 방향 관련
        public float m_fAngle;

        // 이펙트 객체
        public GameObject m_FireEffect;

        public CHiconFireEffectData(HICON_SHOT_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle)
        {
            // The enum value cast to int indexes g_hicon_shot_fire_effect, which holds ten names.
            m_FireEffectType = (int)fireEffectType;

            m_fPositionX = fPositionX;
            m_fPositionY = fPositionY;

            m_fAngle = fAngle;

            // Loading and instantiating happen in the constructor, so each new level data object
            // adds effect instances to the scene.
            m_FireEffect = UnityEngine.Object.Instantiate(
                UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>(
                CBulletPrefabsPath.g_hicon_shot_fire_effect[m_FireEffectType])) as GameObject;

            // Stays hidden until Attack positions and activates it.
            m_FireEffect.SetActive(false);
        }
    }

    #region 클래스 : CHiconBulletData
    public class CHiconBulletData
    {
        // HICON 샷 타입
        public int m_BulletType;

        // 충돌 이펙트 타입
        public int m_CollisionType;

        // 초기 스피드
        public float m_fSpeed;

        // 가속
        public float m_fVelocity;

        // 발사 위치
        public float m_fPositionX;
        public float m_fPositionY;

        // 발사 각
        public float m_fAngle;

        // 데미지
        public int m_nDamage;

        // HICON 샷 풀
        public CObjectPool m_BulletPool;

        // HICON 충돌 풀
        public CObjectPool m_CollisionPool;

        /// <summary>
        /// Selects the switch branch in both pool creators; the constructor sets it to 0.
        /// </summary>
        private int m_nBulletType;

        public GameObject m_This;

        public CHiconBulletData(int nDamage, HICON_SHOT bulletType, HICON_SHOT_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle)
        {
            m_nDamage = nDamage;

            // hicon 종류가 바뀔 경우 수정
            m_nBulletType = 0;

            m_BulletType = (int)bulletType;

            m_CollisionType = (int)collisionType;

            m_fSpeed = fSpeed;

            m_fVelocity = fVelocity;

            m_fPositionX = fPositionX;
            m_fPositionY = fPositionY;

            m_fAngle = fAngle;

            // The pools are built after the type fields are set, since both creators read
            // m_BulletType and m_CollisionType.
            CreateBulletPool();

            CreateCollisionPool();
        }

        public void CreateBulletPool()
        {
            m_BulletPool = new CObjectPool();

            // With m_nBulletType at 0, case 0 loads the bullet prefab at index m_BulletType among
            // the ten names in g_hicon_shot.
            switch (m_nBulletType)
            {
                case 0:
                    m_BulletPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHiconBulletObject>
                        (CBulletPrefabsPath.g_hicon_shot[m_BulletType]);
                    break;
            }

            // An empty GameObject named after the prefab is passed to the pool as its parent
            // transform. CreateCollisionPool reassigns m_This, so after construction it refers to
            // the collision pool's holder.
            m_This = new GameObject(m_BulletPool.m_ObjectPrefab.name);

            m_BulletPool.CreatePool(m_This.transform, 10, false); ;
        }

        public void CreateCollisionPool()
        {
            m_CollisionPool = new CObjectPool();

            switch (m_nBulletType)
            {
                // HICON
                case 0:
                    // Both cases load the same collision prefab, chosen by m_CollisionType from
                    // four names.
                    m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHiconCollisionEffectObject>
                        (CBulletPrefabsPath.g_hicon_shot_collision_effect[m_CollisionType]);
                    break;
                // HICONMK2
                case 1:
                    m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHiconCollisionEffectObject>
                        (CBulletPrefabsPath.g_hicon_shot_collision_effect[m_CollisionType]);
                    break;
            }

            m_This = new GameObject(m_CollisionPool.m_ObjectPrefab.name);

            m_CollisionPool.CreatePool(m_This.transform, 10, false);
        }

    }
    #endregion

    /// <summary>
    /// Asset-bundle names passed to LoadObject, indexed by the int values of the effect and shot
    /// enums: ten fire effects, four collision effects and ten shots.
    /// </summary>
    public class CBulletPrefabsPath
    {
        public static string[] g_hicon_shot_fire_effect =
        {
            @"MiniPetAttack:hicon_shot_fire_effect_01",
            @"MiniPetAttack:hicon_shot_fire_effect_02",
            @"MiniPetAttack:hicon_shot_fire_effect_03",
            @"MiniPetAttack:hicon_shot_fire_effect_04",
            @"MiniPetAttack:hicon_shot_fire_effect_05",
            @"MiniPetAttack:hicon_shot_fire_effect_06",
            @"MiniPetAttack:hicon_shot_fire_effect_07",
            @"MiniPetAttack:hicon_shot_fire_effect_08",
            @"MiniPetAttack:hicon_shot_fire_effect_09",
            @"MiniPetAttack:hicon_shot_fire_effect_10"
        };
        #region hicon shot 컬리젼 효과들
        public static string[] g_hicon_shot_collision_effect =
        {
            @"MiniPetAttack:hicon_shot_collision_effect_s",
            @"MiniPetAttack:hicon_shot_collision_effect_m",
            @"MiniPetAttack:hicon_shot_collision_effect_l",
            @"MiniPetAttack:hicon_shot_collision_effect_ll"
        };
        #endregion

        #region hicon_shot들
        public static string[] g_hicon_shot =
        {
            @"MiniPetAttack:hicon_shot_01",
            @"MiniPetAttack:hicon_shot_02",
            @"MiniPetAttack:hicon_shot_03",
            @"MiniPetAttack:hicon_shot_04",
            @"MiniPetAttack:hicon_shot_05",
            @"MiniPetAttack:hicon_shot_06",
            @"MiniPetAttack:hicon_shot_07",
            @"MiniPetAttack:hicon_shot_08",
            @"MiniPetAttack:hicon_shot_09",
            @"MiniPetAttack:hicon_shot_10"
        };
        #endregion
    }
}
