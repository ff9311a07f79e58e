/*
 * Shakes the camera briefly and then puts it back. Shake records the current pose and starts a
 * coroutine that, every 0.02 s, jitters position and rotation around that pose with shrinking
 * intensity. It then restores the pose.
 */
using UnityEngine;
using System.Collections;

public class CCameraShake : MonoBehaviour {

	private bool m_bShake;
	
	private float ShakeDecay;
	private float ShakeIntensity;
	private Vector3	OriginalPos;
	private Quaternion OriginalRot;
	
	private Transform m_Transform;

	void Start() {
		m_Transform = transform;
		m_bShake = false;
	}
	
	public void Shake() {
        OriginalPos = m_Transform.position;
        OriginalRot = m_Transform.rotation;
        // An intensity of 0.05 falling by 0.0015 per step gives 34 jitter steps, about 0.7 s at
        // 0.02 s each, before the restore.
        ShakeIntensity = .05f;
        ShakeDecay = .0015f;

        m_bShake = true;
		
		StartCoroutine(ShakeImp(0.02f));
    }

	IEnumerator ShakeImp(float delayTime) {
		while(m_bShake) {
			yield return new WaitForSeconds(delayTime);
			
			if (ShakeIntensity > 0) {
				transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
				transform.rotation = new Quaternion(OriginalRot.x + Random.Range(-ShakeIntensity, ShakeIntensity) * .1f,
								                    OriginalRot.y + Random.Range(-ShakeIntensity, ShakeIntensity) * .1f,
								                    OriginalRot.z + Random.Range(-ShakeIntensity, ShakeIntensity) * .1f,
								                    OriginalRot.w + Random.Range(-ShakeIntensity, ShakeIntensity) * .1f);
				ShakeIntensity -= ShakeDecay;
			} else if (m_bShake) {
				transform.position = OriginalPos;
				transform.rotation = OriginalRot;
				m_bShake = false;
			}
		}
	}
}
