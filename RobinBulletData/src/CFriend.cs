using System.Collections.Generic;
using SimpleJSON;
using UniPlug;
using UnityEngine;

namespace DayCheckID
{
	/// <summary>
	/// The friends screen, opened from the main menu by players signed in to an account. Its tabs list
	/// the friends (to send a present or delete), the requests received (to accept or reject), the
	/// requests sent (to take back) and the players to ask (the server's suggestions, or those found
	/// by the nickname searched); a tab's buttons act on the players ticked in the list.
	/// </summary>
	public class CFriend : CBaseScreen
	{
		public enum TAB
		{
			FRIENDS,
			RECEIVED,
			SENT,
			FIND,
		};

		private delegate void FriendRequest(string friendIdx, BP2NetResponseHandler.delegateCompleteWithReturnCode callback);

		// Set in the scene.
		public UIGrid m_Grid;
		public UIInput m_inputNick;
		/// <summary>
		/// Each tab's buttons, in the order of TAB.
		/// </summary>
		public GameObject[] m_Layouts;

		private TAB m_Tab;
		private int m_nPending;

		public override void Show()
		{
			ShowTab(TAB.FRIENDS);
		}

		public override void OnBackKeyReleased()
		{
			base.OnBackKeyReleased();

			if (CPopupManager.Instance.popupCount() == 0)
			{
				OnClickBtnBack();
			}
			else
			{
				CPopupManager.Instance.HideTop();
			}
		}

		public void OnClickBtnBack()
		{
			((CSceneManager)CUniPlug.Instance.sceneManager).DoNextScreen("MainMenu");
		}

		public void OnClickTabFriends()
		{
			ShowTab(TAB.FRIENDS);
		}

		public void OnClickTabReceived()
		{
			ShowTab(TAB.RECEIVED);
		}

		public void OnClickTabSent()
		{
			ShowTab(TAB.SENT);
		}

		public void OnClickTabFind()
		{
			ShowTab(TAB.FIND);
		}

		/// <summary>
		/// The friend lists come from the server again each time; the players to ask are its suggestions.
		/// </summary>
		public void ShowTab(TAB tab)
		{
			m_Tab = tab;
			for (int i = 0; i < m_Layouts.Length; i++)
			{
				m_Layouts[i].SetActive(i == (int)tab);
			}
			FillList(new List<BP2NetFriends.Friend>());
			if (tab == TAB.FIND)
			{
				BP2Net.Instance.recommandFriends(OnFindPlayers);
			}
			else
			{
				BP2Net.Instance.LoadFriends(OnLoadFriends);
			}
		}

		private void OnLoadFriends(bool success)
		{
			if (!success || m_Tab == TAB.FIND)
			{
				return;
			}
			BP2NetFriends friends = BP2NetFriends.Instance;
			FillList(m_Tab == TAB.FRIENDS ? friends.mutualFriends : m_Tab == TAB.RECEIVED ? friends.followerFriends : friends.followingFriends);
		}

		public void OnSubmitNickName()
		{
			BP2Net.Instance.findFriendByNickName(m_inputNick.value, OnFindPlayers);
		}

		private void OnFindPlayers(int retCode, JSONArray players)
		{
			if (m_Tab != TAB.FIND)
			{
				return;
			}
			if (retCode != 1)
			{
				ShowError(retCode);
				return;
			}
			List<BP2NetFriends.Friend> list = new List<BP2NetFriends.Friend>();
			foreach (JSONNode player in players)
			{
				list.Add(BP2NetFriends.Friend.Parse(player));
			}
			FillList(list);
		}

		/// <summary>
		/// One box per player, named after its userIdx, ticked off.
		/// </summary>
		private void FillList(List<BP2NetFriends.Friend> players)
		{
			foreach (Transform row in m_Grid.transform)
			{
				GameObject.Destroy(row.gameObject);
			}
			m_Grid.transform.DetachChildren();

			foreach (BP2NetFriends.Friend player in players)
			{
				GameObject box = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/FriendsBox"));
				box.name = player.userIdx.ToString();
				box.transform.Find("Nick_Friend").GetComponent<UILabel>().text = player.nickname;
				box.transform.Find("Img_Friend").GetComponent<UISprite>().spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][player.character]["nameEN"];
				m_Grid.AddChild(box.transform);
				box.transform.localScale = Vector3.one;
			}
			m_Grid.Reposition();
		}

		public void OnClickBtnPresent()
		{
			RequestForTicked(BP2Net.Instance.SendPresent);
		}

		public void OnClickBtnDelete()
		{
			RequestForTicked(BP2Net.Instance.requestDeleteFriend);
		}

		public void OnClickBtnAccept()
		{
			RequestForTicked(BP2Net.Instance.requestAcceptRegisterFriend);
		}

		public void OnClickBtnReject()
		{
			RequestForTicked(BP2Net.Instance.requestRejectRegisterFriend);
		}

		public void OnClickBtnCancel()
		{
			RequestForTicked(BP2Net.Instance.requestCancelRegisterFriend);
		}

		/// <summary>
		/// A player who asked this one already is accepted instead.
		/// </summary>
		public void OnClickBtnRegister()
		{
			RequestForTicked((friendIdx, callback) => BP2Net.Instance.requestRegisterFriend(friendIdx, retCode =>
			{
				if (retCode == (int)BP2Net.ERRORCODE.FRIEND_REQUEST_RECEIVED)
				{
					BP2Net.Instance.requestAcceptRegisterFriend(friendIdx, callback);
				}
				else
				{
					callback(retCode);
				}
			}));
		}

		/// <summary>
		/// Sends the request for each ticked player; the tab is filled again once all are answered.
		/// </summary>
		private void RequestForTicked(FriendRequest request)
		{
			List<string> ticked = new List<string>();
			foreach (Transform row in m_Grid.transform)
			{
				if (row.GetComponent<UIToggle>().value)
				{
					ticked.Add(row.name);
				}
			}
			m_nPending += ticked.Count;
			foreach (string friendIdx in ticked)
			{
				request(friendIdx, OnFriendRequest);
			}
		}

		private void OnFriendRequest(int retCode)
		{
			if (retCode != 1)
			{
				ShowError(retCode);
			}
			if (--m_nPending == 0)
			{
				ShowTab(m_Tab);
			}
		}

		private void ShowError(int retCode)
		{
			CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), BP2Net.Instance.getLocalizedErrorString((BP2Net.ERRORCODE)retCode));
		}
	}
}
