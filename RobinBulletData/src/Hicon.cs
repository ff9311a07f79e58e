/*
 * Fills ten shot presets with fixed bullet settings, spins a transform at a constant rate, and
 * builds a pet's attack from its ID and level. CHicon.InitAttack picks a preset family from m_nID
 * and a preset from the zero-based level. It wraps that preset in a CHiconShotAttack and passes
 * itself in through Init. Release, Attack and StopAttack then forward to that one attack object,
 * so InitAttack has to run first. The level presets differ only in a few constructor arguments
 * passed to HiconBulletData.CHiconBullet.
 */
using UnityEngine;


/// <summary>
/// First of ten shot level presets. Each subclass only fills m_ShotA in its constructor. CHicon
/// maps attack level 0 to this class and level 9 to _10.
/// </summary>
public class CHiconShotLevelData_1
	: CHiconShotLevelData
{
	public CHiconShotLevelData_1()
	{
		// The single fire effect and single bullet entry are the same in all ten presets except
		// for four values. Those are the fire effect and shot enum members, which match the level
		// number, the first integer argument, and the collision effect size.
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_01,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						15,
						HiconBulletData.HICON_SHOT.HICON_01,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.S,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_2
	: CHiconShotLevelData
{
	public CHiconShotLevelData_2()
	{
		// Compared with level 1, only the enum members change to HICON_02, and the integer
		// argument rises from 15 to 21.
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_02,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						21,
						HiconBulletData.HICON_SHOT.HICON_02,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.S,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_3
	: CHiconShotLevelData
{
	public CHiconShotLevelData_3()
	{
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_03,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						25,
						HiconBulletData.HICON_SHOT.HICON_03,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.S,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_4
	: CHiconShotLevelData
{
	public CHiconShotLevelData_4()
	{
		// From this level the collision effect changes from S to M, and the integer argument rises
		// to 30.
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_04,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						30,
						HiconBulletData.HICON_SHOT.HICON_04,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.M,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_5
	: CHiconShotLevelData
{
	public CHiconShotLevelData_5()
	{
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_05,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						34,
						HiconBulletData.HICON_SHOT.HICON_05,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.M,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_6
	: CHiconShotLevelData
{
	public CHiconShotLevelData_6()
	{
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_06,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						40,
						HiconBulletData.HICON_SHOT.HICON_06,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.M,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_7
	: CHiconShotLevelData
{
	public CHiconShotLevelData_7()
	{
		// Levels 7 to 9 use collision effect L, with the integer argument at 44, 49 and 55.
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_07,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						44,
						HiconBulletData.HICON_SHOT.HICON_07,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.L,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_8
	: CHiconShotLevelData
{
	public CHiconShotLevelData_8()
	{
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_08,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						49,
						HiconBulletData.HICON_SHOT.HICON_08,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.L,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_9
	: CHiconShotLevelData
{
	public CHiconShotLevelData_9()
	{
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_09,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						55,
						HiconBulletData.HICON_SHOT.HICON_09,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.L,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

public class CHiconShotLevelData_10
	: CHiconShotLevelData
{
	public CHiconShotLevelData_10()
	{
		// The last preset is the only one with collision effect LL, and it has the largest integer
		// argument, 61.
		m_ShotA = new HiconBulletData.CHiconBullet(
				0.1f,
				new HiconBulletData.CHiconFireEffectData[]
				{
					new HiconBulletData.CHiconFireEffectData(
						HiconBulletData.HICON_SHOT_FIRE_EFFECT.HICON_10,
						0.0f,
						0.2f,
						0.0f)
				},
				new HiconBulletData.CHiconBulletData[]
				{
					new HiconBulletData.CHiconBulletData(
						61,
						HiconBulletData.HICON_SHOT.HICON_10,
						HiconBulletData.HICON_SHOT_COLLISION_EFFECT.LL,
						3.0f,
						0.2f,
						0.0f,
						0.3f,
						0.0f )
				});
	}
}

/// <summary>
/// Spins a transform about its local Z axis at a rate that does not depend on frame rate.
/// </summary>
public class CHiconShotRotation
	: MonoBehaviour
{
	/// <summary>
	/// Must be assigned before the first Update, which dereferences it without a check.
	/// </summary>
	public Transform m_TargetTransform = null;

	private void Start()
	{

	}

	private void Update()
	{
		// Skips frames where no time has passed, such as when the time scale is zero, so nothing
		// rotates.
		if( Time.deltaTime == 0.0f )
		{
			return;
		}

		// The rate is 2000 degrees per second, so at 60 frames per second each frame adds about
		// 33.3 degrees.
		m_TargetTransform.Rotate( 0.0f, 0.0f, Time.deltaTime * 2000.0f );
	}
}


/// <summary>
/// Lifecycle contract for a pet attack. Init receives the owning CHicon, StartAttack and StopAttack
/// switch firing on and off, and Release tears the attack down.
/// </summary>
public abstract class CHiconAttack
{
	/// <summary>
	/// Owner handed over in Init and kept for subclasses.
	/// </summary>
	protected CHicon m_Parent = null;

	/// <summary>
	/// Running flag left for subclasses to set between StartAttack and StopAttack.
	/// </summary>
	protected bool m_bAttackRun = false;
	
	public abstract void Init( CHicon parent );

	public abstract void StartAttack();
	
	public abstract void StopAttack();

	public abstract void Release();
}

/// <summary>
/// Mini pet that hands all attack behaviour to one CHiconAttack, chosen from its ID and attack
/// level.
/// </summary>
public class CHicon
	: CMiniPet
{
	private CHiconAttack m_ShotAttack = null;

	/// <summary>
	/// Builds the attack, then gives it this pet as parent. Release, Attack and StopAttack use
	/// m_ShotAttack without a null check, so this has to run first.
	/// </summary>
	protected override void InitAttack(int nAttackLevel)
	{
		m_ShotAttack = CreateShotAttack( nAttackLevel );
		m_ShotAttack.Init( this );
	}

	public override void Release()
	{
		m_ShotAttack.Release();
	}

	public override void Attack()
	{
		m_ShotAttack.StartAttack();
	}

	public override void StopAttack()
	{
		m_ShotAttack.StopAttack();
	}

	/// <summary>
	/// Picks the preset family by m_nID: 2 uses the plain presets, 4 the Red ones and 6 the Gold
	/// ones. Any other ID returns null, and InitAttack then throws on the Init call.
	/// </summary>
	private CHiconAttack CreateShotAttack( int nLevel )
	{
		CHiconAttack resultAttack = null;
		
		if( m_nID == 2 )
		{
			resultAttack = CreateHiconAttack(nLevel);
		}
		else if( m_nID == 4 )
		{
			resultAttack = CreateHiconRedAttack(nLevel);
		}
		else if( m_nID == 6 )
		{
			resultAttack = CreateHiconGoldAttack(nLevel);
		}
		return resultAttack;
	}

	private CHiconAttack CreateHiconAttack(int nLevel)
	{
		CHiconAttack resultAttack = null;
		
		// The level is zero-based, so level 3 gives CHiconShotLevelData_4. A level outside 0 to 9
		// matches no case and returns null.
		switch(nLevel)
		{
		case 0:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_1());
			break;
		case 1:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_2());
			break;
		case 2:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_3());
			break;
		case 3:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_4());
			break;
		case 4:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_5());
			break;
		case 5:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_6());
			break;
		case 6:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_7());
			break;
		case 7:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_8());
			break;
		case 8:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_9());
			break;
		case 9:
			resultAttack = new CHiconShotAttack(new CHiconShotLevelData_10());
			break;
		}
		return resultAttack;
	}

	private CHiconAttack CreateHiconRedAttack(int nLevel)
	{
		CHiconAttack resultAttack = null;
		
		// Same level mapping as CreateHiconAttack, using the Red preset classes.
		switch(nLevel)
		{
		case 0:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_1());
			break;
		case 1:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_2());
			break;
		case 2:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_3());
			break;
		case 3:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_4());
			break;
		case 4:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_5());
			break;
		case 5:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_6());
			break;
		case 6:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_7());
			break;
		case 7:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_8());
			break;
		case 8:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_9());
			break;
		case 9:
			resultAttack = new CHiconShotAttack(new CHiconRedShotLevelData_10());
			break;
		}
		return resultAttack;
	}
	private CHiconAttack CreateHiconGoldAttack(int nLevel)
	{
		CHiconAttack resultAttack = null;
		
		// Same level mapping again, using the Gold preset classes.
		switch(nLevel)
		{
		case 0:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_1());
			break;
		case 1:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_2());
			break;
		case 2:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_3());
			break;
		case 3:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_4());
			break;
		case 4:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_5());
			break;
		case 5:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_6());
			break;
		case 6:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_7());
			break;
		case 7:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_8());
			break;
		case 8:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_9());
			break;
		case 9:
			resultAttack = new CHiconShotAttack(new CHiconGoldShotLevelData_10());
			break;
		}
		return resultAttack;
	}
}
