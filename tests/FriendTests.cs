using System;
using System.Collections.Generic;
using DayCheckID;
using RobinGameServer;
using UniPlug;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The friends screen and a friend's battle request, against the game server stand-in with the other players in
/// its store (and, for a battle, on a second live client).
/// </summary>
public class FriendTests
{
    /// <summary>
    /// The server started by Login. Its store is locked whenever the test changes users or base
    /// data.
    /// </summary>
    private GameServer m_server;
    /// <summary>
    /// Set by the level loader once Login's intro loads the main scene. It stays null until then,
    /// and the waits check for that.
    /// </summary>
    private CSceneManager m_scene;

    /// <summary>
    /// A callback object for the account mapping request. It ignores the result, and the test goes
    /// on without waiting for it.
    /// </summary>
    private class Mapped : HSPCore.HSPReMappingAndMemberNoCB
    {
        public void OnIdpIDMap(HSPResult result, long prevMemberNo)
        {
        }
    }

    /// <summary>
    /// Logs in from the intro, as a player known to the server who played and was here earlier today (so no popup
    /// opens on the way), up to the main menu.
    /// </summary>
    private void Login()
    {
        TestEngine.Start();
        m_server = StartServer();
        lock (m_server.store)
        {
            // The server user is keyed by the client's own member number as a string, so the
            // server matches this client to the user.
            User me = m_server.store.Create(HSPCore.GetInstance().GetMemberNo().ToString());
            me.NickName = "me";
            me.PlayCount = 1;
            me.AttendanceDay = DateTime.UtcNow.Date;
        }
        // The save data is written before the intro starts, so the main menu reads this time as it
        // opens.
        CSaveData.load()["last main social view"] = DateTime.Now.ToString();
        CSaveData.save();
        // The level loader builds the main scene when the intro asks for a level, and keeps it in
        // m_scene.
        EngineHost.levelLoader = level => m_scene = ScreenTests.MainScene();
        Intro().OnTouchScreen();
        Assert.True(TestEngine.RunUntil(() => m_scene != null && m_scene.screen != null, 3000, 1));
        // The second wait makes sure auto-login has completed and the connecting indicator has
        // gone before a test presses anything.
        Assert.True(TestEngine.RunUntil(() => !CConnectingIndicator.Instance.bShow && BP2NetClient.Instance.m_bAutoLoginComplete == 1, 3000, 1));
    }

    /// <summary>
    /// The main menu's friends button, for a player signed in with an account (a guest is asked to sign in instead).
    /// </summary>
    private CFriend OpenFriends()
    {
        // Linking a Google account first means the button below opens the friends screen rather
        // than the sign-in prompt.
        HSPCore.GetInstance().RequestMappingToAccount(HSPCore.HSPMappingType.MAPPING_GOOGLE, false, new Mapped());
        m_scene.screen.transform.Find("BtnFriend").GetComponent<UIButton>().OnClick();
        // The cast throws if the menu changed to some other screen.
        return (CFriend)m_scene.screen;
    }

    private static void Click(CFriend friends, string path)
    {
        friends.transform.Find(path).GetComponent<UIButton>().OnClick();
    }

    /// <summary>
    /// Reads the nickname of every row in grid order. The joined comparison in Act depends on this
    /// order.
    /// </summary>
    private static List<string> Listed(CFriend friends)
    {
        List<string> names = new List<string>();
        foreach (Transform row in friends.m_Grid.transform)
        {
            names.Add(row.Find("Nick_Friend").GetComponent<UILabel>().text);
        }
        return names;
    }

    /// <summary>
    /// Ticks the player's box and taps the button; true once the list was filled again with names.
    /// </summary>
    private static bool Act(CFriend friends, User player, string button, params string[] names)
    {
        // Rows are named by the player's Idx, so a row can be found by that player.
        Transform row = friends.m_Grid.transform.Find(player.Idx.ToString());
        row.GetComponent<UIToggle>().OnClick();
        Click(friends, button);
        // `!row` is true once Unity has destroyed the old row, which shows the list was rebuilt.
        // The names must then match in order. With no names given, the list must be empty.
        return TestEngine.RunUntil(() => !row && string.Join(",", Listed(friends)) == string.Join(",", names), 3000, 1);
    }

