/*
 * Relays damage and the attacker's player type to the enemy body it references.
 */
using UnityEngine;

public class enemy_damaged : MonoBehaviour {
    public CEnemyBase m_Body;

    public void OnDamaged(int nDamage, CFighter.PLAYER_TYPE playerType)
    {
        m_Body.OnDamaged(nDamage, playerType);
    }
}
