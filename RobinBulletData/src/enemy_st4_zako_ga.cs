/*
 * Spawns a small enemy that waits 1.5 seconds, grows from zero scale while its glow fades in, and
 * then orbits a center point that drifts upward and sideways. Start picks a random radius, drift,
 * speed and spin direction. Update handles the delay and the grow-in, then calls MoveForward
 * before MoveCircle each frame.
 */
using UnityEngine;

public class enemy_st4_zako_ga : CEnemyBase
{
	public tk2dSpriteAnimator m_Sprite = null;
	public tk2dSprite m_GlowSprite;
	float m_fScale = 0;
	float m_fCheckTime = 0;
	
	Color m_ColorGlow = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	
	Vector3 m_vecCenter = Vector3.zero;
	Vector3 m_vecZakoScale = Vector3.zero;
	Vector3 m_vecPos;
	
	private float m_fRadius = 0;
	private float m_fAngle = 0;
	private float m_fVAngle = 0;
	private float m_fVRadius = 0;
	private float m_fSpeed = 0;
	private float m_fDirection = 0;

	void Start ()
	{
		m_nFlyLayerID = 1;
		
		InitEnemy(false, 20, 0);
		
		// Disconnect from Parent ( maxi screen )	
		m_Transform.parent = null;
		
		m_vecCenter = m_Transform.position;
		
		m_fRadius = Random.Range(0.2f, 0.4f);
		m_fDirection = Random.Range(-0.1f, 0.1f);
		m_fSpeed = Random.Range(0.13f, 0.2f);
		
		if(Random.Range(0, 2) == 0)
		{
			m_fVAngle = 1.0f;
		}
		else
		{
			m_fVAngle = -1.0f;
		}
		
		// m_vecZakoScale is still zero here, so the enemy starts invisible.
		m_Transform.localScale = m_vecZakoScale;
		
		m_ColorGlow = m_GlowSprite.color;
		m_ColorGlow.a = 0.0f;
		m_GlowSprite.color = m_ColorGlow;
		
		m_Sprite.Play("zako_ga_idle");
	}
	
	void Update ()
	{
		if( m_fCheckTime < 1.5f )
		{
			m_fCheckTime += Time.deltaTime;
			return;
		}
		
		if(m_fScale < 1.0f)
		{
			// Scale grows by 0.7 per second, so full size takes about 1.43 s; glow alpha follows
			// at a third of the scale and ends near 0.33.
			m_fScale += (Time.deltaTime * 0.7f);
			m_vecZakoScale.Set(m_fScale, m_fScale, 1.0f);

			m_ColorGlow.a = m_fScale/3.0f;
			m_GlowSprite.color = m_ColorGlow;
			
			m_Transform.localScale = m_vecZakoScale;
		}

		MoveForward(); 
		MoveCircle();
	}
	
	void MoveCircle()
	{
		float fAngle = Mathf.Deg2Rad * m_fAngle;
		
		m_vecPos.x = m_vecCenter.x + (m_fRadius * Mathf.Cos(fAngle));
		m_vecPos.y = m_vecCenter.y + (m_fRadius * Mathf.Sin(fAngle));
		
		m_Transform.position = m_vecPos;
		
		m_fRadius += (m_fVRadius * Time.deltaTime);
		// The angle moves one degree per frame in m_fVAngle's direction, so orbit speed depends on
		// frame rate, while the drift uses Time.deltaTime.
		m_fAngle += m_fVAngle;
	}
	
	void MoveForward()
	{
		m_vecCenter.x += (Time.deltaTime * m_fDirection);
		m_vecCenter.y += (Time.deltaTime * m_fSpeed);
	}
}
