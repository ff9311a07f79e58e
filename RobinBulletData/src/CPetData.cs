/*
 * Serializable pet record held in anti-cheat obscured fields. The constructor leaves every index
 * and level at -1 and every flag false, and SetData fills them in.
 */
using UnityEngine;

[System.Serializable]
public class CPetData {
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_bDefault;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_bHave;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool m_bUse;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_nPetIndex;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_nPetLevel;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_nPetShotLevel;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_nPetLaserLevel;

	public CPetData() {
		m_bDefault = false;
		m_bHave = false;
		m_bUse = false;
		m_nPetIndex = -1;
		m_nPetLevel = -1;
		m_nPetShotLevel = -1;
		m_nPetLaserLevel = -1;
	}
	
	public void SetData(bool bDefault, bool bHave, int nPetIndex, int nPetLevel, int nPetShotLevel, int nPetLaserLevel) {
		m_bDefault = bDefault;
		m_bHave = bHave;
		// SetData always clears the in-use flag, so a pet has to be marked as used separately
		// after its data is loaded.
		m_bUse = false;
		m_nPetIndex = nPetIndex;
		m_nPetLevel = nPetLevel;
		m_nPetShotLevel = nPetShotLevel;
		m_nPetLaserLevel = nPetLaserLevel;
	}
}
