/*
 * One block of a laser beam. Init picks its sprite and stacks it above the blocks before it. Its
 * trigger callbacks report enemy contact to the control object and send damage.
 */
using UnityEngine;

public class CBuriLaserObject : MonoBehaviour 
{
	private const string g_strEnemyTag = "enemy";
	private static string g_strEnemyFlyTag = "enemyFly";
	
	private const string g_strFighterBulletTag = "fighterBullet";
	private const string g_strOnDamagedTag = "OnDamaged";

	public CBuriLaserControlObject m_LaserCtrl;
	public tk2dSprite m_Sprite;
	public GameObject m_This;
	public Transform m_Transform;
	public int m_nID;
	public int m_nSpriteID;
	public int m_nSpriteLength;
	public string m_spriteTag;
	public int m_nDamage;

	public void Init( int nID, float fPositionX, float fPositionY )
	{
		m_Transform = transform;
		m_This = gameObject;
		m_Sprite = GetComponent<tk2dSprite>();
		m_nID = nID;
		m_This.name = ( m_nID + string.Empty );
		// m_spriteTag and m_nSpriteLength must be set before Init. For example, length 3 and id 7
		// give the suffix 7 % 3 + 1 = 2.
		m_Sprite.SetSprite( m_spriteTag + ( m_nID % m_nSpriteLength + 1 ) );
        m_nSpriteID = m_Sprite.spriteId;
		// Each block sits its untrimmed sprite height times its index above the origin, so the
		// blocks meet end to end.
		m_Transform.position = new Vector3( fPositionX, fPositionY + m_Sprite.GetUntrimmedBounds().size.y * nID, 0.0f );
	}

	/// <summary>
	/// 기력파 충돌
	/// </summary>
	/// <param name="other">기력파</param>
	void OnTriggerEnter2D( Collider2D other )
	{
		if( other.CompareTag( g_strEnemyTag ) ||
		    other.CompareTag( g_strEnemyFlyTag ) )
		{
			m_LaserCtrl.OnCollisionEnemyEnter( m_nID, other );
			CUtil.SendDamage( other, m_nDamage, m_LaserCtrl.m_Fighter.m_PlayerType );
		}
	}

	/// <summary>
	/// 기력파 충돌 유지
	/// </summary>
	/// <param name="other">기력파</param>
	void OnTriggerStay2D( Collider2D other )
	{
		if( other.CompareTag( g_strEnemyTag ) ||
		    other.CompareTag( g_strEnemyFlyTag ) )
		{
			m_LaserCtrl.OnCollisionEnemyStay( m_nID, other );
			// Damage is sent on every Stay callback as well as on Enter, so it repeats for as long
			// as the contact lasts.
			CUtil.SendDamage( other, m_nDamage, m_LaserCtrl.m_Fighter.m_PlayerType );
		}
	}

	/// <summary>
	/// 기력파 충돌 해제
	/// </summary>
	void OnTriggerExit2D( Collider2D other )
	{
		// Exit is reported for any collider, whatever its tag.
		m_LaserCtrl.OnCollisionEnemyExit( m_nID );
	}
}
