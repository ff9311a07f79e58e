/*
 * On start, sizes the tk2d camera to the screen, scaled against a 720x1280 reference.
 */
using UnityEngine;

public class CSetupCamera : MonoBehaviour {
	void Start () 
	{
		float newOrthoSizeX = (float)720 / Screen.width;
		float newOrthoSizeY = (float)1280 / Screen.height;
		// Uses the larger ratio, so the axis with the smaller ratio of screen to reference decides
		// the size; 1080x2400 gives 0.667 and 0.533, so 0.667 is used.
		float newOrthoSize = (newOrthoSizeX > newOrthoSizeY) ? newOrthoSizeX : newOrthoSizeY;

		tk2dCamera tk2dCamera = GetComponent<tk2dCamera>();
		tk2dCamera.CameraSettings.orthographicSize = newOrthoSize;
	}
}
