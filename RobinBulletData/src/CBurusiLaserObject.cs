/*
 * Acts as one block of a laser beam. Init stacks it above its control object and picks its sprite,
 * and the trigger callbacks report enemy contact to the control object and send damage.
 */
using UnityEngine;

public class CBurusiLaserObject : MonoBehaviour{
	private static string g_strEnemyFlyTag = "enemyFly";
	private static string g_strEnemyTag = "enemy";
	private static string g_spriteTag = "burusi_laser03_0";
	private static string g_strFighterBulletTag = "fighterBullet";
	private static string g_strOnDamagedTag = "OnDamaged";

	public CBurusiLaserControlObject m_LaserCtrl;
	
	public tk2dSprite m_Sprite;

	public GameObject m_This;
	public Transform m_Transform;

	public int m_nID;
	public int m_nSpriteID;

	public int m_nDamage;

	public void Init(int nID, float fPositionX, float fPositionY){
		m_Transform = transform;
		m_This = gameObject;

		m_Sprite = GetComponent<tk2dSprite> ();
		
		m_nID = nID;
		gameObject.name = m_nID + "";

		// The sprite name ends in nID % 9, so sprites repeat every nine blocks. Block nID sits nID
		// sprite heights above the control object, so block 3 with 0.2-high sprites is 0.6 up.
		// m_LaserCtrl must be set and initialised first.
		m_Sprite.SetSprite (g_spriteTag + (m_nID % 9));
		m_nSpriteID = m_Sprite.spriteId;
		m_Transform.position = m_LaserCtrl.m_Transform.position + new Vector3(0.0f, m_Sprite.GetUntrimmedBounds().size.y * nID, 0.0f);
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.CompareTag (g_strEnemyTag) == true || other.CompareTag(g_strEnemyFlyTag) == true) {
			m_LaserCtrl.OnCollisionEnemyEnter(m_nID, other);
			CUtil.SendDamage(other, m_nDamage, m_LaserCtrl.m_Fighter.m_PlayerType);
		}
	}
	
	/// <summary>
	/// Damage is sent on every physics step the enemy stays inside, not only on entry.
	/// </summary>
	void OnTriggerStay2D(Collider2D other){
		if (other.CompareTag (g_strEnemyTag) == true || other.CompareTag(g_strEnemyFlyTag) == true) {
			m_LaserCtrl.OnCollisionEnemyStay(m_nID, other);
			CUtil.SendDamage(other, m_nDamage, m_LaserCtrl.m_Fighter.m_PlayerType);
		}
	}
	
	void OnTriggerExit2D(Collider2D other){
		m_LaserCtrl.OnCollisionEnemyExit (m_nID);
	}
}
