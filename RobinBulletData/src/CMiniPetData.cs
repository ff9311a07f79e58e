/*
 * Serializable mini pet slot held in anti-cheat obscured fields. The values -1 and false mark an
 * empty slot, SetData fills it and marks it in use, and Reset empties it again.
 */
using UnityEngine;

[System.Serializable]
public class CMiniPetData  {
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_bUse;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_nMiniPetIndex;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_nMiniPetLevel;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_nMiniPetPositionIndex;

	public CMiniPetData() {
		m_bUse = false;
		m_nMiniPetIndex = -1;
		m_nMiniPetLevel = -1;
		m_nMiniPetPositionIndex = -1;
	}
	
	public void SetData(int nMiniPetIndex, int nMiniPetLevel, int nMiniPetPositionIndex) {
		m_bUse = true;
		m_nMiniPetIndex = nMiniPetIndex;
		m_nMiniPetLevel = nMiniPetLevel;
		m_nMiniPetPositionIndex = nMiniPetPositionIndex;
	}
	
	/// <summary>
	/// Must keep the same empty values as the constructor.
	/// </summary>
	public void Reset() {
		m_bUse = false;
		m_nMiniPetIndex = -1;
		m_nMiniPetLevel = -1;
		m_nMiniPetPositionIndex = -1;
	}
}
