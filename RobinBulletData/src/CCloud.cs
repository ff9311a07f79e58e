/*
 * Scrolls a row of clouds to the right and recycles them. Every 6.4 units of travel, the next
 * cloud in turn moves one width left of the cloud moved before it.
 */
using UnityEngine;

public class CCloud : MonoBehaviour {

	public Transform[] m_Cloud;
	
	private Transform m_Transform;
	private tk2dSprite[] m_CloudSprite;

	private int currentPos;
	private int lastPos;
	private float time;
	public float checkPos;
	private float checkValue = 6.4F;	// rb_backdrop의 x축 사이즈.
	
	private Vector3 pos = Vector3.zero;
	private Vector3 posCloud = Vector3.zero;
	
	private void Start() {
		m_Transform = transform;
		currentPos = 0;
		lastPos = (m_Cloud.Length - 1);
	}
	
	private void Update() {
		time = Time.deltaTime * 0.2f;
		
		pos.Set(time, 0, 0);
		checkPos += time;
		
		if(checkPos > checkValue) {
			checkPos = 0f;
			
			// With three clouds, the first wrap places cloud 0 at 6.4 left of cloud 2, and the
			// next places cloud 1 at 6.4 left of cloud 0.
			posCloud = m_Cloud[lastPos].position;
			posCloud.x -= checkValue;
			m_Cloud[currentPos].position = posCloud;
			
			lastPos = currentPos;
			currentPos++;
			currentPos %= m_Cloud.Length;
		}
		
		m_Transform.position += pos;
	}
}
