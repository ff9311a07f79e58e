// Stand-in for tk2dSpriteAnimationClip and tk2dSpriteAnimationFrame (2D Toolkit), for running the game's scripts outside Unity.

/// <summary>A named run of frames played at fps, looping or once.</summary>
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once,
	}

	public string name = string.Empty;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[] { new tk2dSpriteAnimationFrame() };
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;

	/// <summary>The stand-in for a clip asset that is not here: one frame, played once.</summary>
	internal static tk2dSpriteAnimationClip Blank(string name)
	{
		return new tk2dSpriteAnimationClip { name = name, wrapMode = WrapMode.Once };
	}
}

public class tk2dSpriteAnimationFrame
{
}
