/*
 * Tints a fighter's skill effect sprite by a level taken from its character's shield count,
 * clamped to the five-entry color tables. SetLevel lowers the level at most once per half second,
 * recoloring while it stays above zero and stopping the skill at zero.
 */
using System.Collections;
using UnityEngine;

public class CMaiSkillEffect : MonoBehaviour
{
	public CFighter m_Fighter;

	tk2dSpriteAnimator	m_Sprite;

	Color	EyeColor;

	float[]	r = { 1.0f, 1.0f, 0.0f, 0.0f, 1.0f };
	float[]	g = { 0.0f, 0.0f, 1.0f, 1.0f, 1.0f };
	float[]	b = { 0.0f, 1.0f, 1.0f, 0.0f, 0.0f };

	int	Level;

	bool	CheckLevel = false;

	public void SetLevel()
	{
		if( CheckLevel == false )
		{
			CheckLevel = true;
			StartCoroutine( CheckTime() );
			
			--Level;
			
			if( Level > 0 )
			{
				int index = Level;
				if( Level > 5 ) index = 5;
				
				EyeColor.r = r[index-1];
				EyeColor.g = g[index-1];
				EyeColor.b = b[index-1];
				
				m_Sprite.Sprite.color = EyeColor;
			}
			else
			{
				m_Fighter.m_Character.SkillStop();
			}
		}
	}
	
	IEnumerator CheckTime()
	{
		yield return new WaitForSeconds(0.5f);
		
		 CheckLevel = false;
	}

	void Start()
	{
		m_Sprite = GetComponent<tk2dSpriteAnimator>();

		EyeColor.a = 1.0f;
		
		m_Sprite.Sprite.color = EyeColor;
	}

	void OnEnable()
	{
		if( m_Sprite == null )
			m_Sprite = GetComponent<tk2dSpriteAnimator>();

		Level = m_Fighter.m_Character.m_nShieldCount;

		// Levels above 5 share the last color; for example, level 7 uses index 5, so entry 4 gives
		// r 1, g 1, b 0.
		int index = Level;
		if( Level > 5 ) index = 5;

		EyeColor.r = r[index-1];
		EyeColor.g = g[index-1];
		EyeColor.b = b[index-1];
		
		m_Sprite.Sprite.color = EyeColor;

		CheckLevel = false;
	}
}
