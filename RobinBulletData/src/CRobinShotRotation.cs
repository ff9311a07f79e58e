/*
 * Spins the target about its z axis at 2000 degrees per second, skipping zero-delta frames.
 */
using UnityEngine;

public class CRobinShotRotation : MonoBehaviour 
{
	public Transform			m_TargetTransform;

	void Start()
	{
	}

	void Update() 
	{
		if(Time.deltaTime == 0) return;
		
		m_TargetTransform.Rotate(0.0f, 0.0f, Time.deltaTime * 2000.0f);
	}
}
