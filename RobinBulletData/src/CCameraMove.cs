/*
 * Each late frame, finds the Player-tagged object until one exists, then eases the camera toward
 * the player's x scaled by 0.266, at z -15, keeping the y it had at Start.
 */
using UnityEngine;

public class CCameraMove : MonoBehaviour {

	private Transform 			m_Transform;
	private Transform 			m_Player;
	private Vector3 			m_Position = Vector3.zero;

	private void Start() {
		m_Transform = transform;
		m_Position = m_Transform.position;
	}

	private void LateUpdate() {
		if(m_Player == null) {
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			if(player != null) {
				m_Player = player.transform;
			}
		}

		if(m_Player != null) {
			m_Position.x = m_Player.position.x * 0.266f;
			m_Position.z = -15.0f;
			// A Lerp factor of 3.5 × deltaTime closes about 6% of the remaining gap per frame at
			// 60 fps.
			m_Transform.position = Vector3.Lerp(m_Transform.position, m_Position, Time.deltaTime * 3.5f);
		}
	}
}
