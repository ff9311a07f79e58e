/*
 * On Start, scales this object's local y position by CUIStretchReposForNGUI.heightRatio once the
 * screen aspect differs from the native one. If nativeRatio is still zero, the shared ratios are
 * initialized first.
 */
using UnityEngine;


public class CUIReposForNGUI : MonoBehaviour {

	private bool reposy = true;

	void Start() {
		if( CUIStretchReposForNGUI.nativeRatio == 0f )
		{
			CUIStretchReposForNGUI.Init();
		}
		
		if(reposy){
			if( CUIStretchReposForNGUI.screenRatio != CUIStretchReposForNGUI.nativeRatio )
			{
				Vector3 tempPos = this.gameObject.transform.localPosition;
				tempPos.y = tempPos.y * CUIStretchReposForNGUI.heightRatio;
				this.gameObject.transform.localPosition = tempPos;
				reposy = false;
			}
		}
	}
}
