/*
 * Decodes the move table the same way as object_st1_ukishima_1 after InitEnemy(110, 0).
 */
using UnityEngine;

public class object_st1_ukishima_2 : CEnemyBase {

	// Use this for initialization
	void Start () {

		InitEnemy( 110, 0 );
	
		uint value1 = m_MoveTable[1];
		uint value2 = m_MoveTable[2];
		uint move1  = value1 >> 25;
		uint count1 = value1 & 65535U;
		uint move2  = value2 >> 25;
		uint count2 = 0U;

		// Only the facing of part 0 is set here; its sprite is left unchanged.
		if ( move1 == 10U ) {
			move2 = value2 >> 25;
			if ( move2 == 10U ) {
				count2 = value2 & 65535U;
				count1 = count2;
			}
			if ( count2 == 1U ) {
				m_EnemyInfoList[0].m_Transform.rotation = CUtil.m_EulerY180;
			} else {
				m_EnemyInfoList[0].m_Transform.rotation = CUtil.m_EulerTable[0];
			}
		}
	}
}
