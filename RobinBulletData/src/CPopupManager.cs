using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the open popups, topmost last. It lives in the scene (a new one is made on first use), runs
/// coroutines for the popups, which are not MonoBehaviours, and calls each open popup's OnUpdate every frame.
/// The screens pass the back key on through HideTop.
/// </summary>
public class CPopupManager : MonoBehaviour
{
	/// <summary>
	/// A popup window made from a prefab under the manager. Hide only deactivates the window, so a popup can
	/// be shown again.
	/// </summary>
	public class CPopupBase
	{
		public static class TYPE
		{
			public const int INTRO_MAIN = 1;
			public const int INTRO_FRIEND = 2;
		}

		public static class MODE
		{
			public const int SOCIAL_MODE_CONNECT = 2;
		}

		public GameObject m_goWindow;
		public Transform thisTransform;

		/// <summary>Lets the back key (HideTop) close this popup while it is on top.</summary>
		public bool backToClose;

		public Action<CPopupBase> OnShow;
		public Action<CPopupBase> OnHide;

		public GameObject popup
		{
			get { return m_goWindow; }
		}

		/// <summary>The network client, for the data the popups show.</summary>
		protected BP2Net mNetworkUtil
		{
			get { return BP2Net.Instance; }
		}

		/// <summary>
		/// Creates the hidden window from the prefab at prefabPath under Resources, then runs onInit.
		/// </summary>
		protected void Init(string prefabPath)
		{
			m_goWindow = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabPath));
			thisTransform = m_goWindow.transform;
			thisTransform.parent = CPopupManager.Instance.transform;
			thisTransform.localPosition = Vector3.zero;
			thisTransform.localScale = Vector3.one;
			m_goWindow.SetActive(false);
			onInit();
		}

		protected virtual void onInit()
		{
		}

		protected virtual void onShow()
		{
		}

		protected virtual void onHide()
		{
		}

		public virtual void OnUpdate()
		{
		}

		public virtual void onClickBtnClose()
		{
			Hide();
		}

		/// <summary>Puts the popup on top (again, if it is already open) and shows its window.</summary>
		public virtual void Show()
		{
			CPopupManager.Instance.m_popups.Remove(this);
			CPopupManager.Instance.m_popups.Add(this);
			m_goWindow.SetActive(true);
			onPlayAnimation();
			onShow();
			if (OnShow != null)
			{
				OnShow(this);
			}
		}

		/// <summary>Takes an open popup off the stack and hides its window; does nothing if it is not open.</summary>
		public virtual void Hide()
		{
			if (!CPopupManager.Instance.m_popups.Remove(this))
			{
				return;
			}
			m_goWindow.SetActive(false);
			onHide();
			if (OnHide != null)
			{
				OnHide(this);
			}
		}

		/// <summary>Plays the window's tweens from their start.</summary>
		protected void onPlayAnimation()
		{
			foreach (UITweener tweener in m_goWindow.GetComponents<UITweener>())
			{
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}

		/// <summary>The object at path ('/' or ':' between names) below the window, or null.</summary>
		protected GameObject FindObject(string path)
		{
			return UniPlug.CUniPlug.FindObject(path, m_goWindow);
		}

		protected GameObject FindObject(string path, GameObject parent)
		{
			return UniPlug.CUniPlug.FindObject(path, parent);
		}
	}

	private static CPopupManager _instance;

	private List<CPopupBase> m_popups = new List<CPopupBase>();

	/// <summary>The scene's manager; made on first use in a scene.</summary>
	public static CPopupManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (CPopupManager)FindObjectOfType(typeof(CPopupManager));
				if (_instance == null)
				{
					_instance = new GameObject("PopupManager").AddComponent<CPopupManager>();
				}
			}
			return _instance;
		}
	}

	private void Update()
	{
		foreach (CPopupBase popup in m_popups.ToArray())
		{
			popup.OnUpdate();
		}
	}

	public int popupCount()
	{
		return m_popups.Count;
	}

	/// <summary>Closes the top popup if it lets the back key close it. False when nothing was closed.</summary>
	public bool HideTop()
	{
		if (m_popups.Count == 0 || !m_popups[m_popups.Count - 1].backToClose)
		{
			return false;
		}
		m_popups[m_popups.Count - 1].Hide();
		return true;
	}

	/// <summary>Removes every open popup and its window without running their hide handlers.</summary>
	public void RemoveAll()
	{
		foreach (CPopupBase popup in m_popups)
		{
			Destroy(popup.m_goWindow);
		}
		m_popups.Clear();
	}

	/// <summary>A new alert, not shown yet.</summary>
	public CAlert CreateAlert()
	{
		return new CAlert();
	}

	public CAlert ShowAlert(string title, string message)
	{
		CAlert alert = new CAlert();
		alert.Show(title, message);
		return alert;
	}

	/// <summary>The notification alert for a server result code; the code's name is its localisation key.</summary>
	public CAlert ShowAlert(BP2Net.ERRORCODE code)
	{
		return ShowAlert(Localization.Get("TITLE_NOTIFICATION"), BP2Net.Instance.getLocalizedErrorString(code));
	}

	/// <summary>An alert that restarts the game from the intro when it is closed, whichever way.</summary>
	public void ShowAlertAndRestartApp(string title, string message)
	{
		CAlert alert = new CAlert();
		alert.OnHide += OnHideRestartApp;
		alert.Show(title, message);
	}

	private void OnHideRestartApp(CPopupBase alert)
	{
		alert.OnHide -= OnHideRestartApp;
		BP2Net.Instance.SendMessage("RestartGame", SendMessageOptions.DontRequireReceiver);
	}
}
