/*
 * Stage object placed at a fixed local position. After 6 s it slides its four part transforms for
 * about one second, then spawns enemy prefab 152 with its own z-order.
 */
using UnityEngine;
using System.Collections;

public class object_st5_mbossori : CEnemyBase
{
	public bool m_LoopValue;
	public int m_nAddZorder;
	public float m_fDestroyPosValue;
	public float m_fDestroyPosTopValue;
	public Transform m_Top;
	public Transform m_Left;
	public Transform m_Right;
	public Transform m_Bottom;

	private void Start ()
	{
		m_fDestroyPos = m_fDestroyPosValue;
		m_fDestroyPosTop = m_fDestroyPosTopValue;
		InitEnemy(m_LoopValue, m_nAddZorder, 0);
		m_Transform.localPosition = new Vector2(-0.00352602f, 69.19044f);
		StartCoroutine(Open());
	}
	
	private IEnumerator Open()
	{
		yield return new WaitForSeconds(6f);
		// Each offset is the part's distance from a fixed local coordinate. Moving by offset ×
		// deltaTime until the summed time passes 1 covers roughly that distance.
		float fTop = Mathf.Abs(-1.274605f - m_Top.localPosition.y);
		float fHorizon = Mathf.Abs(-3.971956f - m_Left.localPosition.x);
		float fBottom = Mathf.Abs(-2.075241f - m_Bottom.localPosition.y);
		float fTime = 0f;
		while (fTime <= 1f)
		{
			fTime += Time.deltaTime;
			m_Top.Translate(0f, fTop * Time.deltaTime, 0f);
			m_Left.Translate(-fHorizon * Time.deltaTime, 0f, 0f);
			m_Right.Translate(-fHorizon * Time.deltaTime, 0f, 0f);
			m_Bottom.Translate(0f, -fBottom * Time.deltaTime, 0f);
			// Waits about one frame, so each step uses that frame's deltaTime.
			yield return new WaitForSeconds(Time.deltaTime);
		}
		GameObject newObj = Instantiate(CAttachEnemyList.GetEnemyPrefab(152)) as GameObject;
		CEnemyBase newEnemyBase = newObj.GetComponent<CEnemyBase>();
		newEnemyBase.SetDefaultData(null, m_nZOrder, false, 0);
	}
}
