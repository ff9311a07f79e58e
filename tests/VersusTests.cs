using RobinGameServer;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// A match in the game scene: this device's player against a second live client, both matched by the server
/// stand-in.
/// </summary>
public class VersusTests
{
    [Fact]
    public void OpponentsFighterDyingDoesNotEndThePlay()
    {
        TestEngine.Start();
        CCarrier.Instance.SetState(CCarrier.STATE.INGAME_MULTI_PLAY);
        CGameSystem game = GameScene.Create();
        EngineHost.RunFrame();
        game.m_Fighter2P.Die();
        TestEngine.RunUntil(() => false, 90);
        Assert.False(CGameUI.Instance.m_GameOver.gameObject.activeSelf);
        Assert.False(game.m_Damaged.activeSelf);
        game.m_Fighter1P.Die();
        Assert.True(CGameUI.Instance.m_GameOver.gameObject.activeSelf);
    }

    [Fact]
    public void NextMatchStartsWithoutTheLastMatchsBossPhases()
    {
        TestEngine.Start();
        // The last match's stage end left its boss's phase marks.
        CGameData data = Singleton<CGameData>.Instance;
        data.m_nBossHP1 = 500;
        data.m_nBossHP2 = 200;
        CCarrier.Instance.SetState(CCarrier.STATE.INGAME_MULTI_PLAY);
        CCarrier.Instance.setLoadInfo(0, 10, 0, 0, 0, 0, 1000, null);
        GameScene.Create();
        Assert.Equal(1000u, data.m_nBossHP);
        Assert.Equal(0u, data.m_nBossHP1);
        Assert.Equal(0u, data.m_nBossHP2);
    }

    [Fact]
    public void MatchSharesTheBossAndEndsWithAWinnerAndALoser()
    {
        LoadedScenes scenes = LogIn();

        User rival = OtherPlayer("rival");
        BP2NetClient second = SecondClient(rival);

        // Matched and ready on both sides: this device loads the game scene as the versus screen does.
        // Both clients keep the opponent in the one BP2NetUser of this process: this device's is kept.
        BP2NetUser.OtherUser opponent = null;
        int matched = 0;
        BP2NetClient.Instance.pktManager.onQuickMatched += () => opponent = BP2NetUser.Instance.other;
        second.pktManager.onQuickMatched += () => matched++;
        BP2NetClient.Instance.QuickMatching(0);
        second.QuickMatching(0);
        Assert.True(TestEngine.RunUntil(() => opponent != null && matched == 1, 3000, 1));
        BP2NetUser.Instance.other = opponent;
        Assert.Equal(rival.Idx, opponent.useridx);

        // A player without the versus larva is refused (the error the versus screen tells as too little larva);
        // each player who starts pays it.
        uint refused = 0;
        second.pktManager.onError += errorno => refused = errorno;
        rival.Larva = 0;
        second.PlayStart((bomb, hp, map, pos, difficulty, flip, bossHP, items) => { });
        Assert.True(TestEngine.RunUntil(() => refused == (uint)CPacketIDs.ERROR.ERR_NOT_ENOUGH_ITEM, 3000, 1));
        rival.Larva = 1;
        int larva = Me.Larva;
        BP2NetClient.Instance.PlayStart((bomb, hp, map, pos, difficulty, flip, bossHP, items) =>
        {
            CCarrier.Instance.SetState(CCarrier.STATE.INGAME_MULTI_PLAY);
            CCarrier.Instance.setLoadInfo(bomb, hp, map, pos, difficulty, flip, bossHP, items);
            Singleton<CGameData>.Instance.m_bDevelopmentMode = true;
            Application.LoadLevel("loading");
        });
        second.PlayStart((bomb, hp, map, pos, difficulty, flip, bossHP, items) => { });
        Assert.True(TestEngine.RunUntil(() => scenes.game != null, 3000, 1));
        Assert.Equal(larva - 1, Me.Larva);
        Assert.Equal(0, rival.Larva);
        EngineHost.RunFrame();
        Assert.Equal(CFighter.PLAYER_TYPE.PLAYER_2P, scenes.game.m_Fighter2P.m_PlayerType);
        Assert.Same(CGameUI.Instance.m_PlayerUIData[1], scenes.game.m_Fighter2P.m_PlayerUIData);

        // The boss starts at the battle's health (its second phase 500 below); damage from either side comes
        // off the server's count.
        Singleton<CGameData>.Instance.m_nBossHP1 = 500;
        St5_Boss prefab = GameScene.EnemyPrefab<St5_Boss>(100);
        prefab.m_nScore = 1000;
        prefab.animat = prefab.gameObject.AddComponent<tk2dSpriteAnimation>();
        St5_Boss boss = GameScene.Place(scenes.game, prefab, new Vector3(0f, 5f, 0f), null);
        EngineHost.RunFrame();
        Assert.Equal(1000, boss.m_nHealth);
        int rivalSees = 0;
        second.pktManager.onBossHP += bossHP => rivalSees = bossHP;
        Assert.True(TestEngine.RunUntil(() => boss.m_Collider.enabled, 300));
        CUtil.SendDamage(boss.m_Collider, 300, CFighter.PLAYER_TYPE.PLAYER_1P);
        Assert.Equal(1000, boss.m_nHealth);
        Assert.True(TestEngine.RunUntil(() => rivalSees == 700 && boss.m_nHealth == 700, 3000, 1));
        second.BossHPDecrease(701, 0);
        Assert.True(TestEngine.RunUntil(() => !boss, 3000, 1));
        Assert.True(TestEngine.RunUntil(() => scenes.game.m_bStageEndRS, 3000, 1));
        Assert.True(Singleton<CGameData>.Instance.m_nBossHP > CCarrier.Instance.firstRoundMBossHP);
        int myScore = Singleton<CGameData>.Instance.m_1P.m_nScore;
        Assert.True(myScore > 100);

        // The rival ends first with less; this player's end decides the match.
        bool? rivalWon = null;
        uint rivalSawScore = 0;
        second.pktManager.onPlayResult += (win, otherScore, otherAmber, otherGold) =>
        {
            rivalWon = win;
            rivalSawScore = otherScore;
        };
        second.PlayEnd(100, 1, 3, new int[] { 1, 2, 3, 4 });
        scenes.game.m_Fighter1P.Die();
        Assert.True(TestEngine.RunUntil(() => scenes.lastLevel == CSceneManager.SCENE_NAME && rivalWon != null, 3000, 1));

        CCarrier.Result result = CCarrier.Instance.playResult;
        Assert.Equal(CCarrier.STATE.UI_RESULT_MULTI_PLAY_WIN, CCarrier.Instance.State());
        Assert.Equal((uint)myScore + 100, result.score);
        Assert.Equal(100u, result.otherScore);
        Assert.Equal(10u, result.otherGold);
        Assert.Equal(100, Singleton<CGameData>.Instance.m_2P.m_nScore);
        Assert.Equal(4, Singleton<CGameData>.Instance.m_2P.m_nAmber4);
        Assert.False(rivalWon);
        Assert.Equal((uint)myScore, rivalSawScore);
        Assert.Equal(1, BP2NetUser.Instance.win);
        Assert.Equal(1, rival.Lose);
    }
}
