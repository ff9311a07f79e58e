/*
 * Builds and frees the runtime objects for a pet's shot and laser attacks from fixed tables of
 * asset-bundle paths. Each data class casts an enum argument to int and uses it to index a path
 * array in CBulletPrefabsPath. It then loads that asset through
 * UniPlug.CUniPlug.Instance.assetBundleManager. Fire effects and laser collision effects are
 * instantiated once, while bullets and their hit effects each get an object pool of 13 under a new
 * parent GameObject. CHirowBullet groups a delay with arrays of fire-effect and bullet data, and
 * its Release frees what they created. CHirowCollisionEffectObject is a pooled hit effect that may
 * take a random rotation when enabled, plays its animation and pushes itself back to its pool when
 * the clip completes.
 */
using UnityEngine;

//===================================
//
//      ÉqÉçÉEÇÃ sot,aot,lot
//
//	2016/05/18 ç≈èâÇ…çÏê¨
//
//===================================
namespace HirowBulletData
{
	//---------------------------------------------------------
	//
	//
	//---------------------------------------------------------
	public class CHirowLaserCollisionEffectData
	{
		/// <summary>
		/// The enum argument as an int; it is the index into the laser collision-effect path table
		/// of whichever constructor set it.
		/// </summary>
		public int m_CollisionEffectType;
		/// <summary>
		/// A live instance cloned in the constructor, not a prefab; unlike the fire effects, no
		/// constructor here deactivates it.
		/// </summary>
		public GameObject m_CollisionEffect;


