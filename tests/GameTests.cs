/*
 * Exercises the game's pieces through xUnit against TestEngine: the object pool, angle and homing
 * math, score and skill-gauge sprites, the fighter's skill and bomb, the round banner, touch and
 * button input, the tutorial, pausing, and a whole play from login to its result. Most tests call
 * TestEngine.Start, build the game with GameScene.Create and run one frame before checking
 * anything. Time then advances through EngineHost.RunFrame or RunUntil, which polls a condition
 * for at most the given count and whose result is asserted. Some tests change global state that
 * outlives them, such as BP2NetUser's current character, CGameData's development mode and
 * EngineHost.levelLoader.
 */
using UnityEngine;
using Xunit;
using static TestEngine;

public class GameTests
{
    /// <summary>
    /// The prefab is made inactive before the CObject is added and before CreatePool copies it; Pop
    /// is then expected to hand out objects whose m_ObjectPool points back at this pool.
    /// </summary>
    private static CObjectPool Pool(int count)
    {
        GameObject prefab = new GameObject("Pooled");
        prefab.SetActive(false);
        CObjectPool pool = new CObjectPool();
        pool.m_ObjectPrefab = prefab.AddComponent<CObject>();
        pool.CreatePool(null, count, false);
        return pool;
    }

    [Fact]
    public void PoolHandsOutEachObjectOnceUntilItComesBack()
    {
        TestEngine.Start();
        CObjectPool pool = Pool(2);
        CObject first = pool.Pop();
        CObject second = pool.Pop();
        Assert.NotSame(first, second);
        Assert.Same(pool, first.m_ObjectPool);
        // Two objects were made, so the third Pop returns null and the pool does not grow on
        // demand.
        Assert.Null(pool.Pop());

        first.m_This.SetActive(true);
        // Pushing the same object twice must not queue it twice: after these two pushes one Pop
        // returns it and the next returns null. Push also deactivates it.
        pool.Push(first);
        pool.Push(first);
        Assert.False(first.m_This.activeSelf);
        Assert.Same(first, pool.Pop());
        Assert.Null(pool.Pop());

        // Release makes both objects available again, including the second one, which was never
        // pushed back.
        pool.Release();
        Assert.NotNull(pool.Pop());
        Assert.NotNull(pool.Pop());
        Assert.Null(pool.Pop());
    }

    [Fact]
    public void AnglesRunClockwiseFromUpAndMatchTheTables()
    {
        // Angle is in degrees, clockwise from +y: (0,1) gives 0, (1,0) gives 90 and (-2,0,0) gives
        // 270, so length is ignored and the Vector3 overload reads x and y.
        Assert.Equal(0f, CUtil.Angle(new Vector2(0f, 1f)), 3);
        Assert.Equal(90f, CUtil.Angle(new Vector2(1f, 0f)), 3);
        Assert.Equal(270f, CUtil.Angle(new Vector3(-2f, 0f, 0f)), 3);
        // The result is the squared distance: (4-1)² + (5-1)² = 9 + 16 = 25.
        Assert.Equal(25f, CUtil.DistanceNoSqrt(1f, 1f, 4f, 5f), 3);

        // Entry 90 of the Euler table turns up into a direction whose x and y equal 0.001 times
        // entries 90 of the sine and cosine tables, so those tables hold 1000 times the component
        // values.
        Vector3 direction = CUtil.m_EulerTable[90] * Vector3.up;
        Assert.Equal(CUtil.m_SinTable[90] * 0.001f, direction.x, 3);
        Assert.Equal(CUtil.m_CosTable[90] * 0.001f, direction.y, 3);
    }

    [Fact]
    public void HomingTurnsAtMostItsAngleThenMoves()
    {
        Vector3 pos = Vector3.zero;
        Vector2 dir = new Vector2(0f, 1f);
        // The target at +x is 90° from up, but the turn is limited to 10° even though the limit is
        // given as -10. The move of 2 then follows the new direction, so x = 2·sin 10° ≈ 0.347.
        CUtil.MoveHoming(ref pos, ref dir, new Vector3(10f, 0f, 0f), 2f, -10f, false);
        Assert.Equal(10f, CUtil.Angle(dir), 3);
        Assert.Equal(2f * Mathf.Sin(10f * Mathf.Deg2Rad), pos.x, 3);

        // With the last argument true, the direction stays at 10° despite a 180° limit.
        CUtil.MoveHoming(ref pos, ref dir, new Vector3(10f, 0f, 0f), 1f, 180f, true);
        Assert.Equal(10f, CUtil.Angle(dir), 3);
    }

