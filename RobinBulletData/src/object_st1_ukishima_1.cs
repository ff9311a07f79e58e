/*
 * Chooses the sprite and facing of part 0 from move-table entries 1 and 2 after InitEnemy.
 */
using UnityEngine;

public class object_st1_ukishima_1 : CEnemyBase {

	static string[] g_strUkishimaSpriteId = { "bg1s01_04", "bg1s01_02", "bg1s01_03", "bg1s01_01", "bg1s01_05" };

	// Use this for initialization
	void Start () {

		InitEnemy();

		uint value1 = m_MoveTable[1];
		uint value2 = m_MoveTable[2];
		// Bits from 25 up hold a code and the low 16 bits a count: (10<<25)|3 gives code 10, count
		// 3 and name index 3. If entry 2 also has code 10, its count overrides this one.
		uint move1  = value1 >> 25;
		uint count1 = value1 & 65535U;
		uint move2  = value2 >> 25;
		uint count2 = 0U;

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
			m_EnemyInfoList[0].m_Sprite.SetSprite( g_strUkishimaSpriteId[count1] );
		}
	}
}
