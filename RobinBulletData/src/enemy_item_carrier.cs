/*
 * Spawns an item prefab at this enemy's position, after the base death handling has run, when the
 * enemy dies.
 */
using UnityEngine;

public class enemy_item_carrier : CEnemyBase {
    public GameObject m_ItemPrefab;
	// Use this for initialization
	void Start () {
        m_nFlyLayerID = 2;
        m_fDestroyPosTop = 10f;
        InitEnemy(70, 0);
	}

    protected override void EnemyDie(CFighter.PLAYER_TYPE playerType)
    {
        base.EnemyDie(playerType);
        Instantiate(m_ItemPrefab, m_Transform.position, m_ItemPrefab.transform.rotation);
    }
}
