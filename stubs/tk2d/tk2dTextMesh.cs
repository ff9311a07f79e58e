// Stand-in for tk2dTextMesh (2D Toolkit), for running the game's scripts outside Unity.
using UnityEngine;

/// <summary>Holds text and colour; nothing is drawn, so Commit (which builds the mesh) has nothing to do.</summary>
public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = string.Empty;
	public Color color { get; set; } = Color.white;

	public void Commit()
	{
	}
}
