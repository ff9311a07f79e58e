// Stand-in for tk2dSpriteAnimation (2D Toolkit), for running the game's scripts outside Unity.
using UnityEngine;

/// <summary>A library of animation clips.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			if (clip.name == name)
			{
				return clip;
			}
		}
		return null;
	}
}
