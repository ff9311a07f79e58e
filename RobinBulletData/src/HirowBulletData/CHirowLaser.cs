using UnityEngine;

namespace HirowBulletData
{
	/// <summary>
	/// One beam of a level: a control object at the beam's offset from the fighter with the muzzle and
	/// impact effects and a chain of blocks under it, hidden until the attack starts. Kind A is a straight
	/// beam of 15 blocks, kind B a beam of 8 blocks swept by the fighter's movement, kind C a homing beam
	/// of 9 blocks (the block counts the control objects' notes give); the angle is the beam's base angle.
	/// </summary>
	public class CHirowLaser
	{
		public float							m_fPositionX;
		public float							m_fPositionY;
		public HIROW_LASER_STYLE				m_LaserStyle;
		/// <summary>
		/// Inner beams (1) of a kind B level sweep half as far as outer ones (0).
		/// </summary>
		public int								m_InsideIdx;
		/// <summary>
		/// Eases the beam toward the fighter instead of riding on it; no level table sets it.
		/// </summary>
		public bool								m_bFollow;
		public CFighter							m_Fighter;
		public CHirowLaserCollisionEffectData	m_CollisionEffectData;
		public CHirowLaserObject[]				m_LaserBlock;
		public CHirowLaserControlObject			m_LaserControlObject;
		public CHirowHomingLaserControlObject	m_HomingLaserControlObject;

		public CHirowLaser( int nDamage, float fPositionX, float fPositionY, float fAngle, HIROW_LASER_A laserType, CHirowLaserFireEffectData fireEffectData, CHirowLaserCollisionEffectData collisionEffectData )
			: this( nDamage, fPositionX, fPositionY, fAngle, 0, HIROW_LASER_STYLE.A, CBulletPrefabsPath.g_hirow_laser_a[ ( int )laserType ], 15, fireEffectData, collisionEffectData )
		{
		}

		public CHirowLaser( int nDamage, float fPositionX, float fPositionY, float fAngle, int nInsideIdx, HIROW_LASER_B laserType, CHirowLaserFireEffectData fireEffectData, CHirowLaserCollisionEffectData collisionEffectData )
			: this( nDamage, fPositionX, fPositionY, fAngle, nInsideIdx, HIROW_LASER_STYLE.B, CBulletPrefabsPath.g_hirow_laser_b[ ( int )laserType ], 8, fireEffectData, collisionEffectData )
		{
		}

		public CHirowLaser( int nDamage, float fPositionX, float fPositionY, float fAngle, HIROW_LASER_C laserType, CHirowLaserFireEffectData fireEffectData, CHirowLaserCollisionEffectData collisionEffectData )
			: this( nDamage, fPositionX, fPositionY, fAngle, 0, HIROW_LASER_STYLE.C, CBulletPrefabsPath.g_hirow_laser_c[ ( int )laserType ], 9, fireEffectData, collisionEffectData )
		{
		}

		private CHirowLaser( int nDamage, float fPositionX, float fPositionY, float fAngle, int nInsideIdx, HIROW_LASER_STYLE laserStyle, string strLaserPath, int nLaserBlockSize, CHirowLaserFireEffectData fireEffectData, CHirowLaserCollisionEffectData collisionEffectData )
		{
			this.m_fPositionX = fPositionX;
			this.m_fPositionY = fPositionY;
			this.m_InsideIdx = nInsideIdx;
			this.m_LaserStyle = laserStyle;
			this.m_CollisionEffectData = collisionEffectData;

			GameObject laserControl = new GameObject( "_HirowLaserControlObject" );
			if( laserStyle == HIROW_LASER_STYLE.C )
			{
				this.m_HomingLaserControlObject = laserControl.AddComponent<CHirowHomingLaserControlObject>();
				this.m_HomingLaserControlObject.Init();
				this.m_HomingLaserControlObject.m_fBaseAngle = fAngle;
			}
			else
			{
				this.m_LaserControlObject = laserControl.AddComponent<CHirowLaserControlObject>();
				this.m_LaserControlObject.Init();
				this.m_LaserControlObject.m_fBaseAngle = fAngle;
			}
			laserControl.transform.position = new Vector3( fPositionX, fPositionY, 0.0f );
			fireEffectData.m_FireEffect.transform.parent = laserControl.transform;
			fireEffectData.m_FireEffect.transform.position = laserControl.transform.position;
			this.m_CollisionEffectData.m_CollisionEffect.transform.parent = laserControl.transform;
			this.m_CollisionEffectData.m_CollisionEffect.transform.position = laserControl.transform.position;

			this.m_LaserBlock = new CHirowLaserObject[ nLaserBlockSize ];
			for( int i = 0; i < this.m_LaserBlock.Length; i++ )
			{
				this.m_LaserBlock[ i ] = ( ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( strLaserPath ) ) ).GetComponent<CHirowLaserObject>();
				this.m_LaserBlock[ i ].m_LaserCtrl = this.m_LaserControlObject;
				this.m_LaserBlock[ i ].m_HomingLaserCtrl = this.m_HomingLaserControlObject;
				this.m_LaserBlock[ i ].Init( i, fPositionX, fPositionY );
				this.m_LaserBlock[ i ].m_nDamage = nDamage;
				this.m_LaserBlock[ i ].m_Transform.parent = laserControl.transform;
			}

			// The control objects read the data from their next OnEnable on.
			if( this.m_HomingLaserControlObject != null )
			{
				this.m_HomingLaserControlObject.m_LaserData = this;
			}
			else
			{
				this.m_LaserControlObject.m_LaserData = this;
			}
			laserControl.SetActive( false );
		}
	}
}
