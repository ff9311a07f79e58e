/*
 * Turns the object about its Z axis by minus speed degrees per second, and skips frames with zero
 * delta, such as while time is paused.
 */
using UnityEngine;

public class CGameUIRotation : MonoBehaviour {

	public float speed = 0f;
	Transform m_Transform;

	void Start () {
		m_Transform = transform;
	}
	
	void Update () {
		if(Time.deltaTime == 0f) {
			return;
		}
		m_Transform.Rotate(0, 0, -Time.deltaTime * speed);
	}
}