    [Fact]
    public void FriendsScreenAsksAPlayerFoundByNicknameAndTakesTheRequestBack()
    {
        Login();
        User rival = OtherPlayer("rival");
        OtherPlayer("other");
        CFriend friends = OpenFriends();

        // The players to ask are the server's suggestions, then those the nickname searched finds.
        Click(friends, "Tabs/BtnFind");
        // The find tab lists the two other players. The signed-in player is never among them.
        Assert.True(TestEngine.RunUntil(() => Listed(friends).Count == 2, 3000, 1));
        Assert.DoesNotContain("me", Listed(friends));
        friends.m_inputNick.value = "riv";
        // Submitting "riv" narrows the list to rival. Asking rival leaves only other in the list
        // and puts rival's Idx in Me.Asked.
        friends.m_inputNick.Submit();
        Assert.True(TestEngine.RunUntil(() => Listed(friends).Count == 1, 3000, 1));
        Assert.True(Act(friends, rival, "Layout_Find/BtnRegister", "other"));
        Assert.Contains(rival.Idx, Me.Asked);

        // The sent tab shows the request. Cancelling it empties both the list and Me.Asked.
        Click(friends, "Tabs/BtnSent");
        Assert.True(TestEngine.RunUntil(() => Listed(friends).Count == 1, 3000, 1));
        Assert.True(Act(friends, rival, "Layout_Sent/BtnCancel"));
        Assert.Empty(Me.Asked);
    }

    [Fact]
    public void FriendsScreenAcceptsOneRequestAndRejectsAnother()
    {
        Login();
        User rival = OtherPlayer("rival");
        User other = OtherPlayer("other");
        // Both players ask this player, so two requests wait on the received tab.
        rival.Asked.Add(Me.Idx);
        other.Asked.Add(Me.Idx);
        CFriend friends = OpenFriends();

        Click(friends, "Tabs/BtnReceived");
        Assert.True(TestEngine.RunUntil(() => Listed(friends).Count == 2, 3000, 1));
        // Accepting rival leaves other in the list. Rejecting other empties the list, clears
        // other's request and makes rival the only friend.
        Assert.True(Act(friends, rival, "Layout_Received/BtnAccept", "other"));
        Assert.True(Act(friends, other, "Layout_Received/BtnReject"));
        Assert.Equal(new[] { rival.Idx }, Me.Friends);
        Assert.Empty(other.Asked);

        // The friends tab then shows rival.
        Click(friends, "Tabs/BtnFriends");
        Assert.True(TestEngine.RunUntil(() => Listed(friends).Contains("rival"), 3000, 1));
    }

    [Fact]
    public void FriendsScreenSendsAFriendALarvaAndDeletesTheFriend()
    {
        Login();
        User rival = OtherPlayer("rival");
        lock (m_server.store)
        {
            // The friendship is added on both sides, as the server keeps it.
            rival.Friends.Add(Me.Idx);
            Me.Friends.Add(rival.Idx);
        }
        CFriend friends = OpenFriends();
        Assert.True(TestEngine.RunUntil(() => Listed(friends).Contains("rival"), 3000, 1));

        // Presenting keeps rival listed. The present rival receives names this player as the
        // sender, with item type 3 and amount 1.
        Assert.True(Act(friends, rival, "Layout_Friends/BtnPresent", "rival"));
        Present present = Assert.Single(rival.Presents);
        Assert.Equal(Me.Idx, present.FriendIdx);
        Assert.Equal(new[] { 3 }, present.ItemTypes);
        Assert.Equal(new[] { 1 }, present.Amounts);

        // Deleting removes the friend from both players' lists.
        Assert.True(Act(friends, rival, "Layout_Friends/BtnDelete"));
        Assert.Empty(Me.Friends);
        Assert.Empty(rival.Friends);
    }

    [Fact]
    public void AFriendsBattleRequestShowsTheInviteWhoseAcceptGoesThroughTheLoadoutToTheMatch()
    {
        Login();
        User rival = OtherPlayer("rival");
        // rival is online on a second client, whose packet events are watched for the answer and
        // the ready notice.
        BP2NetClient second = SecondClient(rival);
        List<byte> answers = new List<byte>();
        second.pktManager.onNTBattleOK += (friendIdx, sno, answer) => answers.Add(answer);
        bool told = false;
        // NT_FRIEND_BATTLE_READY: the friend asked entered the battle.
        second.pktManager.onParsed += id => told |= id == 0x0506;

        // The invite is the only popup. It is the popup manager's last child.
        second.ReqBattle(Me.Idx);
        Assert.True(TestEngine.RunUntil(() => CPopupManager.Instance.popupCount() == 1, 3000, 1));
        Transform invite = CPopupManager.Instance.transform.GetChild(CPopupManager.Instance.transform.childCount - 1);
        Assert.Equal("rival", invite.Find("02_Info/Nickname").GetComponent<UILabel>().text);
        invite.Find("02_Info/Btn_Accept").GetComponent<UIButton>().OnClick();
        // Accepting sends answer 1 back to rival. The screen becomes the loadout, showing Start
        // but not quick matching.
        Assert.True(TestEngine.RunUntil(() => answers.Count == 1, 3000, 1));
        Assert.Equal(1, answers[0]);
        CMount_Item mount = (CMount_Item)m_scene.screen;
        Assert.True(mount.Btn_Start.activeSelf);
        Assert.False(mount.Btn_QuickMatching.activeSelf);

        // The loadout's start enters the battle for the versus' larva; the friend, told, enters too and both are matched.
        mount.transform.Find("Btn_Start").GetComponent<UIButton>().OnClick();
        Assert.True(TestEngine.RunUntil(() => told, 3000, 1));
        CDouble_Play play = (CDouble_Play)m_scene.screen;
        // rival answers the invite from its side. The match screen then shows rival as the second
        // player, and the game can start.
        second.Invited(Me.Idx);
        Assert.True(TestEngine.RunUntil(() => play._2Player.activeSelf, 3000, 1));
        Assert.Equal("rival", play._2P_UserNick.text);
        Assert.True(play.Btn_GameStart.isEnabled);
    }

