/*
 * Attaches a level's prebuilt lasers to the Buri pet and switches them on and off. Turning a
 * laser's control object on or off is what starts or stops its beam.
 */
using UnityEngine;

public class CBuriLaserAttack : CBuriAttack 
{
	private CBuriLaserLevelData m_LevelData;

	/// <summary>
	/// 부리 발사 공격 생성자
	/// </summary>
	/// <param name="levelData">기력파 레벨자료</param>
	public CBuriLaserAttack( CBuriLaserLevelData levelData )
	{	
		m_LevelData = levelData;
	}

	public override void Init( CBuri parent )
	{
		m_Parent = parent;
		m_bAttackRun = false;
		for( int i = 0; i < m_LevelData.m_Laser.Length; ++i )
		{
			Vector3 pos = parent.m_Transform.position;
			pos.x += m_LevelData.m_Laser[i].m_fPositionX;
			pos.y += m_LevelData.m_Laser[i].m_fPositionY;
			// The parent is set before the world position so that each laser sits at the pet's
			// position plus its own offset and then follows the pet. Every level shown uses an
			// offset of 0.1 upward.
			m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.parent = parent.m_Transform;
			m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.position = pos;
		}
	}
	
	public override void StartAttack ()
	{
		m_bAttackRun = true;
		for( int i = 0; i < m_LevelData.m_Laser.Length; ++i )
		{
			// The fighter is set before activation, so the blocks have a player type to send with
			// their damage from their first contact onward.
			m_LevelData.m_Laser[i].m_LaserControlObject.m_Fighter = m_Parent.m_Fighter;
			m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive( true );
		}
	}

	public override void StopAttack()
	{
		m_bAttackRun = false;
		for( int i = 0; i < m_LevelData.m_Laser.Length; ++i )
		{
			m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive( false );
		}
	}
	
	public override void Release()
	{
		for( int i = 0; i < m_LevelData.m_Laser.Length; ++i )
		{
			// Blocks and effects are children of the control object, so destroying it also removes
			// them.
			Object.Destroy( m_LevelData.m_Laser[i].m_LaserControlObject.m_This );
		}
	}
}
