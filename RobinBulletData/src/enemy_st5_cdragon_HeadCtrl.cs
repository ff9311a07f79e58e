/*
 * Makes a dragon head look toward the player by faking a turn with its sprite parts. Update clamps
 * the head-to-player angle and turns it into a signed turn value. It shifts the first four parts
 * sideways by shrinking amounts, picks frames by the size of the turn and mirrors the parts when
 * the turn is negative. Deactive freezes the head: it dims and recenters every part, disables part
 * 0's collider and turns the component off so Update stops.
 */
using UnityEngine;

public class enemy_st5_cdragon_HeadCtrl : MonoBehaviour 
{
	public tk2dSpriteAnimator[] m_Parts;
	
	public Transform m_Player = null;
	public Transform m_HeadTransform = null;
	
	Vector3 m_vecDir;
	Vector3 m_vecPartPosition;
	
	Color m_Color = new Color(0.15f, 0.15f, 0.15f, 1.0f);
	
	void Start()
	{
		// Needs an object tagged Player when the head starts; any Inspector value is replaced.
		m_Player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	public void Deactive()
	{
		m_Parts[0].collider2D.enabled = false;

		for( int i = 0; i < m_Parts.Length; i++ )
		{
			m_Parts[i].Sprite.color = m_Color;
			
			m_vecPartPosition.y = m_Parts[i].transform.localPosition.y;
			m_vecPartPosition.x = 0;
			
			m_Parts[i].transform.localPosition = m_vecPartPosition;
		}

		StopAllCoroutines();
		
		enabled = false;
	}
	
	void Update()
	{
		m_vecDir = m_Player.position - m_HeadTransform.position;
		// With the angle clamped to 135–225 degrees, fRotateY spans about -32.85 to 32.85; an
		// angle of 135 gives 32.85.
		float fAngle = Mathf.Clamp(CUtil.Angle(m_vecDir), 135.0f, 225.0f);

		float fRotateY = (180.0f-fAngle) * 0.73f;
		
		m_vecPartPosition.y = m_Parts[0].transform.localPosition.y;
		// The shrinking factors give a parallax effect: at 32.85, part 0 shifts 0.624 and part 3
		// only 0.099.
		m_vecPartPosition.x = fRotateY * 0.019f;
		m_Parts[0].transform.localPosition = m_vecPartPosition;
		
		m_vecPartPosition.y  = m_Parts[1].transform.localPosition.y;
		m_vecPartPosition.x = fRotateY * 0.009f;
		m_Parts[1].transform.localPosition = m_vecPartPosition;

		m_vecPartPosition.y  = m_Parts[2].transform.localPosition.y;
		m_vecPartPosition.x = fRotateY * 0.006f;
		m_Parts[2].transform.localPosition = m_vecPartPosition;
		
		m_vecPartPosition.y  = m_Parts[3].transform.localPosition.y;
		m_vecPartPosition.x = fRotateY * 0.003f;
		m_Parts[3].transform.localPosition = m_vecPartPosition;
		
		// Frames follow the size of the turn: 32.85 sets part 0 to frame 32 and part 4 to frame
		// 29; part 4 is never moved or mirrored.
		float fScale = Mathf.Abs(fRotateY);
		
		m_Parts[0].SetFrame((int)fScale);
		m_Parts[4].SetFrame((int)(fScale * 0.9f));
		m_Parts[1].SetFrame((int)(fScale * 0.6f));
		m_Parts[2].SetFrame((int)(fScale * 0.3f));
		m_Parts[3].SetFrame((int)(fScale * 0.3f));
		
		// A negative turn flips the four moved parts around Y, so one set of frames covers both
		// directions.
		if (fRotateY < 0)
		{
			m_Parts[0].transform.rotation = Quaternion.Euler(0, 180.0f, 0);
			m_Parts[1].transform.rotation = Quaternion.Euler(0, 180.0f, 0);
			m_Parts[2].transform.rotation = Quaternion.Euler(0, 180.0f, 0);
			m_Parts[3].transform.rotation = Quaternion.Euler(0, 180.0f, 0);
		}
		else
		{
			m_Parts[0].transform.rotation = Quaternion.Euler(0, 0, 0);
			m_Parts[1].transform.rotation = Quaternion.Euler(0, 0, 0);
			m_Parts[2].transform.rotation = Quaternion.Euler(0, 0, 0);
			m_Parts[3].transform.rotation = Quaternion.Euler(0, 0, 0);
		}
	}
}