    [Fact]
    public void TheFriendsBattleListPutsAFriendOnlineFirstOnceTheServerTellsWho()
    {
        Login();
        User away = OtherPlayer("away");
        User online = OtherPlayer("online");
        lock (m_server.store)
        {
            // away has the higher best score. online is still expected first, so being online
            // ranks ahead of score.
            away.CurrentBestScore = 900;
            online.CurrentBestScore = 100;
            foreach (User friend in new[] { away, online })
            {
                friend.Friends.Add(Me.Idx);
                Me.Friends.Add(friend.Idx);
            }
        }
        // Only online gets a live client. That is how the server knows which friend is online.
        SecondClient(online);

        // A friend battle opens the list of friends to challenge.
        ((CDouble_Play)m_scene.GetScreen("Double_Play")).SetMode(CDouble_Play.MODE.FRIEND_HOST);
        // The mode is set on the Double_Play screen before moving to it, so it opens as a friend
        // host with the friends list popup.
        m_scene.DoNextScreen("Double_Play");
        Transform grid = CPopupManager.Instance.transform.Find("With_Friends(Clone)/ScrollBox/Scroll/Grid");
        Func<int, string> nick = row => grid.GetChild(row).Find("Nickname").GetComponent<UILabel>().text;
        Assert.True(TestEngine.RunUntil(() => grid.childCount == 2 && nick(0) == "online", 3000, 1));
        // The first row also shows the online state sprite.
        Assert.Equal("icon_fr_on", grid.GetChild(0).Find("1_StateBox/State_IMG").GetComponent<UISprite>().spriteName);
        Assert.Equal("away", nick(1));
    }

    [Fact]
    public void AnInviteLeftUnansweredIsRefusedWhenItsTimeIsUpAndAnotherMeanwhileAtOnce()
    {
        Login();
        lock (m_server.store)
        {
            // The invite wait time in the base data is cut to 1, so the unanswered invite runs out
            // within the wait below.
            m_server.store.BaseData["static_InGame"][0]["waitTime"] = 1;
        }
        BP2NetClient second = SecondClient(OtherPlayer("rival"));
        BP2NetClient third = SecondClient(OtherPlayer("other"));
        List<byte> answers = new List<byte>();
        second.pktManager.onNTBattleOK += (friendIdx, sno, answer) => answers.Add(answer);
        List<byte> otherAnswers = new List<byte>();
        third.pktManager.onNTBattleOK += (friendIdx, sno, answer) => otherAnswers.Add(answer);

        second.ReqBattle(Me.Idx);
        Assert.True(TestEngine.RunUntil(() => CPopupManager.Instance.popupCount() == 1, 3000, 1));
        // While rival's invite is open, a second request from other is refused at once with answer
        // 0, and no second popup opens.
        third.ReqBattle(Me.Idx);
        Assert.True(TestEngine.RunUntil(() => otherAnswers.Count == 1, 3000, 1));
        Assert.Equal(0, otherAnswers[0]);
        Assert.Equal(1, CPopupManager.Instance.popupCount());

        // rival's own invite then times out with answer 0. Its popup closes and the main menu is
        // the screen again.
        Assert.True(TestEngine.RunUntil(() => answers.Count == 1, 3000, 1));
        Assert.Equal(0, answers[0]);
        Assert.Equal(0, CPopupManager.Instance.popupCount());
        Assert.Equal("MainMenu(Clone)", m_scene.screen.name);
    }
}
