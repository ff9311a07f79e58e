using UnityEngine;

/// <summary>
/// One layer of a stage's ground, scrolled down at m_fSpeed units a second together with what stands on
/// it (its children). m_fRealPos is how far it has scrolled, in pixels of 100 to the unit.
/// </summary>
public class CGroundLayer : MonoBehaviour
{
	public float	m_fSpeed;
	public float	m_fRealPos;

	private Vector3	m_vecStartPos;

	void Awake()
	{
		m_vecStartPos = transform.localPosition;
	}

	/// <summary>
	/// Back to the start of the ground for a new round.
	/// </summary>
	public void ResetLayer()
	{
		m_fRealPos = 0f;
		transform.localPosition = m_vecStartPos;
	}

	void Update()
	{
		float fStep = m_fSpeed * Time.deltaTime;
		m_fRealPos += fStep * 100f;
		transform.Translate(0f, -fStep, 0f);
	}
}
