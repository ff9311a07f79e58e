/*
 * Handles a bomb's damage area. While its trigger overlaps an enemy, it damages the enemy on entry
 * and again on each stay callback, and it destroys enemy bullets it touches. Damage goes to
 * CEnemyBase first, or to enemy_damaged if that is missing. Optionally, Update copies the sprite's
 * alpha onto the glow and destroys the object once m_fDestroyTime has passed.
 */
using UnityEngine;

public class CCharacterBomb : MonoBehaviour
{
	public int 	m_nDamage;
	public tk2dSprite m_Ani;
	public tk2dSprite m_Glow;
	
	public float m_fDestroyTime;
	
	/// <summary>
	/// Needed before any trigger callback, because hits report m_Fighter.m_PlayerType.
	/// </summary>
	public CFighter m_Fighter;
	public bool			m_bCheckUpdate;
	public bool			m_bSetRenderer;
	
	
	static string g_strEnemyTag = "enemy";
	static string g_strEnemyFlyTag = "enemyFly";
	static string g_strEnemyBulletTag = "enemyBullet";
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if( other != null )
		{
			if( other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
			{
				CEnemyBase enemy = other.GetComponent<CEnemyBase>();
				if( enemy != null )
				{
					enemy.OnDamaged(m_nDamage, m_Fighter.m_PlayerType);
				}
				else 
				{
					enemy_damaged enemyBase = other.GetComponent<enemy_damaged>();
					if(enemyBase != null)
					{
						enemyBase.OnDamaged(m_nDamage, m_Fighter.m_PlayerType);;
					}
				}

			}
			
			if( other.CompareTag(g_strEnemyBulletTag) )
			{
				// Assumes every enemy bullet has a CBulletCollision with a parent set.
				other.GetComponent<CBulletCollision>().m_Parent.DestroyBullet(false);
			}
		}
	}
	
	void Start()
	{
		if( m_bSetRenderer )
		{
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			
			for(int i=0; i<renderers.Length; i++)
			{
				renderers[i].sortingLayerName = "Bullet";
			}
			
			if( transform.renderer != null ) 
			{
				transform.renderer.sortingLayerName = "Bullet";
			}
		}
	}
	
	/// <summary>
	/// Runs on each physics step while overlapping, so a lingering bomb keeps applying m_nDamage.
	/// Three steps of overlap apply it three times, on top of the entry hit.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if( other != null )
		{
			if( other.CompareTag(g_strEnemyTag) || other.CompareTag(g_strEnemyFlyTag))
			{
				CEnemyBase enemy = other.GetComponent<CEnemyBase>();
				if( enemy != null )
				{
					enemy.OnDamaged(m_nDamage, m_Fighter.m_PlayerType);
				}
				else 
				{
					enemy_damaged enemyBase = other.GetComponent<enemy_damaged>();
					if(enemyBase != null)
					{
						enemyBase.OnDamaged(m_nDamage, m_Fighter.m_PlayerType);;
					}
				}
			}
			
			if( other.CompareTag(g_strEnemyBulletTag) )
			{
				other.GetComponent<CBulletCollision>().m_Parent.DestroyBullet(false);
			}
		}
	}
	
	private Color m_Alpha = new Color(1f,1f,1f,1f);
	private float checkTime = 0f;
	void Update()
	{
		// The fade sync and the self-destruct timer both run only when m_bCheckUpdate is set.
		if (m_bCheckUpdate)
		{
			if( m_Glow != null && m_Ani != null)
			{
			    m_Alpha = m_Glow.color;
			    m_Alpha.a = m_Ani.color.a;
			    m_Glow.color = m_Alpha;
			}
		
			// A destroy time of zero or less means the object is never destroyed here. With 1.5,
			// it is removed on the first frame after more than 1.5 s has built up.
			if( m_fDestroyTime > 0)
			{
			    checkTime += Time.deltaTime;
				if( checkTime > m_fDestroyTime )
				{
					Destroy(gameObject);
				}
			}
		}
	}
}
