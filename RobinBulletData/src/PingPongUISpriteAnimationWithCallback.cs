using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// This tweener generates spr-based animations via code, without using an animation clip.
/// NOTE: As of NGUI 3.5, "Scale Horizontal" and "Scale Vertical" should be used on the sprite instead of changing the sprite directly.
/// </summary>

[ExecuteInEditMode]
public class PingPongUISpriteAnimationWithCallback : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Whether the animation will loop.
    /// </summary>

    public bool mPingPong = false;
    /// <summary>
    /// Without ping-pong the animation stops after the last frame regardless of loop; loop is read
    /// only in ping-pong mode.
    /// </summary>
    public bool mLoop = false;

    protected UISprite mSprite;
    protected float mDelta;
    public int mIndex;

    public Action<GameObject> AnimationComplete = null;

    public int mFPS = 30;
    public string mPrefix = string.Empty;
    public bool mSnap = true;

    protected bool mActive = true;
    protected List<string> mSpriteNames = new List<string>();
    int mDir = 1;

    /// <summary>
    /// How many sprites are present in the atlas with names containing the specified "Name Prefix" value.
    /// </summary>

    public int frames { get { return mSpriteNames.Count; } }

    /// <summary>
    /// Animation framerate.
    /// </summary>

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

    /// <summary>
    /// Set the sprite name prefix used to filter sprites from the atlas and use them in the animation, for example, "idle".
    /// </summary>

    public string namePrefix
    {
        get
        {
            return mPrefix;
        }
        set
        {
            if (mPrefix != value)
            {
                mPrefix = value;
                RebuildSpriteList();
                mIndex = Mathf.Max(0, Mathf.Min(mIndex, mSpriteNames.Count - 1));
            }
        }
    }

    /// <summary>
    /// Is the animation playing?
    /// </summary>

    public bool loop { get { return mLoop; } set { mLoop = value; } }
    public bool isPlaying { get { return mActive; } }

    protected virtual void Start() { RebuildSpriteList(); }

    protected virtual void Update()
    {
        // One frame or fewer gives nothing to animate, and frames advance only in play mode.
        if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
        {
            mDelta += RealTime.deltaTime;
            float rate = 1f / mFPS;
            if (rate < mDelta)
            {
                // Subtracting one frame period keeps leftover time; at 30 fps the period is about
                // 0.033 s.
                mDelta = (rate > 0f) ? mDelta - rate : 0f;
                if (!mPingPong)
                {
                    // Reaching the end stops the animation, fires the callback once, and leaves
                    // the last frame displayed.
                    if (++mIndex >= mSpriteNames.Count)
                    {
                        mActive = false;
                        if (!mActive && AnimationComplete != null)
                        {
                            AnimationComplete(gameObject);
                        }
                    }
                }
                else
                {
                    // Direction turns at each end; a full cycle at the start re-arms only if loop
                    // is set.
                    if (mDir == 1 && mIndex >= mSpriteNames.Count - 1)
                    {
                        mDir = -1;
                    }
                    else if (mDir == -1 && mIndex <= 0)
                    {
                        mDir = 1;
                        mActive = loop;
                        if (!mActive && AnimationComplete != null)
                        {
                            AnimationComplete(gameObject);
                        }
                    }
                    // After turning, the index steps away from the end, so the end frames are not
                    // repeated.
                    mIndex += mDir;
                }

                // Once stopped, the index is not used, so an index past the end is never read.
                if (mActive)
                {
                    mSprite.spriteName = mSpriteNames[mIndex];
                    if (mSnap) mSprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Rebuild the sprite list first thing.
    /// </summary>

    public void RebuildSpriteList()
    {
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            List<UISpriteData> sprites = mSprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UISpriteData sprite = sprites[i];

                // An empty prefix takes every atlas sprite; names are sorted so frame order
                // follows ordinal name order.
                if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
                {
                    mSpriteNames.Add(sprite.name);
                }
            }
            mSpriteNames.Sort();
        }
    }

    /// <summary>
    /// Restarts from frame 0 in the forward direction; Start or RebuildSpriteList must have filled
    /// the sprite list for a frame to be shown.
    /// </summary>
    public void Reset()
    {
        mActive = true;
        mIndex = 0;
        mDir = 1;

        if (mSprite != null && mSpriteNames.Count > 0)
        {
            mSprite.spriteName = mSpriteNames[mIndex];
            if (mSnap) mSprite.MakePixelPerfect();
        }
    }

}
