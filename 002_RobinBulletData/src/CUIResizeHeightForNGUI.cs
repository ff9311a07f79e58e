using UnityEngine;


public class CUIResizeHeightForNGUI : MonoBehaviour {
	
	private bool resizey = true;
	
	void Start() {
		// Init is run lazily here if no stretch component has set up the shared ratios yet.
		if( CUIStretchReposForNGUI.nativeRatio == 0f )
		{
			CUIStretchReposForNGUI.Init();
		}
		
		if(resizey){
			// Only the y scale is multiplied by heightRatio, and only once, when the screen aspect
			// differs from the design aspect.
			if( CUIStretchReposForNGUI.screenRatio != CUIStretchReposForNGUI.nativeRatio )
			{
				Vector3 tempPos = this.gameObject.transform.localScale;
				tempPos.y = tempPos.y * CUIStretchReposForNGUI.heightRatio;
				this.gameObject.transform.localScale = tempPos;
				resizey = false;
			}
		}
	}
}