		//---------------------------------------
		//
		//
		//---------------------------------------
		/* าAíeÉèÅ[ÉUÅ[ÉuÅEÉGÉtÉFÉNÉgÇêÿÇËë÷Ç¶ÇÈéûÇ…égóp */
		public CHirowLaserCollisionEffectData( HIROW_LASER_A_COLLISION_EFFECT collisionEffectType )
		{
			// The three constructors differ only in the enum they take and so in the table they
			// index; for example, a value that casts to 1 picks the second path. A value at or
			// past the table's length throws IndexOutOfRangeException before anything is loaded.
			this.m_CollisionEffectType = ( int )collisionEffectType;
			// Loads the prefab by its path and clones it at once, so each instance of this class
			// owns its own GameObject.
			this.m_CollisionEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_laser_a_collision_effect[ this.m_CollisionEffectType ] ) );
		}



		//---------------------------------------
		//
		//
		//---------------------------------------
		public CHirowLaserCollisionEffectData( HIROW_LASER_B_COLLISION_EFFECT collisionEffectType )
		{
			// Same steps as the laser A form, against the three-entry laser B table (indices 0 to
			// 2); the laser C form below does the same with the C table.
			this.m_CollisionEffectType = ( int )collisionEffectType;
			this.m_CollisionEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_laser_b_collision_effect[ this.m_CollisionEffectType ] ) );
		}



		//---------------------------------------
		//
		//
		//---------------------------------------
		public CHirowLaserCollisionEffectData( HIROW_LASER_C_COLLISION_EFFECT collisionEffectType )
		{
			this.m_CollisionEffectType = ( int )collisionEffectType;
			this.m_CollisionEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_laser_c_collision_effect[ this.m_CollisionEffectType ] ) );
		}
	}


	//---------------------------------------------------------
	//
	//
	//---------------------------------------------------------
	public class CHirowBullet
	{
		/// <summary>
		/// Stored as given; Release does not read it.
		/// </summary>
		public float					m_fDelay;
		/// <summary>
		/// Both arrays are kept by reference as passed in, and Release walks both, so neither may
		/// be null when it is called.
		/// </summary>
		public CHirowFireEffectData[]	m_FireEffectData;
		public CHirowBulletData[]		m_BulletData;


		//---------------------------------------
		//
		//
		//---------------------------------------
		public CHirowBullet( float fDelay, CHirowFireEffectData[] fireEffectData, CHirowBulletData[] bulletData )
		{
			this.m_fDelay = fDelay;
			this.m_FireEffectData = fireEffectData;
			this.m_BulletData = bulletData;
		}


		/// <summary>
		/// Destroys every instantiated fire-effect GameObject and releases both pools of every
		/// bullet entry. The arrays themselves are not cleared, so their entries keep references to
		/// the destroyed objects.
		/// </summary>
		public void Release()
		{
			for( int i = 0; i < this.m_FireEffectData.Length; i++ )
			{
				GameObject.Destroy( this.m_FireEffectData[ i ].m_FireEffect );
			}

			for( int i = 0; i < this.m_BulletData.Length; i++ )
			{
				// Each bullet entry built both pools in its constructor, so both exist here for
				// every element.
				this.m_BulletData[ i ].m_CollisionPool.Release();
				this.m_BulletData[ i ].m_BulletPool.Release();
			}
		}
	}

	//---------------------------------------------------------
	//
	//
	//---------------------------------------------------------
	public class CHirowFireEffectData
	{
		/// <summary>
		/// Index into the shot fire-effect table of the overload used (A, B or D).
		/// </summary>
		public int			m_FireEffectType;
		/// <summary>
		/// Offset and angle are stored as given; nothing in this class applies them to
		/// m_FireEffect.
		/// </summary>
		public float		m_fPositionX;
		public float		m_fPositionY;
		public float		m_fAngle;
		public GameObject	m_FireEffect;


		//---------------------------------------
		//
		//
		//---------------------------------------
		//HIROW_SHOT_A_FIRE_EFFECT
		public CHirowFireEffectData( HIROW_SHOT_A_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle )
		{
			this.m_FireEffectType = ( int )fireEffectType;
			this.m_fPositionX = fPositionX;
			this.m_fPositionY = fPositionY;
			this.m_fAngle = fAngle;
			// Instantiated at construction so that firing needs no load; for example, a
			// HIROW_SHOT_A_FIRE_EFFECT value that casts to 0 loads the first path of the A table.
			this.m_FireEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_shot_a_fire_effect[ this.m_FireEffectType ] ) );
			// Created hidden so the effect stays invisible until other code activates it;
			// CHirowBullet.Release destroys it.
			this.m_FireEffect.SetActive( false );
		}

		//---------------------------------------
		//
		//
		//---------------------------------------
		public CHirowFireEffectData( HIROW_SHOT_B_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle )
		{
			this.m_FireEffectType = ( int )fireEffectType;
			this.m_fPositionX = fPositionX;
			this.m_fPositionY = fPositionY;
			this.m_fAngle = fAngle;
			this.m_FireEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_shot_b_fire_effect[ this.m_FireEffectType ] ) );
			this.m_FireEffect.SetActive( false );
		}

		//---------------------------------------
		//
		//
		//---------------------------------------
		public CHirowFireEffectData( HIROW_SHOT_D_FIRE_EFFECT fireEffectType, float fPositionX, float fPositionY, float fAngle )
		{
			this.m_FireEffectType = ( int )fireEffectType;
			this.m_fPositionX = fPositionX;
			this.m_fPositionY = fPositionY;
			this.m_fAngle = fAngle;
			this.m_FireEffect = ( GameObject )GameObject.Instantiate( UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<GameObject>( CBulletPrefabsPath.g_hirow_shot_d_fire_effect[ this.m_FireEffectType ] ) );
			this.m_FireEffect.SetActive( false );
		}
	}


	//---------------------------------------------------------
	//
	//
	//---------------------------------------------------------
	public class CHirowBulletData
	{
		/// <summary>
		/// Index into the bullet path table of the family recorded in m_nBulletType.
		/// </summary>
		public int			m_BulletType;
		/// <summary>
		/// Index into the shot collision-effect table of the same family.
		/// </summary>
		public int			m_CollisionType;
		public float		m_fSpeed;
		public float		m_fVelocity;
		public float		m_fPositionX;
		public float		m_fPositionY;
		public float		m_fAngle;
		public int			m_nDamage;				// É_ÉÅÅ[ÉW  2015/12/20 add
		/// <summary>
		/// Pool of CHirowBulletObject instances, filled by CreateBulletPool.
		/// </summary>
		public CObjectPool	m_BulletPool;
		/// <summary>
		/// Pool of CHirowCollisionEffectObject instances, filled by CreateCollisionPool.
		/// </summary>
		public CObjectPool	m_CollisionPool;

		/// <summary>
		/// Family code that both Create methods switch on. The constructors set only 0, 1 or 3, and
		/// it decides which tables m_BulletType and m_CollisionType index.
		/// </summary>
		private int			m_nBulletType;			// íeÇÃéÌó…(HIROW_SHOT_A Ç‹ÇΩÇÕ HIROW_SHOT_B Ç‹ÇΩÇÕ HIROW_SHOT_D Ç™ì¸ÇÈ)
		/// <summary>
		/// Each Create method sets this to the parent it makes, and the constructors call
		/// CreateCollisionPool last.
		/// </summary>
		public GameObject	m_This;


		//---------------------------------------
		//
		//
		//---------------------------------------
		public CHirowBulletData( int nDamage, HIROW_SHOT_A bulletType, HIROW_SHOT_A_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle )
		{
			// Code 0 selects the A tables, and it must be set before the Create calls below read
			// it.
			this.m_nBulletType	= 0;

			this.m_nDamage		= nDamage;
			this.m_BulletType = ( int )bulletType;
			this.m_CollisionType = ( int )collisionType;
			this.m_fSpeed = fSpeed;
			this.m_fVelocity = fVelocity;
			this.m_fPositionX = fPositionX;
			this.m_fPositionY = fPositionY;
			this.m_fAngle = fAngle;
			this.m_nDamage = nDamage;

			// The pools are made last because both Create methods read m_nBulletType, m_BulletType
			// and m_CollisionType.
			this.CreateBulletPool();
			this.CreateCollisionPool();
		}


		///---------------------------------------
		//
		//
		//---------------------------------------
		public CHirowBulletData( int nDamage, HIROW_SHOT_B bulletType, HIROW_SHOT_B_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle )
		{
			// Code 1 selects the B tables; the nine-value overload also ends up here through its
			// chained call.
			this.m_nBulletType	= 1;

			this.m_BulletType = ( int )bulletType;
			this.m_CollisionType = ( int )collisionType;
			this.m_fSpeed = fSpeed;
			this.m_fVelocity = fVelocity;
			this.m_fPositionX = fPositionX;
			this.m_fPositionY = fPositionY;
			this.m_fAngle = fAngle;
			this.m_nDamage = nDamage;

			this.CreateBulletPool();
			this.CreateCollisionPool();
		}


		/// <summary>
		/// The nine-value form of the level tables of another version: its eighth value has no place in
		/// this class and is not kept; the ninth is the angle.
		/// </summary>
		public CHirowBulletData( int nDamage, HIROW_SHOT_B bulletType, HIROW_SHOT_B_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fNotKept, float fAngle )
			: this( nDamage, bulletType, collisionType, fSpeed, fVelocity, fPositionX, fPositionY, fAngle )
		{
		}


		///---------------------------------------
		//
		//
		//---------------------------------------
		public CHirowBulletData( int nDamage, HIROW_SHOT_D bulletType, HIROW_SHOT_D_COLLISION_EFFECT collisionType, float fSpeed, float fVelocity, float fPositionX, float fPositionY, float fAngle )
		{
			// Code 3 selects the D tables.
			this.m_nBulletType	= 3;

			this.m_BulletType = ( int )bulletType;
			this.m_CollisionType = ( int )collisionType;
			this.m_fSpeed = fSpeed;
			this.m_fVelocity = fVelocity;
			this.m_fPositionX = fPositionX;
			this.m_fPositionY = fPositionY;
			this.m_fAngle = fAngle;
			this.m_nDamage = nDamage;

			this.CreateBulletPool();
			this.CreateCollisionPool();
		}


		//---------------------------------------
		//
		//
		//---------------------------------------
		public void CreateBulletPool()
		{
			// Makes a new pool object on each call, then gives it its prefab and objects.
			this.m_BulletPool = new CObjectPool();

			// Every constructor sets 0, 1 or 3, so one case always assigns m_ObjectPrefab. For
			// example, a HIROW_SHOT_B value that casts to 2 takes case 1 and loads
			// g_hirow_shot_b[2], the third path.
			switch( this.m_nBulletType )
			{
				case 0:
					this.m_BulletPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHirowBulletObject>( CBulletPrefabsPath.g_hirow_shot_a[ this.m_BulletType ] );
					break;
				case 1:
					this.m_BulletPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHirowBulletObject>( CBulletPrefabsPath.g_hirow_shot_b[ this.m_BulletType ] );
					break;
				case 3:
					this.m_BulletPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHirowBulletObject>( CBulletPrefabsPath.g_hirow_shot_d[ this.m_BulletType ] );
					break;
			}

			// A new empty parent, named after the loaded prefab, groups this pool's objects in the
			// hierarchy.
			this.m_This = new GameObject( this.m_BulletPool.m_ObjectPrefab.name );
			// Every bullet family gets the same pool size of 13.
			this.m_BulletPool.CreatePool( this.m_This.transform, 13, false );
		}


		//---------------------------------------
		//
		//
		//---------------------------------------
		public void CreateCollisionPool()
		{
			this.m_CollisionPool = new CObjectPool();

			// The same family switch as CreateBulletPool, but it indexes the collision tables by
			// m_CollisionType and loads CHirowCollisionEffectObject.
			switch( this.m_nBulletType )
			{
				case 0:
					this.m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHirowCollisionEffectObject>( CBulletPrefabsPath.g_hirow_shot_a_collision_effect[ this.m_CollisionType ] );
					break;
				case 1:
					this.m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHirowCollisionEffectObject>( CBulletPrefabsPath.g_hirow_shot_b_collision_effect[ this.m_CollisionType ] );
					break;
				case 3:
					this.m_CollisionPool.m_ObjectPrefab = UniPlug.CUniPlug.Instance.assetBundleManager.LoadObject<CHirowCollisionEffectObject>( CBulletPrefabsPath.g_hirow_shot_d_collision_effect[ this.m_CollisionType ] );
					break;
			}

			this.m_This = new GameObject( this.m_CollisionPool.m_ObjectPrefab.name );
			// Collision pools also hold 13, under a parent of their own that is separate from the
			// bullet pool's.
			this.m_CollisionPool.CreatePool( this.m_This.transform, 13, false );
		}
	}

	//---------------------------------------------------------
	//
	//
	//---------------------------------------------------------
	public class CBulletPrefabsPath
	{
		//********************
		//
		//
		//********************
		//SHOT_A
		public static string[]	g_hirow_shot_a_fire_effect = new string[]
		{
			"PetAttack:hirow_shot_a_fire_effect_ss",	//HIROW_SHOT_A_FIRE_EFFECT_SS = 0,
			"PetAttack:hirow_shot_a_fire_effect_s",		//HIROW_SHOT_A_FIRE_EFFECT_S,
			"PetAttack:hirow_shot_a_fire_effect_m",		//HIROW_SHOT_A_FIRE_EFFECT_M,
			"PetAttack:hirow_shot_a_fire_effect_l",		//HIROW_SHOT_A_FIRE_EFFECT_L,

		};

		/// <summary>
		/// Three entries, so only HIROW_SHOT_A_COLLISION_EFFECT values that cast to 0, 1 or 2 load;
		/// the A bullet and fire tables hold four. Every path in this class starts with the same
		/// PetAttack: prefix and is passed unchanged to LoadObject.
		/// </summary>
		public static string[]	g_hirow_shot_a_collision_effect = new string[]
		{
			"PetAttack:hirow_shot_a_collision_effect_s",	//HIROW_SHOT_A_COLLISION_EFFECT_S,
			"PetAttack:hirow_shot_a_collision_effect_m",	//HIROW_SHOT_A_COLLISION_EFFECT_M,
			"PetAttack:hirow_shot_a_collision_effect_l",	//HIROW_SHOT_A_COLLISION_EFFECT_L,

		};

		/// <summary>
		/// Read by CreateBulletPool case 0; its four entries run from index 0 in the order given by
		/// the trailing comments.
		/// </summary>
		public static string[] g_hirow_shot_a = new string[]
		{
			"PetAttack:hirow_shot_a_ss",	//HIROW_SHOT_SS = 0,
			"PetAttack:hirow_shot_a_s",		//HIROW_SHOT_S,
			"PetAttack:hirow_shot_a_m",		//HIROW_SHOT_M,
			"PetAttack:hirow_shot_a_l",		//HIROW_SHOT_L,
		};


		//********************
		//
		//
		//********************
		//SHOT_B
		public static string[]	g_hirow_shot_b_fire_effect = new string[]
		{
			"PetAttack:hirow_shot_b_fire_effect_s",		//HIROW_SHOT_B_FIRE_EFFECT_S = 0,
			"PetAttack:hirow_shot_b_fire_effect_m",		//HIROW_SHOT_B_FIRE_EFFECT_M,
			"PetAttack:hirow_shot_b_fire_effect_l",		//HIROW_SHOT_B_FIRE_EFFECT_L,
		};

		/// <summary>
		/// The B collision and bullet tables each hold three entries, indices 0 to 2.
		/// </summary>
		public static string[]	g_hirow_shot_b_collision_effect = new string[]
		{
			"PetAttack:hirow_shot_b_collision_effect_s",	//HIROW_SHOT_B_COLLISION_EFFECT_S = 0,
			"PetAttack:hirow_shot_b_collision_effect_m",	//HIROW_SHOT_B_COLLISION_EFFECT_M,
			"PetAttack:hirow_shot_b_collision_effect_l",	//HIROW_SHOT_B_COLLISION_EFFECT_L,
		};

		/// <summary>
		/// Read by CreateBulletPool case 1.
		/// </summary>
		public static string[] g_hirow_shot_b = new string[]
		{
			"PetAttack:hirow_shot_b_s",	//HIROW_SHOT_B_S = 0,
			"PetAttack:hirow_shot_b_m",	//HIROW_SHOT_B_M,
			"PetAttack:hirow_shot_b_l",	//HIROW_SHOT_B_L,
		};


		//********************
		//
		//
		//********************
		//SHOT_D
		public static string[]	g_hirow_shot_d_fire_effect = new string[]
		{
			"PetAttack:hirow_shot_d_fire_effect_s",		//HIROW_SHOT_D_FIRE_EFFECT_S = 0,
			"PetAttack:hirow_shot_d_fire_effect_m",		//HIROW_SHOT_D_FIRE_EFFECT_M,
			"PetAttack:hirow_shot_d_fire_effect_l",		//HIROW_SHOT_D_FIRE_EFFECT_L,
		};

		/// <summary>
		/// Read by CreateCollisionPool case 3.
		/// </summary>
		public static string[]	g_hirow_shot_d_collision_effect = new string[]
		{
			"PetAttack:hirow_shot_d_collision_effect_s",	//HIROW_SHOT_D_COLLISION_EFFECT_S = 0,
			"PetAttack:hirow_shot_d_collision_effect_m",	//HIROW_SHOT_D_COLLISION_EFFECT_M,
			"PetAttack:hirow_shot_d_collision_effect_l",	//HIROW_SHOT_D_COLLISION_EFFECT_L,
		};

		/// <summary>
		/// Read by CreateBulletPool case 3.
		/// </summary>
		public static string[] g_hirow_shot_d = new string[]
		{
			"PetAttack:hirow_shot_d_s",	//HIROW_SHOT_D_S = 0,
			"PetAttack:hirow_shot_d_m",	//HIROW_SHOT_D_M,
			"PetAttack:hirow_shot_d_l",	//HIROW_SHOT_D_L,
		};

		//********************
		//
		//
		//********************
		//LASER_A
		public static string[] g_hirow_laser_a_fire_effect = new string[]
		{
			"PetAttack:hirow_laser_a_fire_effect_ss",	//HIROW_LASER_A_FIRE_EFFECT_SS = 0,
			"PetAttack:hirow_laser_a_fire_effect_s",	//HIROW_LASER_A_FIRE_EFFECT_S,
			"PetAttack:hirow_laser_a_fire_effect_m",	//HIROW_LASER_A_FIRE_EFFECT_M,
			"PetAttack:hirow_laser_a_fire_effect_l",	//HIROW_LASER_A_FIRE_EFFECT_L,
		};

		/// <summary>
		/// The laser A tables hold four entries each, like the shot A bullet and fire tables.
		/// </summary>
		public static string[] g_hirow_laser_a = new string[]
		{
			"PetAttack:hirow_laser_a_ss",	//HIROW_LASER_A_SS = 0,
			"PetAttack:hirow_laser_a_s",	//HIROW_LASER_A_S,
			"PetAttack:hirow_laser_a_m",	//HIROW_LASER_A_M,
			"PetAttack:hirow_laser_a_l",	//HIROW_LASER_A_L,
		};

		/// <summary>
		/// Indexed by the HIROW_LASER_A_COLLISION_EFFECT constructor of
		/// CHirowLaserCollisionEffectData.
		/// </summary>
		public static string[]	g_hirow_laser_a_collision_effect = new string[]
		{
			"PetAttack:hirow_laser_a_collision_effect_ss",	//HIROW_LASER_A_COLLISION_EFFECT_SS = 0,
			"PetAttack:hirow_laser_a_collision_effect_s",	//HIROW_LASER_A_COLLISION_EFFECT_S,
			"PetAttack:hirow_laser_a_collision_effect_m",	//HIROW_LASER_A_COLLISION_EFFECT_M,
			"PetAttack:hirow_laser_a_collision_effect_l",	//HIROW_LASER_A_COLLISION_EFFECT_L,
		};


		//********************
		//
		//
		//********************
		//LASER_B
		public static string[] g_hirow_laser_b_fire_effect = new string[]
		{
			"PetAttack:hirow_laser_b_fire_effect_s",	//HIROW_LASER_B_FIRE_EFFECT_S = 0,
			"PetAttack:hirow_laser_b_fire_effect_m",	//HIROW_LASER_B_FIRE_EFFECT_M,
			"PetAttack:hirow_laser_b_fire_effect_l",	//HIROW_LASER_B_FIRE_EFFECT_L,
		};

		public static string[] g_hirow_laser_b = new string[]
		{
			"PetAttack:hirow_laser_b_s",	//HIROW_LASER_B_S = 0,
			"PetAttack:hirow_laser_b_m",	//HIROW_LASER_B_M,
			"PetAttack:hirow_laser_b_l",	//HIROW_LASER_B_L,
		};

		/// <summary>
		/// Indexed by the HIROW_LASER_B_COLLISION_EFFECT constructor of
		/// CHirowLaserCollisionEffectData.
		/// </summary>
		public static string[]	g_hirow_laser_b_collision_effect = new string[]
		{
			"PetAttack:hirow_laser_b_collision_effect_s",	//HIROW_LASER_B_COLLISION_EFFECT_S = 0,
			"PetAttack:hirow_laser_b_collision_effect_m",	//HIROW_LASER_B_COLLISION_EFFECT_M,
			"PetAttack:hirow_laser_b_collision_effect_l",	//HIROW_LASER_B_COLLISION_EFFECT_L,
		};


		//********************
		//
		//
		//********************
		//LASER_C
		public static string[] g_hirow_laser_c_fire_effect = new string[]
		{
			"PetAttack:hirow_laser_c_fire_effect_s",	//HIROW_LASER_C_FIRE_EFFECT_S = 0,
			"PetAttack:hirow_laser_c_fire_effect_m",	//HIROW_LASER_C_FIRE_EFFECT_M,
			"PetAttack:hirow_laser_c_fire_effect_l",	//HIROW_LASER_C_FIRE_EFFECT_L,
		};

		public static string[] g_hirow_laser_c = new string[]
		{
			"PetAttack:hirow_laser_c_effect_s",	//HIROW_LASER_C_S = 0,
			"PetAttack:hirow_laser_c_effect_m",	//HIROW_LASER_C_M,
			"PetAttack:hirow_laser_c_effect_l",	//HIROW_LASER_C_L,
		};

		/// <summary>
		/// Indexed by the HIROW_LASER_C_COLLISION_EFFECT constructor of
		/// CHirowLaserCollisionEffectData.
		/// </summary>
		public static string[]	g_hirow_laser_c_collision_effect = new string[]
		{
			"PetAttack:hirow_laser_c_collision_effect_s",	//HIROW_LASER_C_COLLISION_EFFECT_S = 0,
			"PetAttack:hirow_laser_c_collision_effect_m",	//HIROW_LASER_C_COLLISION_EFFECT_M,
			"PetAttack:hirow_laser_c_collision_effect_l",	//HIROW_LASER_C_COLLISION_EFFECT_L,
		};
	}
}