    [Fact]
    public void ScoreShowsNineDigitsOnesFirstAndIsCapped()
    {
        TestEngine.Start();
        CGameUIScore score = new GameObject("Score").AddComponent<CGameUIScore>();
        // Eleven sprites are needed because SetScore2 touches indices 9 and 10; SetScore writes
        // the first nine.
        score.m_SocreSprite = new tk2dSprite[11];
        for (int i = 0; i < score.m_SocreSprite.Length; i++)
        {
            score.m_SocreSprite[i] = new GameObject("Digit" + i).AddComponent<tk2dSprite>();
        }
        // 42 puts the ones digit at index 0 and the tens at index 1, and unused high digits show
        // 0.
        score.SetScore(42);
        Assert.Equal("num_b_2", score.m_SocreSprite[0].CurrentSprite.name);
        Assert.Equal("num_b_4", score.m_SocreSprite[1].CurrentSprite.name);
        Assert.Equal("num_b_0", score.m_SocreSprite[8].CurrentSprite.name);

        // A ten-digit value is capped at 999999999, so the top digit at index 8 shows 9.
        score.SetScore(1234567890);
        Assert.Equal(999999999, score.GetScore());
        Assert.Equal("num_b_9", score.m_SocreSprite[8].CurrentSprite.name);

        // For the four digits of 1234, index 3 stays shown and index 4 is hidden; index 9 is shown
        // and index 10 hidden.
        score.SetScore2(1234);
        Assert.False(score.m_SocreSprite[4].gameObject.activeSelf);
        Assert.True(score.m_SocreSprite[3].gameObject.activeSelf);
        Assert.True(score.m_SocreSprite[9].gameObject.activeSelf);
        Assert.False(score.m_SocreSprite[10].gameObject.activeSelf);
    }

    [Fact]
    public void SkillGaugeStepsByTenthsAndBlinksInTheUpperHalf()
    {
        TestEngine.Start();
        CSkillGauge gauge = new GameObject("Gauge").AddComponent<CSkillGauge>();
        gauge.m_Gauge = gauge.gameObject.AddComponent<tk2dSprite>();
        // The value is cut to whole tenths: 0.32 gives 3, so the sprite is gauge_a03.
        gauge.SetGauge(0.32f);
        Assert.Equal("gauge_a03", gauge.m_Gauge.CurrentSprite.name);
        gauge.SetGauge(0.57f);
        Assert.Equal("gauge_a05", gauge.m_Gauge.CurrentSprite.name);
        // Setting the same 0.57 again swaps gauge_a05 for the blink frame gauge_b06, one step
        // higher; the test name ties this blinking to the upper half.
        gauge.SetGauge(0.57f);
        Assert.Equal("gauge_b06", gauge.m_Gauge.CurrentSprite.name);
        // Values above 1 clamp to the full frame gauge_a10.
        gauge.SetGauge(1.5f);
        Assert.Equal("gauge_a10", gauge.m_Gauge.CurrentSprite.name);
    }

    [Fact]
    public void FighterSkillFillsRunsAndEnds()
    {
        TestEngine.Start();
        CGameSystem game = GameScene.Create();
        EngineHost.RunFrame();
        CFighter fighter = game.m_Fighter1P;
        CSkillGauge gauge = fighter.m_PlayerUIData.m_Skill;
        Assert.True(fighter.m_bAlive);
        // Skill fails while the gauge is empty; it must fill within 120 frames.
        Assert.False(fighter.Skill());

        Assert.True(TestEngine.RunUntil(() => fighter.m_Character.IsAvailableSkill(), 120));
        Assert.Equal("gauge_a10", gauge.m_Gauge.CurrentSprite.name);
        Assert.True(gauge.m_SkillWaitEffect.activeSelf);
        Assert.True(CGameUI.Instance.m_DoubleTab.activeSelf);

        // A successful Skill sets m_bSkillRun, shows the skill effect and hides the double-tap
        // hint. When the run ends, the gauge is empty again.
        Assert.True(fighter.Skill());
        Assert.True(fighter.m_Character.m_bSkillRun);
        Assert.True(gauge.m_SkillEffect.activeSelf);
        Assert.False(CGameUI.Instance.m_DoubleTab.activeSelf);
        Assert.True(TestEngine.RunUntil(() => !fighter.m_Character.m_bSkillRun, 120));
        Assert.False(gauge.m_SkillEffect.activeSelf);
        Assert.False(fighter.m_Character.IsAvailableSkill());
    }

