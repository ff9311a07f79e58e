/*
 * One segment of a special laser: it picks its sprite and stacks itself above its neighbours by
 * index. It forwards enemy contacts to its control object along with its ID, and sends the
 * fighter's skill damage on contact.
 */
using UnityEngine;

public class CSpecialLaserObject : MonoBehaviour
{
	private const string g_strEnemyTag = "enemy";

	private const string g_strEnemyFlyTag = "enemyFly";

	private const string g_strFighterBulletTag = "fighterBullet";

	private const string g_strOnDamagedTag = "OnDamaged";

	public CSpecialLaserControlObject m_LaserCtrl;

	public tk2dSprite m_Sprite;

	public GameObject m_This;

	public Transform m_Transform;

	public int m_nID;
	public int m_nSpriteID;

	public int m_nSpriteLength;

	public string m_spriteTag;

	public int m_nDamage;

	// Use this for initialization
	public void Init (int nID, float fPositionX, float fPositionY)
	{
		m_Transform = transform;
		m_This = gameObject;
		m_Sprite = GetComponent<tk2dSprite> ();
		
		m_nID = nID;
		m_This.name = m_nID + string.Empty;
		// Sprite names cycle through m_nSpriteLength frames as two digits starting at 01, so
		// length 4 and ID 5 give m_spriteTag + "02". A zero length throws.
		m_Sprite.SetSprite (m_spriteTag + string.Format ("{0:D2}", m_nID % m_nSpriteLength + 1));
		m_nSpriteID = m_Sprite.spriteId;
		// Blocks stack upward by whole sprite heights: a height of 0.5 and ID 3 put the block 1.5
		// above fPositionY.
		m_Transform.position = new Vector3 (fPositionX, fPositionY + (m_Sprite.GetUntrimmedBounds ().size.y * nID), 0);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag (g_strEnemyTag) || other.CompareTag (g_strEnemyFlyTag)) {
			// 레이저 컨트롤 객체로 충돌 판정
			m_LaserCtrl.OnCollisionEnemyEnter (m_nID, other);

			// 데미지 전송
			CUtil.SendDamage (other, m_LaserCtrl.m_Fighter.m_Character.m_nSkillDamage, m_LaserCtrl.m_Fighter.m_PlayerType);
		}
	}

	/// <summary>
	/// Damage is sent on every stay callback while the enemy overlaps, in addition to the hit on
	/// enter.
	/// </summary>
	void OnTriggerStay2D (Collider2D other)
	{
		if (other.CompareTag (g_strEnemyTag) || other.CompareTag (g_strEnemyFlyTag)) {
			m_LaserCtrl.OnCollisionEnemyStay (m_nID, other);

			// 데미지 전송
			CUtil.SendDamage (other, m_LaserCtrl.m_Fighter.m_Character.m_nSkillDamage, m_LaserCtrl.m_Fighter.m_PlayerType);
		}
	}

	/// <summary>
	/// Exit is reported for any collider, without the enemy-tag check used on enter and stay.
	/// </summary>
	void OnTriggerExit2D (Collider2D other)
	{
		// 레이저 컨트롤 객체로 충돌 판정
		m_LaserCtrl.OnCollisionEnemyExit (m_nID);
	}
}
