// Stand-in for tk2dSpriteCollectionData, tk2dSpriteDefinition and tk2dSpriteCollectionSize (2D Toolkit), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The sprites of a collection and the textures they are cut from.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();
	public Texture[] textures = new Texture[0];

	/// <summary>Lets go of the textures; the definitions stay.</summary>
	public void UnloadTextures()
	{
		textures = new Texture[0];
	}
}

public class tk2dSpriteDefinition
{
	public string name = string.Empty;
	/// <summary>Size in world units.</summary>
	public Vector3 size;
}

public class tk2dSpriteCollectionSize
{
	public float pixelsPerMeter;

	public static tk2dSpriteCollectionSize Default()
	{
		return new tk2dSpriteCollectionSize { pixelsPerMeter = 100f };
	}
}
