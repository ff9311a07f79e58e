/*
 * Counts down through three sprites in real time when enabled, shrinking each from double scale,
 * then sets the time scale back to 1, reactivates the game UI buttons and disables itself.
 */
using UnityEngine;

public class CInGamePopupWaitResume : MonoBehaviour
{
	public tk2dSprite	m_CountTexture;

	float	mStartTime;
	float	mPassedTime;
	float	fOneSecond;

	int		_nCurNumber;

	Vector3		scaleVec		= Vector3.one;

	int[]		_validTexture	= { 225, 142, 205 }; // 3, 2, 1





	void OnEnable()
	{
		_nCurNumber		= 0;

		mPassedTime		= 0.0f;
		fOneSecond		= 0.0f;

		mStartTime		= Time.realtimeSinceStartup;

		m_CountTexture.SetSprite( _validTexture[_nCurNumber] );

		scaleVec.Set(2.0f, 2.0f, 1);
		m_CountTexture.transform.localScale = scaleVec;
	}

	void Update()
	{
		// Real time keeps counting while the time scale is paused; with mStartTime reset below,
		// this is the last frame's duration.
		mPassedTime = Time.realtimeSinceStartup - mStartTime;
		fOneSecond += mPassedTime;

		if( fOneSecond >= 1.0f )
		{
			++_nCurNumber;
			fOneSecond = 0.0f;

			if( _nCurNumber < _validTexture.Length )
			{
				m_CountTexture.SetSprite( _validTexture[_nCurNumber] );
			}

			scaleVec.Set(2.0f, 2.0f, 1);;
		}

		scaleVec.x -= fOneSecond * 0.05f;
		scaleVec.y -= fOneSecond * 0.05f;

		if( scaleVec.x < 0.0f )	scaleVec.x = 0.0f;
		if( scaleVec.y < 0.0f )	scaleVec.y = 0.0f;

		m_CountTexture.scale = scaleVec;

		if( _nCurNumber >= 3 )
		{
			Time.timeScale = 1.0f;

			CGameUI.Instance.ActivateButton();
			gameObject.SetActive(false);
		}

		mStartTime = Time.realtimeSinceStartup;
	}
}