    [Fact]
    public void BombHurtsAnEnemyInRangeAndClearsEnemyBullets()
    {
        TestEngine.Start();
        // Development mode is set before the scene is created so the scene is built with it.
        Singleton<CGameData>.Instance.m_bDevelopmentMode = true;
        CGameSystem game = GameScene.Create();
        EngineHost.RunFrame();

        // The health is far above one bomb's damage, so the enemy survives and the drop can be
        // observed.
        CEnemyBase enemy = Enemy(new Vector3(1f, 2f, 0f), 100000);

        CBullet bullet = GameScene.EnemyBullet(new Vector3(-1f, 3f, 0f));
        Assert.True(bullet.m_This.activeSelf);

        game.m_Fighter1P.m_nBombCount = 1;
        // One bomb in stock: the first call uses it and the second is refused.
        Assert.True(game.m_Fighter1P.Bomb());
        Assert.False(game.m_Fighter1P.Bomb());
        Assert.True(TestEngine.RunUntil(() => enemy.m_nHealth < 100000, 10));
        Assert.True(TestEngine.RunUntil(() => !bullet.m_This.activeSelf, 10));
    }

    [Fact]
    public void EveryCharacterOfTheTableFliesAndRunsItsSkill()
    {
        CGameSystem game = PetTests.Scene();
        // Each level load replaces game with a new scene, so the fighter read after LoadLevel
        // belongs to the new character.
        EngineHost.levelLoader = level => game = GameScene.Create();
        for (int i = 0; i < 10; i++)
        {
            // Every index from 0 to 9 must start with a skill wait time of 100, fill within 120
            // frames run with an argument of 1, and finish its skill within 300 frames.
            BP2NetUser.Instance.currentCharacter = i;
            EngineHost.RunFrame();
            CFighter fighter = game.m_Fighter1P;
            Assert.Equal(100f, fighter.m_Character.m_fSkillWaitTime);
            for (int frame = 0; frame < 120 && !fighter.m_Character.IsAvailableSkill(); frame++)
            {
                EngineHost.RunFrame(1f);
            }
            Assert.True(fighter.Skill());
            Assert.True(TestEngine.RunUntil(() => !fighter.m_Character.m_bSkillRun, 300), "character " + i);
            Application.LoadLevel("game");
            EngineHost.RunFrame();
        }
        // Puts back character 0 so later tests start with the first character.
        BP2NetUser.Instance.currentCharacter = 0;
    }

    [Fact]
    public void RoundBannerShowsTheNextRoundThenHidesItself()
    {
        TestEngine.Start();
        CGameSystem game = GameScene.Create();
        EngineHost.RunFrame();
        CGameUIRound round = CGameUI.Instance.m_Round;
        Assert.True(round.gameObject.activeSelf);
        Assert.Equal("1", round.m_Num.text);
        // The banner starts left of x = 0 showing round 1, hides itself within 200 frames, and
        // Next shows it again with 2 at x = 5. m_nStage reads 1 there, one less than the shown
        // number.
        Assert.True(round.m_Round.position.x < 0f);

        Assert.True(TestEngine.RunUntil(() => !round.gameObject.activeSelf, 200));
        game.m_Ground.Next(false);
        Assert.Equal("2", round.m_Num.text);
        Assert.Equal(5f, round.m_Round.position.x, 3);
        Assert.Equal(1, game.m_Ground.m_nStage);
    }

