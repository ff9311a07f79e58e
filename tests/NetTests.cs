/*
 * Tests the game's network client against an in-process game server. The constructor starts the
 * engine and a fresh server for each test, and installs a level loader that records the main
 * scene's manager in m_scene once the login opens it. Most tests log in through the intro's touch
 * screen, then wrap each callback-taking BP2Net request in Call and compare the value the callback
 * passes on. Me and OtherPlayer set player state on the server side. BP2NetUser.Instance is shared
 * by all tests, so Dispose puts back what one test could leak into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RobinGameServer;
using SimpleJSON;
using UniPlug;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The network client against the game server stand-in, started in-process on free ports.
/// </summary>
public class NetTests : IDisposable
{
    /// <summary>
    /// This test's own server; the failed-login test stops it, and tests that write its store
    /// directly do so under a lock on that store.
    /// </summary>
    private readonly GameServer m_server;
    /// <summary>
    /// Stays null until the main scene loads, so the tests use a non-null value as the sign that a
    /// login has finished.
    /// </summary>
    private CSceneManager m_scene;

    public NetTests()
    {
        TestEngine.Start();
        m_server = StartServer();
        // Every level except the main scene is ignored, so returning to the intro leaves m_scene
        // as it was; the restart test clears it itself before logging in again.
        EngineHost.levelLoader = level =>
        {
            if (level != CSceneManager.SCENE_NAME)
            {
                return;
            }
            m_scene = MainScene();
        };
    }

    public void Dispose()
    {
        // Clears the second server address that the hidden-menu test sets, so no later test reads
        // it.
        Environment.SetEnvironmentVariable("ROBIN_SERVER_URL_2", null);
        // The player outlives a test: the next test starts with the rank unknown, as the app does.
        BP2NetUser.Instance.lastRank = -1;
    }

    /// <summary>
    /// Touches the intro screen and fails the test unless the main scene loads within the wait.
    /// </summary>
    private void Login()
    {
        Intro().OnTouchScreen();
        Assert.True(TestEngine.RunUntil(() => m_scene != null, 3000, 1));
    }

    [Fact]
    public void TouchLogsInAndLoadsTheMainScene()
    {
        // A data.bin that does not decrypt holds no saved settings.
        File.WriteAllText(Path.Combine(Files, "data.bin"), "damaged");
        // The damaged data.bin is written before the intro is made, so the login starts with no
        // saved settings.
        CIntroScreen intro = Intro();
        intro.OnTouchScreen();
        // The touch screen is hidden at once, before the login has answered.
        Assert.False(intro.m_TouchScreen.activeSelf);
        Assert.True(TestEngine.RunUntil(() => m_scene != null, 3000, 1));

        Assert.Equal("main", Application.loadedLevelName);
        // The client's user id is the text form of the platform member number.
        Assert.Equal(HSPCore.GetInstance().GetMemberNo().ToString(), BP2NetUser.Instance.userId);
        Assert.Equal(5, BP2NetUser.Instance.larva);
        Assert.Equal("RECO", BP2NetUser.Instance.FindCharacterInInventory(0).ename);
        Assert.Equal(1, BP2Net.Instance.baseData["static_larva"][0]["original"].AsInt);
        Assert.Null(BP2NetResponseHandler.Instance.loadFriendsComplete);
        // The auto-login flag is set separately from the scene load, so the test waits for it on
        // its own.
        Assert.True(TestEngine.RunUntil(() => BP2NetClient.Instance.m_bAutoLoginComplete == 1, 3000, 1));
        // A new player has no name yet, so the main scene opens with the nickname screen.
        Assert.Equal("Nickname", m_scene.m_firstScreen);

        // The login downloaded the content packages; the screens come from them.
        string bundle = CCache.cachedPath() + "/UI.assetBundle";
        // The prefab is loaded from the downloaded UI bundle; finding its CNickname component
        // shows the screens really come from the package.
        Assert.NotNull(((GameObject)CCache.bundle("UI").Load("Screen/Nickname")).GetComponent<CNickname>());
        // This write time is compared after the second login; the same time means the bundle file
        // was not written again.
        DateTime downloaded = File.GetLastWriteTimeUtc(bundle);

        // Losing the app's focus releases the scene's shared memory; regaining it takes it again.
        object memory = typeof(UniPlug.CBaseSceneManager).GetField("m_sharedMemory", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_scene);
        // m_file is private, so reflection reads it; null means the shared memory is released.
        FieldInfo file = typeof(UniPlug.CBaseSharedMemory).GetField("m_file", BindingFlags.Instance | BindingFlags.NonPublic);
        Assert.NotNull(file.GetValue(memory));
        m_scene.gameObject.SendMessage("OnApplicationFocus", false);
        Assert.Null(file.GetValue(memory));
        m_scene.gameObject.SendMessage("OnApplicationFocus", true);
        Assert.NotNull(file.GetValue(memory));

        // A second login downloads nothing.
        m_scene = null;
        // m_scene is cleared first, so the wait in Login can only end on the newly loaded main
        // scene.
        BP2Net.Instance.SendMessage("RestartGame");
        Assert.True(TestEngine.RunUntil(() => Application.loadedLevelName == CIntroSceneManager.SCENE_NAME));
        Login();
        Assert.Equal(downloaded, File.GetLastWriteTimeUtc(bundle));
    }

    /// <summary>
    /// Turns the platform's ranking callback into an Action that Call can wait on; the result
    /// argument is ignored.
    /// </summary>
    private class RankingLoaded : HSPRanking.HSPLoadRankingCB
    {
        private readonly Action<HSPRanking> m_done;

        public RankingLoaded(Action<HSPRanking> done)
        {
            m_done = done;
        }

        public void OnRankingLoad(HSPRanking ranking, HSPResult result)
        {
            m_done(ranking);
        }
    }

    [Fact]
    public void APlaysScoreTakesTheFirstGradeOfTheFriendsRanking()
    {
        Login();
        // Set to -1 before the play, so reaching 1 later can only be the menu's doing.
        BP2NetUser.Instance.lastRank = -1;
        // Success is retCode 1; the reply also raises the client's level to 2 and its gold to 6.
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.EndPlay(1500, 3, 0, new[] { 1, 2, 3, 0 }, (retCode, exp, gold, jewel, freeJewel) => done(retCode))));
        Assert.Equal(2, BP2NetUser.Instance.level);
        Assert.Equal(6, BP2NetUser.Instance.gold);

        // The main menu's query of the friends' ranking keeps the player's grade.
        HSPRanking ranking = Call<HSPRanking>(done => HSPRanking.LoadRanking(HSPCore.GetInstance().GetGameNo(), 1, new RankingLoaded(done)));
        // The menu object is made inactive before the component is added, and HSPLoadRanking is
        // then called directly with the ranking the platform returned.
        GameObject menu = new GameObject("MainMenu");
        menu.SetActive(false);
        menu.AddComponent<CMainMenu>().HSPLoadRanking(ranking);
        Assert.True(TestEngine.RunUntil(() => BP2NetUser.Instance.lastRank == 1));
    }

    [Fact]
    public void FailedLoginShowsTheTouchScreenAgain()
    {
        // With the server stopped, the login fails: the touch screen comes back and the main scene
        // never loads.
        m_server.Stop();
        CIntroScreen intro = Intro();
        intro.OnTouchScreen();
        Assert.True(TestEngine.RunUntil(() => intro.m_TouchScreen.activeSelf, 3000, 1));
        Assert.Null(m_scene);
    }

    [Fact]
    public void TheHiddenMenusServerChoiceSelectsItsSetting()
    {
        // Copies the working address into the second setting and points the first at a loopback
        // port the test server does not use, so the login can only succeed if server choice 2
        // selects ROBIN_SERVER_URL_2.
        Environment.SetEnvironmentVariable("ROBIN_SERVER_URL_2", Environment.GetEnvironmentVariable("ROBIN_SERVER_URL"));
        Environment.SetEnvironmentVariable("ROBIN_SERVER_URL", "http://127.0.0.1:1/");
        // The hidden menu's server choice is read from the save data, so setting it before the
        // login is enough.
        UniPlug.CSaveData.load()["hiddenCommand"]["server"].AsInt = 2;
        Login();
        Assert.Equal(Environment.GetEnvironmentVariable("ROBIN_SERVER_URL_2"), BP2Net.Instance.serverUrl);

        // The menu's restart goes back to the intro.
        BP2Net.Instance.SendMessage("RestartGame");
        Assert.True(TestEngine.RunUntil(() => Application.loadedLevelName == CIntroSceneManager.SCENE_NAME));
        // After the restart, the auto-login flag reads 0 again.
        Assert.Equal(0, BP2NetClient.Instance.m_bAutoLoginComplete);
    }

    [Fact]
    public void RefreshUserDataTakesTheServersValues()
    {
        Login();
        // The gold is changed on the server only, so 123 on the client shows that the refresh took
        // the server's value.
        Me.Gold = 123;
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.RefreshUserData(-1, retCode => done(retCode))));
        Assert.Equal(123, BP2NetUser.Instance.gold);
    }

    [Fact]
    public void NickNameChangesAreFreeTwiceThenCostJewels()
    {
        Login();
        OtherPlayer("taken");
        // Two changes succeed with no jewels, and the third is refused with NOT_ENOUGH_JEWEL,
        // leaving the server-side name at "second".
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.ChangeNickName("first", null, (retCode, suggested) => done(retCode))));
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.ChangeNickName("second", null, (retCode, suggested) => done(retCode))));
        Assert.Equal(2, BP2NetUser.Instance.nickNameChangeCount);
        Assert.Equal((int)BP2Net.ERRORCODE.NOT_ENOUGH_JEWEL, Call<int>(done => BP2Net.Instance.ChangeNickName("third", null, (retCode, suggested) => done(retCode))));
        Assert.Equal("second", Me.NickName);

        // With 15 jewels, the paid change leaves 5, so it costs 10 here.
        Me.Jewel = 15;
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.ChangeNickName("third", null, (retCode, suggested) => done(retCode))));
        Assert.Equal(5, BP2NetUser.Instance.jewel);
        // The name "taken" is held by another player, so the reply suggests "taken1" in its place.
        Assert.Equal("taken1", Call<string>(done => BP2Net.Instance.ChangeNickName("taken", null, (retCode, suggested) => done(suggested))));
    }

    [Fact]
    public void AttendanceSendsAPresentThatOpeningGives()
    {
        Login();
        // The first attendance check shows the popup and the second does not, and the first check
        // leaves one present with item type "1".
        Assert.True(Call<bool>(done => BP2Net.Instance.isAttendancePopup(show => done(show))));
        Assert.False(Call<bool>(done => BP2Net.Instance.isAttendancePopup(show => done(show))));
        JSONArray presents = Call<JSONArray>(done => BP2Net.Instance.PresentList(list => done(list)));
        Assert.Equal(1, presents.Count);
        Assert.Equal("1", (string)presents[0]["itemTypeList"]);

        // One real present id and one unknown id: the reply gives retCode 1 for the first and -1
        // for 999, while the other still opens.
        List<ulong> open = new List<ulong> { presents[0]["presentIdx"].AsUInt64, 999 };
        JSONArray opened = Call<JSONArray>(done => BP2Net.Instance.OpenPresentList(open, list => done(list)));
        Assert.Equal(1, opened[0]["presentIdx"][0]["retCode"].AsInt);
        Assert.Equal(-1, opened[0]["presentIdx"][1]["retCode"].AsInt);
        Call<int>(done => BP2Net.Instance.RefreshUserData(-1, retCode => done(retCode)));
        // The opened present's gold reaches the client only through the refresh; afterwards the
        // present list is empty.
        Assert.Equal(100, BP2NetUser.Instance.gold);
        Assert.Equal(0, Call<JSONArray>(done => BP2Net.Instance.PresentList(list => done(list))).Count);
    }

    [Fact]
    public void FriendRequestsBecomeMutualWhenAccepted()
    {
        Login();
        User asked = OtherPlayer("asked");
        User asking = OtherPlayer("asking");
        // Records on the server that asking has already asked this player.
        asking.Asked.Add(BP2NetUser.Instance.userIdx);

        Assert.Equal(1, Call<int>(done => BP2Net.Instance.requestRegisterFriend(asked.Idx.ToString(), retCode => done(retCode))));
        // asking already asked this player, so a request to it must be an acceptance instead.
        Assert.Equal((int)BP2Net.ERRORCODE.FRIEND_REQUEST_RECEIVED, Call<int>(done => BP2Net.Instance.requestRegisterFriend(asking.Idx.ToString(), retCode => done(retCode))));
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.requestAcceptRegisterFriend(asking.Idx.ToString(), retCode => done(retCode))));
        // asked never asked this player, so there is nothing to accept and the reply is -1.
        Assert.Equal(-1, Call<int>(done => BP2Net.Instance.requestAcceptRegisterFriend(asked.Idx.ToString(), retCode => done(retCode))));

        Assert.True(Call<bool>(done => BP2Net.Instance.LoadFriends(success => done(success))));
        // After loading, the accepted player is mutual, while the one this player asked is only
        // followed.
        Assert.True(BP2NetFriends.Instance.findInMutual(asking.Idx));
        Assert.True(BP2NetFriends.Instance.findInFollowing(asked.Idx));
        Assert.False(BP2NetFriends.Instance.findInMutual(asked.Idx));
        Assert.Equal("asking", BP2NetFriends.Instance.findFriend(asking.Idx).nickname);
    }

    [Fact]
    public void StartPlayTakesTheLarvaItCostsAndNeedsEnough()
    {
        Login();
        // The play that starts with -2 takes 3 of the 5 larva and counts one play.
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.StartPlay(-2, retCode => done(retCode))));
        Assert.Equal(2, BP2NetUser.Instance.larva);
        Assert.Equal(1, BP2NetUser.Instance.getTotalPlayCount());
        // The refusal leaves the server's larva at 2; the -1 play then takes both, leaving 0.
        Assert.Equal((int)BP2Net.ERRORCODE.NOT_ENOUGH_LARVA, Call<int>(done => BP2Net.Instance.StartPlay(-2, retCode => done(retCode))));
        Assert.Equal(2, Me.Larva);
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.StartPlay(-1, retCode => done(retCode))));
        Assert.Equal(0, BP2NetUser.Instance.larva);
    }

    [Fact]
    public void SpecialMatchIsJoinedOnceHoldingATicketAndPlayedOnlyWhileOpen()
    {
        Login();
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.SpecialMatchList(retCode => done(retCode))));
        int match = BP2Net.Instance.specialMatchInfo["list"][0]["idx"].AsInt;
        Func<int> join = () => Call<int>(done => BP2Net.Instance.JoinSpecialMatch(match, retCode => done(retCode)));
        Func<int> play = () => Call<int>(done => BP2Net.Instance.StartPlay(match, retCode => done(retCode)));

        // Before joining, the match ranking answers SPECIAL_RANKING_NO_JOIN, and both the play and
        // the join fail with -1 because the player holds no ticket.
        Assert.Equal((int)BP2Net.ERRORCODE.SPECIAL_RANKING_NO_JOIN, Call<int>(done => BP2Net.Instance.SpecialMatchRanking(match, (retCode, idx, group, ranking, myRank) => done(retCode))));
        Assert.Equal(-1, play());
        Assert.Equal(-1, join());
        // The server handles requests on its own threads, so the store is written under its lock.
        lock (m_server.store)
        {
            Me.SpecialMatchTicket = 2;
        }
        Assert.Equal(1, join());
        Assert.Equal(match, BP2Net.Instance.specialMatchInfo["history"][0]["missionMatchIdx"].AsInt);
        // A second join succeeds again and leaves both tickets, so joining takes none; the play
        // that follows takes one, going from 2 to 1.
        Assert.Equal(1, join());
        Assert.Equal(2, BP2NetUser.Instance.specialMatchTicket);
        Assert.Equal(1, play());
        Assert.Equal(1, Me.SpecialMatchTicket);

        // Once over, the match takes no play.
        lock (m_server.store)
        {
            // Setting the end to now closes the match: play is refused, and the refreshed list
            // reports CLOSED.
            m_server.store.SpecialMatches[0].End = DateTime.UtcNow;
        }
        Assert.Equal(-1, play());
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.SpecialMatchList(retCode => done(retCode))));
        Assert.Equal((int)CMission_Match.TAB.CLOSED, BP2Net.Instance.specialMatchInfo["openState"].AsInt);
    }

    [Fact]
    public void CouponsGiveTheirItemOnce()
    {
        Login();
        // The coupon's reply names item type 2 and adds 10 jewels; the same code then answers
        // COUPON_USED, an unknown code answers COUPON_INVALID, and the server keeps 10 jewels.
        JSONNode reply = Call<JSONNode>(done => BP2Net.Instance.UserCoupon("JEWEL10", 1, (retCode, node) => done(node)));
        Assert.Equal(1, reply["retCode"].AsInt);
        Assert.Equal(2, reply["itemType"].AsInt);
        Assert.Equal(10, BP2NetUser.Instance.jewel);
        Assert.Equal((int)BP2Net.ERRORCODE.COUPON_USED, Call<int>(done => BP2Net.Instance.UserCoupon("JEWEL10", 1, (retCode, node) => done(retCode))));
        Assert.Equal((int)BP2Net.ERRORCODE.COUPON_INVALID, Call<int>(done => BP2Net.Instance.UserCoupon("WRONG", 0, (retCode, node) => done(retCode))));
        Assert.Equal(10, Me.Jewel);
    }

    [Fact]
    public void MiniPetsGoOnlyIntoUnlockedSlotsTheyOwn()
    {
        Login();
        Call<int>(done => BP2Net.Instance.UserCoupon("MINIPET0", 1, (retCode, node) => done(retCode)));
        ulong minipet = BP2NetUser.Instance.miniPetInventory[0].idx;
        // This is the client's own slot list; the test edits it in place, and ChangeMiniPetSlot
        // sends whatever it holds.
        List<ulong> slots = BP2NetUser.Instance.currentMiniPet;

        slots[0] = minipet;
        Assert.Equal(1, Call<int>(done => BP2Net.Instance.ChangeMiniPetSlot(retCode => done(retCode))));
        Assert.Equal(minipet, Me.MiniPetSlot[0]);
        slots[1] = minipet;
        // Slot 1 is locked, so even an owned mini-pet is refused there.
        Assert.Equal((int)BP2Net.ERRORCODE.LOCKED_MINIPET_SLOT, Call<int>(done => BP2Net.Instance.ChangeMiniPetSlot(retCode => done(retCode))));
        slots[1] = ulong.MaxValue;
        // An id the player does not own is refused, and the server's slot 0 keeps the earlier
        // mini-pet.
        slots[0] = minipet + 100;
        Assert.Equal((int)BP2Net.ERRORCODE.NOT_OWNED_MINIPET, Call<int>(done => BP2Net.Instance.ChangeMiniPetSlot(retCode => done(retCode))));
        Assert.Equal(minipet, Me.MiniPetSlot[0]);
    }

    [Fact]
    public void QuickMatchingPairsTwoWaitingPlayers()
    {
        Login();
        User other = OtherPlayer("rival");
        BP2NetClient second = SecondClient(other);
        int matched = 0;
        BP2NetClient.Instance.pktManager.onQuickMatched += () => matched++;
        second.pktManager.onQuickMatched += () => matched++;

        // A lone waiting player is not matched during the short run that follows; only the second
        // player's request makes both clients report the match.
        BP2NetClient.Instance.QuickMatching(0);
        TestEngine.RunUntil(() => false, 20, 1);
        Assert.Equal(0, matched);
        second.QuickMatching(0);
        Assert.True(TestEngine.RunUntil(() => matched == 2, 3000, 1));
        // The opponent recorded on the shared client is one of the two players.
        Assert.Contains(BP2NetUser.Instance.other.useridx, new[] { other.Idx, BP2NetUser.Instance.userIdx });

        // Both ready: each gets the battle's loading data, in its own position.
        List<byte> positions = new List<byte>();
        // Each client receives one PlayStart; sorted, their positions are 0 and 1, so the two
        // players never share a position.
        BP2NetClient.Instance.PlayStart((bomb, hp, map, pos, difficulty, flip, bossHP, items) => positions.Add(pos));
        second.PlayStart((bomb, hp, map, pos, difficulty, flip, bossHP, items) => positions.Add(pos));
        Assert.True(TestEngine.RunUntil(() => positions.Count == 2, 3000, 1));
        positions.Sort();
        Assert.Equal(new List<byte> { 0, 1 }, positions);
    }

    [Fact]
    public void BattleRequestIsAnsweredByTheFriend()
    {
        Login();
        User friend = OtherPlayer("friend");
        BP2NetClient second = SecondClient(friend);
        BP2NetClient.RequestBattle request = null;
        // The friend's client records the request it is asked to answer.
        second.pktManager.onNTBattleRequest += received => request = received;
        List<byte> answers = new List<byte>();
        BP2NetClient.Instance.pktManager.onNTBattleOK += (friendIdx, sno, answer) =>
        {
            Assert.Equal(friend.Idx, friendIdx);
            answers.Add(answer);
        };

        BP2NetClient.Instance.ReqBattle(friend.Idx);
        Assert.True(TestEngine.RunUntil(() => request != null, 3000, 1));
        Assert.Equal(BP2NetUser.Instance.userIdx, request.friendIdx);
        // The request carries the asker's idx and a closing time that is still in the future.
        Assert.True(request.closeTime > DateTime.UtcNow);
        second.ResBattle(request, 1);
        Assert.True(TestEngine.RunUntil(() => answers.Count == 1, 3000, 1));
        Assert.Equal(1, answers[0]);
        // Accepting stores the same request object as the allowed battle.
        Assert.Same(request, second.m_allowdFriendBattleInfo);

        // While auto-deny is on, a request is refused without asking.
        second.m_autoDeny = true;
        request = null;
        BP2NetClient.Instance.ReqBattle(friend.Idx);
        Assert.True(TestEngine.RunUntil(() => answers.Count == 2, 3000, 1));
        Assert.Equal(0, answers[1]);
        Assert.Null(request);
    }

    [Fact]
    public void AchievementsReachedAreUnlockedOnceSignedInAndTheBuyOfferComesUpOnceADay()
    {
        Login();
        JSONClass row = new JSONClass();
        row["id"] = "first";
        row["level"].AsInt = 1;
        JSONClass later = new JSONClass();
        later["id"] = "later";
        later["level"].AsInt = 2;
        // Adds two achievement rows, one of level 1 and one of level 2.
        BP2Net.Instance.baseData["static_achievement"].Add(row);
        BP2Net.Instance.baseData["static_achievement"].Add(later);
        UnityEngine.SocialPlatforms.Local platform = new UnityEngine.SocialPlatforms.Local();
        // Unity's local social platform stands in for the store's service; it is reset to null
        // afterwards so later tests do not use it.
        Social.Active = platform;
        BP2Net.Instance.UpdateAchievement();
        // Before the local user signs in, nothing is unlocked; after signing in, only the level-1
        // row is.
        Assert.Empty(platform.achievements);
        Social.localUser.Authenticate(null);
        BP2Net.Instance.UpdateAchievement();
        Assert.Equal(new[] { "first" }, platform.achievements.Keys);
        Social.Active = null;

        // Once a day is stored, the offer shows at the first check and not at the next one; hiding
        // it again does not bring it back, but an earlier stored buyInduceDay does.
        BP2NetUser.Instance.hideBuyInducePopup();
        Assert.True(BP2NetUser.Instance.checkShowBuyInducePopup());
        Assert.False(BP2NetUser.Instance.checkShowBuyInducePopup());
        BP2NetUser.Instance.hideBuyInducePopup();
        Assert.False(BP2NetUser.Instance.checkShowBuyInducePopup());
        UniPlug.CSaveData.data["buyInduceDay"] = "2000-01-01";
        Assert.True(BP2NetUser.Instance.checkShowBuyInducePopup());
    }
}
