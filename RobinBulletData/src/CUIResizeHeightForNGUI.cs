/*
 * On Start, scales this object's local y scale by CUIStretchReposForNGUI.heightRatio once the
 * screen aspect differs from the native one. If nativeRatio is still zero, the shared ratios are
 * initialized first.
 */
using UnityEngine;


public class CUIResizeHeightForNGUI : MonoBehaviour {
	
	private bool resizey = true;
	
	void Start() {
		if( CUIStretchReposForNGUI.nativeRatio == 0f )
		{
			CUIStretchReposForNGUI.Init();
		}
		
		if(resizey){
			if( CUIStretchReposForNGUI.screenRatio != CUIStretchReposForNGUI.nativeRatio )
			{
				Vector3 tempScale = this.gameObject.transform.localScale;
				tempScale.y = tempScale.y * CUIStretchReposForNGUI.heightRatio;
				this.gameObject.transform.localScale = tempScale;
				resizey = false;
			}
		}
	}
}
