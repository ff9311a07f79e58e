// Stand-in for NGUI's UIProgressBar and UISlider (Tasharen NGUI), for running the game's scripts outside Unity.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	private float m_value = 1f;

	/// <summary>Kept between 0 and 1.</summary>
	public float value
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}

	public float alpha = 1f;

	public void ForceUpdate()
	{
	}
}

public class UISlider : UIProgressBar
{
}
