using UnityEngine;

/// <summary>
/// The scene's place where the lottery boxes open, with their particles and the effect of a newly pulled
/// mini pet. current is the one in the scene.
/// </summary>
public class CBoxPos : MonoBehaviour
{
	public static CBoxPos current;

	public GameObject Gold_Particle;
	public GameObject Silver_Particle;
	public GameObject Pull_New;

	void Awake()
	{
		current = this;
	}

	void OnDestroy()
	{
		if (current == this)
		{
			current = null;
		}
	}

	public void Pull_New_Start()
	{
		Pull_New.SetActive(true);
	}

	public void Pull_New_End()
	{
		Pull_New.SetActive(false);
	}
}
