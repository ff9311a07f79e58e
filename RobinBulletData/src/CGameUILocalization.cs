/*
 * On each enable, this looks up m_LocalizationKey with Localization.Get and logs the key with its
 * result. It then applies the result to whichever of a tk2dSprite, a tk2dTextMesh or a TextMesh
 * the object carries, using it as a sprite name for the sprite.
 */
using UnityEngine;

public class CGameUILocalization : MonoBehaviour {

	public string m_LocalizationKey;

	void OnEnable()
	{
		UniPlug.CUniPlug.DebugLog(m_LocalizationKey + ", " + Localization.Get(m_LocalizationKey));
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		if (sprite != null)
		{
			sprite.SetSprite(Localization.Get(m_LocalizationKey));
		}
		tk2dTextMesh text = gameObject.GetComponent<tk2dTextMesh>();
		if (text != null)
		{
			text.text = Localization.Get(m_LocalizationKey);
			// Commit rebuilds the tk2d text mesh so the new string appears.
			text.Commit();
		}
		TextMesh textMesh = gameObject.GetComponent<TextMesh>();
		if (textMesh != null)
		{
			textMesh.text = Localization.Get(m_LocalizationKey);
		}
	}
}
