// Stand-in for tk2dSpriteAnimator (2D Toolkit), for running the game's scripts outside Unity.
using System;
using UnityEngine;

/// <summary>
/// Plays the clips of its Library: the frame advances with game time at ClipFps; a looping clip wraps, a
/// clip played once stops on its last frame and calls AnimationCompleted. The library is an engine asset:
/// a clip it lacks is played as a blank one-frame clip of that name, once, at 30 fps.
/// </summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	/// <summary>Never called here: frame events are set in the clip assets, which are not here.</summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	private tk2dSpriteAnimationClip m_clip;
	private tk2dBaseSprite m_sprite;
	private float m_clipTime;
	private int m_frame;
	private bool m_playing;

	public float ClipFps { get; set; }

	/// <summary>The sprite it animates; an animated sprite always carries one, so one is added if missing.</summary>
	public tk2dBaseSprite Sprite
	{
		get
		{
			if (m_sprite == null)
			{
				m_sprite = GetComponent<tk2dBaseSprite>() ?? gameObject.AddComponent<tk2dSprite>();
			}
			return m_sprite;
		}
	}

	public tk2dSpriteAnimationClip DefaultClip
	{
		get
		{
			return Library != null && Library.clips.Length > 0 ? Library.clips[0] : tk2dSpriteAnimationClip.Blank(string.Empty);
		}
	}

	/// <summary>Replays the current clip, or the default clip when none was played.</summary>
	public void Play()
	{
		Play(m_clip ?? DefaultClip);
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = Library != null ? Library.GetClipByName(name) : null;
		Play(clip ?? tk2dSpriteAnimationClip.Blank(name));
	}

	public void Play(tk2dSpriteAnimationClip clip)
	{
		m_clip = clip;
		ClipFps = clip.fps;
		m_playing = true;
		EnterFrame(0);
	}

	public void PlayFromFrame(int frame)
	{
		Play();
		EnterFrame(frame);
	}

	public void Stop()
	{
		m_playing = false;
	}

	public void SetFrame(int currFrame)
	{
		if (m_clip == null)
		{
			m_clip = DefaultClip;
		}
		EnterFrame(currFrame);
	}

	/// <summary>Advances the playing clip by deltaTime seconds.</summary>
	public void UpdateAnimation(float deltaTime)
	{
		if (!m_playing)
		{
			return;
		}
		m_clipTime += deltaTime * ClipFps;
		int frame = (int)m_clipTime;
		int count = m_clip.frames.Length;
		if (m_clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Loop)
		{
			if (frame != m_frame)
			{
				EnterFrame(frame % count, m_clipTime % count);
			}
		}
		else if (frame >= count)
		{
			m_frame = count - 1;
			m_playing = false;
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this, m_clip);
			}
		}
		else if (frame != m_frame)
		{
			EnterFrame(frame, m_clipTime);
		}
	}

	private void Update()
	{
		UpdateAnimation(Time.deltaTime);
	}

	private void EnterFrame(int frame)
	{
		EnterFrame(frame, frame);
	}

	private void EnterFrame(int frame, float clipTime)
	{
		m_frame = Mathf.Clamp(frame, 0, m_clip.frames.Length - 1);
		m_clipTime = Math.Max(clipTime, m_frame);
	}
}
