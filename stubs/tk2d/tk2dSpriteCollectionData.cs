// Stand-in for tk2dSpriteCollectionData, tk2dSpriteDefinition and tk2dSpriteCollectionSize (2D Toolkit), for running the game's scripts outside Unity.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The sprites of a collection; the textures they are cut from are engine assets, not kept here.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();
	/// <summary>Lets go of the textures (none are kept here); the definitions stay.</summary>
	public void UnloadTextures()
	{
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
