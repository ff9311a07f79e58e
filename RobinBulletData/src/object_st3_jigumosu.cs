/*
 * A background object that, for low-nibble m_nPostData of 2 or 3, attaches to dansou 0 or 1. It
 * draws just behind that dansou sprite and shifts by how far the piece has slid. Value 3 also sets
 * m_bAppearMaxPower. OnDamaged replaces the base handling: on death it swaps sprite 0 to a fixed
 * sprite name and hides sprite 1.
 */
using UnityEngine;

public class object_st3_jigumosu : CEnemyBase
{

	// Use this for initialization
	void Start()
    {
        InitEnemy(-2, 0);

        if ((m_nPostData & 0xf) == 2)
        {
            m_Transform.parent = object_st3_dansou.g_DansouList[0].m_SpriteTransform;

            tk2dSprite parent = object_st3_dansou.g_DansouList[0].m_SpriteTransform.GetComponent<tk2dSprite>();
            for (int i = 0; i < m_SpriteList.Length; ++i )
            {
                // This puts every sprite below its parent in order. For example, with parent order
                // 10 and three sprites, they get 6, 7 and 8.
                m_SpriteList[i].SortingOrder = parent.SortingOrder - m_SpriteList.Length - 1 + i;
            }

            // The fixed offset of -0.15 and +0.18 is applied together with dansou 0's slid
            // distance.
            m_Transform.position = new Vector3(m_Transform.position.x + object_st3_dansou.g_DansouDistanceList[0] - 0.15f, m_Transform.position.y + 0.18f, 0);
        }
        else if ((m_nPostData & 0xf) == 3)
        {
            m_Transform.parent = object_st3_dansou.g_DansouList[1].m_SpriteTransform;

            tk2dSprite parent = object_st3_dansou.g_DansouList[1].m_SpriteTransform.GetComponent<tk2dSprite>();

            m_bAppearMaxPower = true;
            for (int i = 0; i < m_SpriteList.Length; ++i)
            {
                m_SpriteList[i].SortingOrder = parent.SortingOrder - m_SpriteList.Length - 1 + i;
            }
            m_Transform.position = new Vector3(m_Transform.position.x + object_st3_dansou.g_DansouDistanceList[1], m_Transform.position.y + 0.2f, 0);
        }
    }

    public override void OnDamaged(int nDamage, CFighter.PLAYER_TYPE playerType)
    {
        m_nHealth -= nDamage;
        if (m_bDie == false)
        {
            // Death happens only once health drops below zero; exactly 0 survives. m_bDie makes
            // sure EnemyDie runs only once.
            if (m_nHealth < 0)
            {
                m_bDie = true;
                collider2D.enabled = false;
                m_EnemyInfoList[0].m_Sprite.SetSprite("bg3s12_01");
                m_EnemyInfoList[1].m_thisGameObject.SetActive(false);

                EnemyDie(playerType);
            }
        }
    }
}