//---------------------------------------------------------
//
//
//---------------------------------------------------------
public class CHirowCollisionEffectObject : CObject
{
	/// <summary>
	/// Its clip completion sends the object back to its pool. OnEnable uses it without a null
	/// check, so it must be assigned.
	/// </summary>
	public tk2dSpriteAnimator	m_Animator;
	/// <summary>
	/// When true, each enable picks a random rotation from CUtil.m_EulerTable.
	/// </summary>
	public bool					m_bRandomRotation;	// true : Ç©ÇÒÇæìÆê¨

	//-----------------------------------
	//
	//
	//-----------------------------------
	void Start()
	{
		// The parameterless GetComponentsInChildren includes only active objects, so sprites that
		// are inactive at Start are not raised.
		tk2dSprite[] sprites = base.GetComponentsInChildren<tk2dSprite>();

		for( int i = 0; i < sprites.Length; i++ )
		{
			// Start runs once per component, so the +5 is applied once even though pooling enables
			// the object many times. For example, a sprite at order 2 ends at 7 and draws over
			// lower orders in its sorting layer.
			sprites[ i ].SortingOrder += 5;
		}
	}


	//-----------------------------------
	//
	//
	//-----------------------------------
	void OnEnable()
	{
		if( this.m_bRandomRotation == true )
		{
			// Cached here on demand because Unity runs OnEnable before Start when the object is
			// first enabled.
			if( this.m_Transform == null )
			{
				this.m_Transform = base.transform;
			}

			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to 359 and CUtil.m_EulerTable needs at least 360 entries.
			this.m_Transform.rotation = CUtil.m_EulerTable[ Random.Range( 0, 360 ) ];
		}


		//ÉRÉèÉK...Ç†Çñhé~
		m_Animator.Play();
		// Assigned with = rather than +=, so each reuse replaces the handler instead of stacking
		// another; the animator and clip parameters are not used.
		this.m_Animator.AnimationCompleted = ( animator, clip ) =>
		{
			// Returns this effect to its pool once the clip completes, which is how a pooled hit
			// effect ends its run.
			this.m_ObjectPool.Push( this );
			return;
		};
	}
}
