// Stand-in for tk2dCamera and tk2dCameraSettings (2D Toolkit), for running the game's scripts outside Unity.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraSettings CameraSettings = new tk2dCameraSettings();
}

public class tk2dCameraSettings
{
	public float orthographicSize = 1f;
}
