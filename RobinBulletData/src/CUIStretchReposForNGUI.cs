/*
 * Computes shared screen-fit ratios for a 720x1280 portrait layout, which other components read.
 * Awake resets the statics, sets this object's scale to one, and then, when the screen differs,
 * multiplies its y position and its x and y scale.
 */
using UnityEngine;

[AddComponentMenu("BP2UI/CUIStretchReposForNGUI")]
[ExecuteInEditMode]
public class CUIStretchReposForNGUI : MonoBehaviour {

	public static Vector2 nativeSize = Vector2.zero;
	public static float zoomRatio = 1f;
	public static float screenRatio = 0f;
	public static float nativeRatio = 0f;
	public static float heightRatio = 1f;
	public static bool resize = false;
	public static bool reposy = false;

	void Awake() {
		nativeSize = Vector2.zero;
		zoomRatio = 1f;
		screenRatio = 0f;
		nativeRatio = 0f;
		heightRatio = 1f;
		resize = false;
		reposy = false;

		this.gameObject.transform.localScale = Vector3.one;

		if( nativeRatio == 0f )
		{
			Init();
		}
		
		if(reposy){
			Vector3 tempPos = this.gameObject.transform.localPosition;
			tempPos.y = tempPos.y * heightRatio;
			this.gameObject.transform.localPosition = tempPos;
		}
		
		if(resize){
			Vector3 tempScale = this.gameObject.transform.localScale;
			tempScale.x = tempScale.x * zoomRatio;
			tempScale.y = tempScale.y * zoomRatio;
			this.gameObject.transform.localScale = tempScale;
		}
	}

	/// <summary>
	/// Example: on a 1080x2160 screen, the native width at full height is 1215 and zoomRatio is
	/// about 0.889. screenRatio is 2.00 against 1.77, so heightRatio is 1.125. Both ratios are
	/// floored to hundredths so that near-equal aspects count as equal.
	/// </summary>
	public static void Init() {
		nativeSize.x = 720f;
		nativeSize.y = 1280f;

		float orginalRatio = Screen.height/nativeSize.y;
		float width_use = nativeSize.x*orginalRatio;
		zoomRatio = Screen.width / width_use;

		if(zoomRatio == 1f){
			resize = false;
		}else{
			resize = true;
		}

		screenRatio = (float)Screen.height/(float)Screen.width;
		screenRatio = (Mathf.Floor(screenRatio/0.01f))*0.01f;
		nativeRatio = nativeSize.y/nativeSize.x;
		nativeRatio = (Mathf.Floor(nativeRatio/0.01f))*0.01f;

		if( screenRatio != nativeRatio )
		{
			heightRatio = Screen.height/(Screen.height * zoomRatio);
			reposy = true;
		}
	}

}
