using UnityEngine;

namespace BuriBulletData
{
	/// <summary>
	/// One Buri beam: a control object that owns the fire and collision effects plus a column of
	/// laser blocks stacked upward from the start position.
	/// </summary>
	public class CBuriLaser
	{
		/// <summary>
		/// 기력파 수
		/// </summary>
		public int m_nLaserBlockSize;

		/// <summary>
		/// 발사 x 위치
		/// </summary>
		public float m_fPositionX;

		/// <summary>
		/// 발사 y 위치
		/// </summary>
		public float m_fPositionY;
		
		/// <summary>
		/// 기력파 종류
		/// </summary>
		public int m_LaserType;

		/// <summary>
		/// 기력파 발사 이펙트
		/// </summary>
		public CBuriLaserFireEffectData m_FireEffectData;
		
		/// <summary>
		/// 기력파 충돌 이펙트
		/// </summary>
		public CBuriLaserCollisionEffectData m_CollisionEffectData;

		/// <summary>
		/// 기력파들
		/// </summary>
		public CBuriLaserObject[] m_LaserBlock;

		/// <summary>
		/// 기력파 제어자
		/// </summary>
		public CBuriLaserControlObject m_LaserControlObject;

		/// <summary>
		/// 기력파 데이타 생성자
		/// </summary>
		/// <param name="nDamage">기력파 대미지</param>
		/// <param name="fPositionX">기력파 x축 시작위치</param>
		/// <param name="fPositionY">기력파 y축 시작위치</param>
		/// <param name="nLaserBlockSize">기력파 숫자</param>
		/// <param name="laserType">기력파 구분</param>
		/// <param name="fireEffectData">기력파 발사 이펙트</param>
		/// <param name="collisionEffectData">기력파 충돌 이펙트</param>
		public CBuriLaser( int nDamage,
		                   float fPositionX,
		                   float fPositionY,
		                   int nLaserBlockSize,
		                   BURI_LASER laserType,
		                   CBuriLaserFireEffectData fireEffectData,
		                   CBuriLaserCollisionEffectData collisionEffectData )
		{
			m_fPositionX = fPositionX;
			m_fPositionY = fPositionY;
			m_nLaserBlockSize = nLaserBlockSize;
			// The laser type indexes every CBulletPrefabsPath table, so it must stay below their
			// length of 10.
			m_LaserType = (int)laserType;
			m_FireEffectData = fireEffectData;
			m_CollisionEffectData = collisionEffectData;
			
			// A new GameObject is created for each beam; the effects and blocks are parented to
			// it, so destroying it destroys them too.
			GameObject laserControl = new GameObject("_BuriLaserControlObject");
			m_LaserControlObject = laserControl.AddComponent<CBuriLaserControlObject>();
			m_LaserControlObject.Init();
			m_LaserControlObject.m_Transform.position = new Vector3( m_fPositionX, m_fPositionY, 0.0f );
			
			// Both effects start at the control object's position; SetHeadPos moves the collision
			// effect later.
			m_FireEffectData.m_FireEffect.transform.parent = m_LaserControlObject.transform;
			m_FireEffectData.m_FireEffect.transform.position = m_LaserControlObject.m_Transform.position;
			m_CollisionEffectData.m_CollisionEffect.transform.parent = m_LaserControlObject.transform;
			m_CollisionEffectData.m_CollisionEffect.transform.position = m_LaserControlObject.m_Transform.position;
			m_LaserControlObject.m_LaserData = this;
			
			// The block size sets the beam's maximum length. All blocks are created up front and
			// only shown or hidden afterwards.
			m_LaserBlock = new CBuriLaserObject[ m_nLaserBlockSize ];
			for( int i = 0; i < m_LaserBlock.Length; ++i )
			{
				// Every block is loaded and instantiated from the asset bundle at this point, so a
				// level costs the block-size count of instantiations while it is built.
				m_LaserBlock[i] = ( Object.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_buri_laser[m_LaserType] ) ) as GameObject ).GetComponent<CBuriLaserObject>();
				// The sprite tag and sprite length must be set before Init, because Init uses them
				// to choose the block's sprite.
				m_LaserBlock[i].m_spriteTag = CBulletPrefabsPath.g_buri_laser_tag[m_LaserType];
				m_LaserBlock[i].m_nSpriteLength = CBulletPrefabsPath.g_buri_laser_sprite_length[m_LaserType];
				m_LaserBlock[i].Init( i, m_fPositionX, m_fPositionY );
				m_LaserBlock[i].m_nDamage = nDamage;
				m_LaserBlock[i].m_Transform.parent = m_LaserControlObject.m_Transform;	
				m_LaserBlock[i].m_LaserCtrl = m_LaserControlObject;
			}
			// The beam starts inactive until StartAttack enables it.
			m_LaserControlObject.m_This.SetActive( false );
		}
	}

	/// <summary>
	/// Buri laser fire effect.
	/// </summary>
	public class CBuriLaserFireEffectData
	{
		/// <summary>
		/// 기력파 발사 이펙트 종류
		/// </summary>
		public int m_FireEffectType;
		
		/// <summary>
		/// 기력파 발사 이펙트
		/// </summary>
		public GameObject m_FireEffect;
		
		/// <summary>
		/// 기력파 발사 이펙트 생성자
		/// </summary>
		/// <param name="fireEffectType">기력파 발사 이펙트 종류</param>
		public CBuriLaserFireEffectData( BURI_LASER_FIRE_EFFECT fireEffectType )
		{
			// The enum value indexes g_buri_laser_fire_effect, so it must lie between 0 and 9.
			m_FireEffectType = (int)fireEffectType;
			m_FireEffect = Object.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_buri_laser_fire_effect[m_FireEffectType] ) ) as GameObject;
		}
	}
	
	/// <summary>
	/// Buri laser collision effect.
	/// </summary>
	public class CBuriLaserCollisionEffectData
	{
		/// <summary>
		/// 기력파 충돌 이펙트 종류
		/// </summary>
		public int m_CollisionEffectType;
		
		/// <summary>
		/// 기력파 충돌 이펙트
		/// </summary>
		public GameObject m_CollisionEffect;
		
		/// <summary>
		/// 기력파 충돌 이펙트 생성자
		/// </summary>
		/// <param name="collisionEffectType">기력파 충돌 이펙트 종류</param>
		public CBuriLaserCollisionEffectData( BURI_LASER_COLLISION_EFFECT collisionEffectType )
		{
			// The enum value indexes g_buri_laser_collision_effect, so it must lie between 0 and
			// 9.
			m_CollisionEffectType = (int)collisionEffectType;
			m_CollisionEffect = Object.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_buri_laser_collision_effect[m_CollisionEffectType] ) ) as GameObject;
		}
	}

	/// <summary>
	/// All tables are indexed by the same laser type, so each must keep one entry per type, ten in
	/// all, in the same order.
	/// </summary>
	public class CBulletPrefabsPath
	{
		/// <summary>
		/// 기력파 스프라이트 개수
		/// </summary>
		public static int[] g_buri_laser_sprite_length = new int[]
		{ 2, 2, 2, 3, 3, 3, 4, 4, 4, 5 };

		/// <summary>
		/// 기력파 스프라이트 태그
		/// </summary>
		public static string[] g_buri_laser_tag = new string[]
		{
			"buri001_0",
			"buri002_0",
			"buri003_0",
			"buri004_0",
			"buri005_0",
			"buri006_0",
			"buri007_0",
			"buri008_0",
			"buri009_0",
			"buri010_0",
		};
		
		/// <summary>
		/// 기력파 발사 이펙트 경로
		/// </summary>
		public static string[] g_buri_laser_fire_effect = new string[]
		{
			"MiniPetAttack:buri_laser_fire_effect_01",
			"MiniPetAttack:buri_laser_fire_effect_02",
			"MiniPetAttack:buri_laser_fire_effect_03",
			"MiniPetAttack:buri_laser_fire_effect_04",
			"MiniPetAttack:buri_laser_fire_effect_05",
			"MiniPetAttack:buri_laser_fire_effect_06",
			"MiniPetAttack:buri_laser_fire_effect_07",
			"MiniPetAttack:buri_laser_fire_effect_08",
			"MiniPetAttack:buri_laser_fire_effect_09",
			"MiniPetAttack:buri_laser_fire_effect_10"
		};
		
		/// <summary>
		/// 기력파 경로
		/// </summary>
        public static string[] g_buri_laser = new string[]
		{
			"MiniPetAttack:buri_laser_01",
			"MiniPetAttack:buri_laser_02",
			"MiniPetAttack:buri_laser_03",
			"MiniPetAttack:buri_laser_04",
			"MiniPetAttack:buri_laser_05",
			"MiniPetAttack:buri_laser_06",
			"MiniPetAttack:buri_laser_07",
			"MiniPetAttack:buri_laser_08",
			"MiniPetAttack:buri_laser_09",
			"MiniPetAttack:buri_laser_10"
		};

		/// <summary>
		/// 기력파 이펙트 경로
		/// </summary>
		public static string[] g_buri_laser_collision_effect = new string[]
		{
			"MiniPetAttack:buri_laser_collision_effect_01",
			"MiniPetAttack:buri_laser_collision_effect_02",
			"MiniPetAttack:buri_laser_collision_effect_03",
			"MiniPetAttack:buri_laser_collision_effect_04",
			"MiniPetAttack:buri_laser_collision_effect_05",
			"MiniPetAttack:buri_laser_collision_effect_06",
			"MiniPetAttack:buri_laser_collision_effect_07",
			"MiniPetAttack:buri_laser_collision_effect_08",
			"MiniPetAttack:buri_laser_collision_effect_09",
			"MiniPetAttack:buri_laser_collision_effect_10"
		};

	}
}