    [Fact]
    public void DragMovesTheFighterWithinTheScreenADoubleTapRunsAFullSkillAndTheButtonsSwitchTheAttackAndBomb()
    {
        TestEngine.Start();
        CGameSystem game = GameScene.Create();
        EngineHost.RunFrame();
        CFighter fighter = game.m_Fighter1P;
        Vector3 start = fighter.m_Transform.position;

        // The camera shows 12.8 units over the screen's 1280 pixels.
        GameScene.Drag(new Vector2(360f, 300f), new Vector2(460f, 250f));
        // A drag of 100 pixels right and 50 down moves the fighter +1 and -0.5 units.
        Assert.Equal(start.x + 1f, fighter.m_Transform.position.x, 3);
        Assert.Equal(start.y - 0.5f, fighter.m_Transform.position.y, 3);
        // An oversized drag is clamped: y stops at -6.4 and x stays between start + 3.6 and the
        // screen's right edge.
        GameScene.Drag(new Vector2(360f, 300f), new Vector2(5000f, -5000f));
        Assert.Equal(-6.4f, fighter.m_Transform.position.y, 3);
        Assert.InRange(fighter.m_Transform.position.x, start.x + 3.6f, game.m_MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 0f)).x);

        // A double tap before the gauge is full starts nothing; once the gauge fills, the same
        // double tap runs the skill.
        GameScene.Tap(Vector2.zero);
        GameScene.Tap(Vector2.zero);
        Assert.False(fighter.m_Character.m_bSkillRun);
        Assert.True(TestEngine.RunUntil(() => fighter.m_Character.IsAvailableSkill(), 120));
        GameScene.Tap(Vector2.zero);
        GameScene.Tap(Vector2.zero);
        Assert.True(fighter.m_Character.m_bSkillRun);

        UIButton laser = CGameUI.Instance.m_LaserButton.GetComponent<UIButton>();
        // The laser button toggles between LASER and SHOT, and clicks are ignored after
        // EnableButton(false).
        laser.OnClick();
        Assert.Equal(CFighter.ST_ATTACK.LASER, fighter.m_AttackStatus);
        laser.OnClick();
        Assert.Equal(CFighter.ST_ATTACK.SHOT, fighter.m_AttackStatus);
        CGameUI.Instance.EnableButton(false);
        laser.OnClick();
        Assert.Equal(CFighter.ST_ATTACK.SHOT, fighter.m_AttackStatus);

        CGameUI.Instance.EnableButton(true);
        fighter.m_nBombCount = 1;
        // Button 1 fires a bomb: the count drops to 0 and a Bomb(Clone) object appears within 10
        // frames and is gone within 200.
        CGameUI.Instance.m_Button[1].GetComponent<UIButton>().OnClick();
        Assert.Equal(0, fighter.m_nBombCount);
        Assert.True(TestEngine.RunUntil(() => GameObject.Find("Bomb(Clone)") != null, 10));
        Assert.True(TestEngine.RunUntil(() => GameObject.Find("Bomb(Clone)") == null, 200));
    }

    [Fact]
    public void TutorialStopsThePlayForEachStepAndEndsWithItsRound()
    {
        TestEngine.Start();
        // The tutorial state must be set before the scene is created for the play to run as a
        // tutorial.
        CCarrier.Instance.SetState(CCarrier.STATE.INGAME_TUTORIAL);
        string loaded = null;
        // Level loads are recorded instead of run, so the last line can check which scene was
        // asked for.
        EngineHost.levelLoader = level => loaded = level;
        CGameSystem game = GameScene.Create();
        // The first step points at the laser button and waits for it.
        CTutorialSequence first = game.m_TutorialSystem.m_TutorialSequence[0];
        CInGameTutorialTextControl text = CGameUI.Instance.m_TutorialText;
        UIButton laser = CGameUI.Instance.m_LaserButton.GetComponent<UIButton>();
        EngineHost.RunFrame();
        EngineHost.RunFrame();
        Assert.True(text.gameObject.activeSelf);
        Assert.Same(first, text.m_Sequence);
        // While a step shows, time is stopped and the laser button's collider is off, so a click
        // leaves the attack at SHOT.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(CGameUI.Instance.m_LaserButton.collider.enabled);
        laser.OnClick();
        Assert.Equal(CFighter.ST_ATTACK.SHOT, game.m_Fighter1P.m_AttackStatus);
        // The box and its arrow come in real time.
        Assert.True(TestEngine.RunUntil(() => CGameUI.Instance.m_LaserButton.collider.enabled, 3000, 1));
        // Once the collider is on, the click switches to LASER, closes the text, restores time
        // scale 1 and enables the bomb button.
        laser.OnClick();
        Assert.Equal(CFighter.ST_ATTACK.LASER, game.m_Fighter1P.m_AttackStatus);
        Assert.False(text.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(CGameUI.Instance.m_Button[1].collider.enabled);

        // Sequence step 3 ends with a double tap that runs the skill, closes the text and shows
        // the skill-activate object.
        Assert.True(TestEngine.RunUntil(() => text.gameObject.activeSelf, 120));
        Assert.Same(game.m_TutorialSystem.m_TutorialSequence[3], text.m_Sequence);
        GameScene.Tap(Vector2.zero);
        GameScene.Tap(Vector2.zero);
        Assert.True(game.m_Fighter1P.m_Character.m_bSkillRun);
        Assert.False(text.gameObject.activeSelf);
        Assert.True(CGameUI.Instance.m_SkillActivate.activeSelf);

        // Within 10 frames of dying the fighter is alive again. Next then ends the tutorial round,
        // and one more frame loads the main scene.
        game.m_Fighter1P.Die();
        Assert.True(TestEngine.RunUntil(() => game.m_Fighter1P.m_bAlive, 10));
        game.m_Ground.Next(false);
        Assert.Equal(CCarrier.STATE.UI_EXIT_TUTORIAL, CCarrier.Instance.State());
        EngineHost.RunFrame();
        Assert.Equal(CSceneManager.SCENE_NAME, loaded);
    }

    [Fact]
    public void PauseStopsThePlayAndResumingCountsDown()
    {
        TestEngine.Start();
        GameScene.Create();
        EngineHost.RunFrame();
        // Pausing the application stops time. Resuming shows the wait-resume popup and keeps the
        // laser button off until the countdown restores time scale 1.
        EngineHost.SetApplicationPaused(true);
        Assert.Equal(0f, Time.timeScale);
        EngineHost.SetApplicationPaused(false);
        Assert.True(CGameUI.Instance.m_PopupWaitResume.gameObject.activeSelf);
        Assert.False(CGameUI.Instance.m_LaserButton.collider.enabled);
        Assert.True(TestEngine.RunUntil(() => Time.timeScale == 1f, 400, 10));
        Assert.True(CGameUI.Instance.m_LaserButton.collider.enabled);
    }

    /// <summary>
    /// Builds a bare enemy tagged "enemy" with a 2D box collider and no death sounds. Both
    /// transform fields point at its own transform.
    /// </summary>
    private static CEnemyBase Enemy(Vector3 position, int nHealth)
    {
        GameObject enemyObject = new GameObject("enemy");
        enemyObject.tag = "enemy";
        enemyObject.transform.position = position;
        enemyObject.AddComponent<BoxCollider2D>();
        CEnemyBase enemy = enemyObject.AddComponent<CEnemyBase>();
        enemy.m_nHealth = nHealth;
        enemy.m_AudioClipDie = new AudioClip[0];
        enemy.m_ZangaiTargetTransform = enemy.m_Transform = enemy.transform;
        return enemy;
    }

    [Fact]
    public void PlayRunsFromTheLoadoutToItsReportAndBackToTheMainScene()
    {
        LoadedScenes scenes = LogIn();
        int goldBefore = BP2NetUser.Instance.gold;

        // The callback sets the single-play state before loading "loading", whose load creates the
        // game scene.
        BP2Net.Instance.StartPlay(0, retCode =>
        {
            CCarrier.Instance.SetState(CCarrier.STATE.INGAME_SINGLE_PLAY);
            Application.LoadLevel("loading");
        });
        Assert.True(TestEngine.RunUntil(() => scenes.game != null, 3000, 1));
        EngineHost.RunFrame();
        Assert.True(scenes.game.IsSetServerData);
        // After one frame the scene has its server data, which sets the skill time to 3.
        Assert.Equal(3f, scenes.game.m_Fighter1P.m_Character.m_fSkillTime, 3);

        CEnemyBase enemy = Enemy(Vector3.zero, 50);
        enemy.m_nScore = 300;
        enemy.m_nAmberSkySmall = 2;
        scenes.game.m_Fighter1P.m_nBombCount = 1;
        scenes.game.m_Fighter1P.Bomb();
        // The bomb kills the 50-health enemy, so its reference compares equal to null, and its
        // score of 300 appears on the first player's score.
        Assert.True(TestEngine.RunUntil(() => enemy == null, 10));
        Assert.Equal(300, CGameUI.Instance.m_PlayerUIData[0].m_Score.GetScore());

        // WaitNext(0) leads to round 1 once the stage-clear object hides, and the banner shows 2.
        scenes.game.m_Ground.WaitNext(0f);
        Assert.True(TestEngine.RunUntil(() => scenes.game.m_Ground.m_nRound == 1 && !scenes.game.m_Ground.m_StageClear.activeSelf, 600));
        Assert.Equal("2", CGameUI.Instance.m_Round.m_Num.text);

        // A bullet fired at the fighter kills it, which ends the play and loads the main scene.
        GameScene.EnemyBullet(scenes.game.m_Fighter1P.m_Transform.position);
        Assert.True(TestEngine.RunUntil(() => !scenes.game.m_Fighter1P.m_bAlive, 10));
        Assert.True(TestEngine.RunUntil(() => scenes.lastLevel == CSceneManager.SCENE_NAME, 3000, 1));

        CCarrier.Result result = CCarrier.Instance.playResult;
        Assert.Equal(CCarrier.STATE.UI_RESULT_SINGLE_PLAY, CCarrier.Instance.State());
        // The result keeps the score of 300 and round 2. Its gold of 2 matches the enemy's
        // m_nAmberSkySmall and is added to the earlier gold, and 300 becomes the best score.
        Assert.Equal(300u, result.score);
        Assert.Equal(2u, result.round);
        Assert.Equal(2u, result.obtainGold);
        Assert.Equal(goldBefore + 2, CCarrier.Instance.retGold);
        Assert.True(CCarrier.Instance.isBestScore);
        Assert.Equal(300, Me.BestScore);
    }
}
