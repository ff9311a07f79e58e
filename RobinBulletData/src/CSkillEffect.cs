/*
 * Hides its own game object m_bWaitTime seconds after each enable, using a coroutine started in
 * OnEnable.
 */
using System.Collections;
using UnityEngine;

public class CSkillEffect : MonoBehaviour
{
	public float	m_bWaitTime;



	void OnEnable()
	{
		StartCoroutine(CheckEffect());
	}
	IEnumerator CheckEffect()
	{
		yield return new WaitForSeconds(m_bWaitTime);

		if( gameObject.activeSelf == true)
		{
			this.gameObject.SetActive(false);
		}
	}
}
