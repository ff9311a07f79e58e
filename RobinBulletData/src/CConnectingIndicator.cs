/*
 * A single reference-counted spinner overlay. Every Show overload except ShowSameRef adds one
 * reference. Only the change from zero to one activates the anchor and starts the LoadingAni
 * coroutine. Hide removes one reference and turns the overlay off only when none are left, while
 * HideAll clears them at once. The title, message and countdown arguments are not used by any of
 * the overloads.
 */
using System.Collections;
using UnityEngine;

public class CConnectingIndicator : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last indicator to wake up is the one other code reaches.
	/// </summary>
	public static CConnectingIndicator Instance;

	public GameObject Anchor_Centor;

	public GameObject Indicator;

	private int referenceCount;

	public bool bShow;

	public void Awake()
	{
		CConnectingIndicator.Instance = this;
		this.Anchor_Centor.SetActive(false);
	}

	public void Show()
	{
		this.Show("통신중", Localization.Get("DATA_LOADING_WAIT_A_MINUTE"));
	}

	public void Show(float alpha)
	{
		// The alpha is applied on every call, even when the overlay is already showing. Hide
		// resets it to 1 when the count reaches zero, but HideAll leaves it as it is.
		base.transform.Find("Anchor_Center/Background").GetComponent<UISprite>().alpha = alpha;
		this.referenceCount++;
		if (this.referenceCount == 1)
		{
			this.Anchor_Centor.SetActive(true);
			this.Indicator.SetActive(true);
			this.bShow = true;
			base.StartCoroutine("LoadingAni");
		}
	}

	public void Show(string title, string msg)
	{
		this.referenceCount++;
		if (this.referenceCount == 1)
		{
			this.Anchor_Centor.SetActive(true);
			this.Indicator.SetActive(true);
			this.bShow = true;
			base.StartCoroutine("LoadingAni");
		}
	}

	/// <summary>
	/// Adds no reference when the overlay is already showing. One Hide therefore closes an overlay
	/// opened this way from zero.
	/// </summary>
	public void ShowSameRef(string title, string msg)
	{
		if (this.referenceCount == 0)
		{
			this.referenceCount = 1;
			this.Anchor_Centor.SetActive(true);
			this.Indicator.SetActive(true);
			this.bShow = true;
			base.StartCoroutine("LoadingAni");
		}
	}

	public void Show(string msg)
	{
		this.referenceCount++;
		if (this.referenceCount == 1)
		{
			this.Anchor_Centor.SetActive(true);
			this.Indicator.SetActive(true);
			this.bShow = true;
			base.StartCoroutine("LoadingAni");
		}
	}

	public void Show(string title, string msg, int countdown)
	{
		this.referenceCount++;
		if (this.referenceCount == 1)
		{
			this.Anchor_Centor.SetActive(true);
			this.Indicator.SetActive(true);
			this.bShow = true;
			base.StartCoroutine("LoadingAni");
		}
	}

	public void Hide()
	{
		this.referenceCount--;
		// Extra Hide calls clamp the count at zero rather than letting it go negative.
		if (this.referenceCount <= 0)
		{
			this.referenceCount = 0;
			this.Anchor_Centor.SetActive(false);
			this.Indicator.SetActive(false);
			this.bShow = false;
			base.StopCoroutine("LoadingAni");
			base.transform.Find("Anchor_Center/Background").GetComponent<UISprite>().alpha = 1f;
		}
	}

	public void HideAll()
	{
		this.referenceCount = 0;
		this.Anchor_Centor.SetActive(false);
		this.Indicator.SetActive(false);
		this.bShow = false;
		base.StopCoroutine("LoadingAni");
	}

	private IEnumerator LoadingAni()
	{
		// The delay is one thirtieth of a second and each step turns 30 degrees, so one full turn
		// takes 12 steps, about 0.4 seconds. The loop ends once bShow is false.
		float delay = 0.033333335f;
		float rot = 0f;
		while (this.bShow)
		{
			rot += 30f;
			this.Indicator.transform.rotation = Quaternion.Euler(0f, 0f, -rot);
			yield return new WaitForSeconds(delay);
		}
		yield break;
	}
}
