/*
 * Drives a fixed set of laser control objects taken from level data. Init parents each one to the
 * fighter at its X/Y offset, StartAttack and StopAttack show and hide them, and Release destroys
 * them, so Init must run first and Release last.
 */
using UnityEngine;

public class CBurusiLaserAttack : CBurusiAttack{
	private CBurusiLaserLevelData m_LevelData;

	public CBurusiLaserAttack( CBurusiLaserLevelData levelData ){
		m_LevelData = levelData;
	}

	public override void Init (CBurusi parent){
		m_Parent = parent;
		
		m_bAttackRun = false;

		// Each control object becomes a child of the fighter, so after this one placement it
		// follows the fighter; an offset of -0.08 keeps it 0.08 to the left.
		for (int i = 0; i < m_LevelData.m_Laser.Length; ++i) {
			Vector3 tempPos;

			tempPos = parent.m_Fighter.m_Transform.position;
			tempPos.x += m_LevelData.m_Laser[i].m_fPositionX;
			tempPos.y += m_LevelData.m_Laser[i].m_fPositionY;

			m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.parent = parent.m_Fighter.m_Transform;
			m_LevelData.m_Laser[i].m_LaserControlObject.m_Transform.position = tempPos;
		}
	}
	
	public override void StartAttack(){
		m_bAttackRun = true;

		for (int i = 0; i < m_LevelData.m_Laser.Length; ++i) {
			// The fighter is handed over on every start because the beam's blocks read it from the
			// control object when they send damage.
			m_LevelData.m_Laser[i].m_LaserControlObject.m_Fighter = m_Parent.m_Fighter;
			m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive(true);
		}
	}
	
	public override void StopAttack(){
		m_bAttackRun = false;

		for (int i = 0; i < m_LevelData.m_Laser.Length; ++i) {
			m_LevelData.m_Laser[i].m_LaserControlObject.m_This.SetActive(false);
		}
	}

	public override void Release(){
		for (int i = 0; i < m_LevelData.m_Laser.Length; ++i) {
			GameObject.Destroy(m_LevelData.m_Laser[i].m_LaserControlObject.m_This);
		}
	}
}
