/*
 * Drives enemies through the game scene that GameScene builds and checks what the game does with
 * them: movement from a packed move table, shooters firing bullet sequences that hurt the fighter,
 * damage that kills an enemy and pays score and amber, and bosses whose death ends boss mode and
 * brings up the stage clear. Each test starts from Scene, which resets the engine, switches
 * development mode on and builds a fresh scene. It then places a prefab from GameScene.EnemyPrefab
 * with GameScene.Place and advances time with EngineHost.RunFrame or TestEngine.RunUntil. Enemies
 * register themselves in CEnemyBase.enemyList on their first frame, so every test runs a frame
 * before it asserts on the list.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Enemies in the game scene, placed as the stage scene places them: a copy of the enemy's prefab (its sprites,
/// collider and shooters, inspector values in development mode) under a ground layer, with its move table.
/// </summary>
public class EnemyTests
{
    /// <summary>
    /// One frame at 30 frames a second. The per-tick distances in the movement test are counted
    /// against this step.
    /// </summary>
    private const float Tick = 1f / 30f;

    /// <summary>
    /// Shared setup for every test here except the one that checks the table row. Development mode
    /// is switched on before the scene is created. That lets a prefab's inspector health stand, so
    /// an enemy made with EnemyPrefab(10) has 10 health.
    /// </summary>
    private static CGameSystem Scene()
    {
        TestEngine.Start();
        Singleton<CGameData>.Instance.m_bDevelopmentMode = true;
        CGameSystem game = GameScene.Create();

        // The bullet prefab is patched after Create has wired it, and before the first frame runs
        // and the pool copies it.
        CBullet bulletPrefab = CBulletManager.Instance.m_BulletPrefab;
        // The flying clip of bullet row 0 loops; its burst clip is not in the library, so it plays once.
        bulletPrefab.m_Animator.Library = bulletPrefab.gameObject.AddComponent<tk2dSpriteAnimation>();
        // The one clip is named as the flying clip of bullet row 0, which the shooter test fires.
        bulletPrefab.m_Animator.Library.clips = new tk2dSpriteAnimationClip[] { new tk2dSpriteAnimationClip { name = "bul_m12_a" } };

        // The first frame runs the scene's start-up, which creates the fighter. The fighter's HP
        // is only set after that, and 10 is the figure the damage tests count down from: 10 to 7
        // to 5.
        EngineHost.RunFrame();
        game.m_Fighter1P.m_nHP = 10;
        return game;
    }

    /// <summary>
    /// Packs one move-table entry. The function goes in bits 25 and up, the direction in bits 16 to
    /// 24 (0 to 511), and the info in the low 16 bits. For example, Move(3, 128, 20) is 3&lt;&lt;25
    /// = 100663296, plus 128&lt;&lt;16 = 8388608, plus 20, giving 109051924. A direction of 512 or
    /// more would spill into the function bits.
    /// </summary>
    private static uint Move(uint nFunc, uint nDir, uint nInfo)
    {
        return (nFunc << 25) | (nDir << 16) | nInfo;
    }

    [Fact]
    public void EnemyWalksItsMoveTableTickByTick()
    {
        // The table starts with a 0 entry and ends with 0xFFFFFFFF. The speed and move entries sit
        // between them.
        CGameSystem game = Scene();
        // Speed 40 is 0.1 a tick; direction 128 of 512 is to the right; 20 is halved to 10 ticks.
        uint[] table = { 0, Move(4, 0, 40), Move(3, 128, 20), 0xFFFFFFFF };
        enemy_st1_zakoBG enemy = GameScene.Place(game, GameScene.EnemyPrefab<enemy_st1_zakoBG>(10), new Vector3(-1f, 2f, 0f), table);

        // The position is taken before any frame has run, so the first frame's move can be
        // compared against it.
        Vector3 vecStart = enemy.transform.localPosition;
        // On the first frame the enemy joins the list but is not yet displaced.
        EngineHost.RunFrame(Tick);
        Assert.Contains(enemy, CEnemyBase.enemyList);
        Assert.Equal(vecStart.x, enemy.transform.localPosition.x, 3);
        // Each of the next ten ticks adds 0.1 to x, so tick 3 is at start + 0.3. The enemy stays
        // in function 3 the whole time.
        for (int i = 1; i <= 10; i++)
        {
            EngineHost.RunFrame(Tick);
            Assert.Equal(vecStart.x + 0.1f * i, enemy.transform.localPosition.x, 3);
            Assert.Equal(3, enemy.m_Func);
        }
        // Two extra frames show the move ended after its ten ticks. x stays at start + 1, and y
        // never changed because direction 128 is straight to the right.
        EngineHost.RunFrame(Tick);
        EngineHost.RunFrame(Tick);
        Assert.Equal(vecStart.x + 1f, enemy.transform.localPosition.x, 3);
        Assert.Equal(vecStart.y, enemy.transform.localPosition.y, 3);
    }

    [Fact]
    public void ShooterFiresItsSequencesAndABulletHurtsTheFighter()
    {
        CGameSystem game = Scene();
        // EnemyPrefab is asked for three shooter components. GetComponent returns the first one,
        // and only that one is given bullets and sequences here.
        enemy_st1_zakoBG prefab = GameScene.EnemyPrefab<enemy_st1_zakoBG>(1000, 3);
        CEnemyShooter shooter = prefab.GetComponent<CEnemyShooter>();
        // Bullet 0 fires one shot. Bullet 1 fires two rounds 0.2 s apart, with three angles each.
        shooter.m_EnemyBullet = new CEnemyBullet[] { new CEnemyBullet { m_fSpeed = 100f, m_nBulletCount = 1, m_nAlgleCount = 1 },
                                                     new CEnemyBullet { m_fSpeed = 100f, m_nBulletCount = 2, m_fDelayTime = 0.2f, m_nAlgleCount = 3 } };
        // Sequence 0 does 3 damage. Sequence 1 waits for sequence 0 and uses position 1 and a
        // 30-degree N-way spread at 1 damage a bullet.
        shooter.m_BulletSequence = new CBulletSequence[] {
            new CBulletSequence { m_nBulletDamage = 3, m_fSequenceDelay = 0.1f },
            new CBulletSequence { m_nBulletDamage = 1, m_nPositionIndex = 1, m_nWaitSequenceIndex = 0, m_fSequenceDelay = 2f,
                                  m_ShootPatternIndex = CBulletSequence.SHOOT_PATTERN.NWAY, m_fShootPatternParameter = new float[] { 30f } },
            new CBulletSequence { m_nWaitSequenceIndex = -2 } };
        GameScene.Place(game, prefab, new Vector3(0f, 4f, 0f), null);
        CFighter fighter = game.m_Fighter1P;

        // Sequence 0 puts one bullet in flight. It hits the fighter, taking HP from 10 to 7, and
        // is then gone.
        Assert.True(TestEngine.RunUntil(() => GameObject.FindGameObjectsWithTag("enemyBullet").Length == 1, 30));
        Assert.True(TestEngine.RunUntil(() => fighter.m_nHP == 7, 200));
        Assert.True(TestEngine.RunUntil(() => GameObject.FindGameObjectsWithTag("enemyBullet").Length == 0, 10));

        // Sequence 1 shows its first round of three bullets, then six once the second round
        // follows.
        Assert.True(TestEngine.RunUntil(() => GameObject.FindGameObjectsWithTag("enemyBullet").Length == 3, 60));
        Assert.True(TestEngine.RunUntil(() => GameObject.FindGameObjectsWithTag("enemyBullet").Length == 6, 30));
        // When all six have cleared, HP is 5. That means two of the damage-1 bullets hit the
        // fighter, taking it from 7 to 5.
        Assert.True(TestEngine.RunUntil(() => GameObject.FindGameObjectsWithTag("enemyBullet").Length == 0, 300));
        Assert.Equal(5, fighter.m_nHP);
    }

    [Fact]
    public void PetBulletDamageKillsTheEnemyWithItsScoreAndAmber()
    {
        CGameSystem game = Scene();
        enemy_st1_zakoBG prefab = GameScene.EnemyPrefab<enemy_st1_zakoBG>(10);
        // The score and amber values are set on the prefab, so the placed copy carries them.
        prefab.m_nScore = 100;
        prefab.m_nAmberSkySmall = 2;
        prefab.m_nAmberGroundSmall = 3;
        prefab.m_nAmberVariable = new int[] { 1, 0, 0 };
        enemy_st1_zakoBG enemy = GameScene.Place(game, prefab, new Vector3(1f, 2f, 0f), null);
        // One frame lets the enemy start up with the prefab's health of 10 before any damage is
        // sent.
        EngineHost.RunFrame();
        CGameData.CPlayerData data = Singleton<CGameData>.Instance.m_1P;

        // Damage equal to the health leaves it at 0 without a kill, and no score is paid. Only the
        // next hit, which takes health below zero, counts as the kill.
        CUtil.SendDamage(enemy.m_Collider, 10, CFighter.PLAYER_TYPE.PLAYER_1P);
        Assert.Equal(0, enemy.m_nHealth);
        Assert.Equal(0, data.m_nScore);

        CUtil.SendDamage(enemy.m_Collider, 4, CFighter.PLAYER_TYPE.PLAYER_1P);
        // The kill pays the prefab's score of 100 and one kill. Amber lands as 3 of type 1 and 3
        // of type 3. The enemy leaves the list at once and its explosion copy is spawned.
        Assert.Equal(100, data.m_nScore);
        Assert.Equal(1, data.m_nKillCount);
        Assert.Equal(3, data.m_nAmber1);
        Assert.Equal(3, data.m_nAmber3);
        Assert.DoesNotContain(enemy, CEnemyBase.enemyList);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        // The enemy object is only gone after the next frame, because Unity destroys objects at
        // the end of a frame. The explosion then removes itself.
        EngineHost.RunFrame();
        Assert.False(enemy);
        Assert.True(TestEngine.RunUntil(() => GameObject.Find("Explosion(Clone)") == null, 10));
    }

    [Fact]
    public void BossDeathEndsBossModeAndClearsTheStage()
    {
        CGameSystem game = Scene();
        St5_Boss prefab = GameScene.EnemyPrefab<St5_Boss>(100);
        // Three health steps of 100 make 300 in total, so the single 301 damage below is enough to
        // finish all of them at once.
        prefab.m_nHealthStep = new int[] { 100, 100, 100 };
        prefab.m_nScore = 1000;
        // The boss needs an animation library on its prefab before it is copied.
        prefab.animat = prefab.gameObject.AddComponent<tk2dSpriteAnimation>();
        St5_Boss boss = GameScene.Place(game, prefab, new Vector3(0f, 5f, 0f), null);
        EngineHost.RunFrame();
        Assert.True(game.IsBoss);
        Assert.True(boss.IsBoss);
        Assert.True(CGameUI.Instance.m_BossHPBar.activeSelf);

        // The boss's collider stays off until its entrance is over. Damage is only sent once the
        // collider is enabled.
        Assert.True(TestEngine.RunUntil(() => boss.m_Collider.enabled, 300));
        CUtil.SendDamage(boss.m_Collider, 301, CFighter.PLAYER_TYPE.PLAYER_1P);
        Assert.False(game.IsBoss);
        Assert.False(CGameUI.Instance.m_BossHPBar.activeSelf);
        // Score after the kill is 370 for the 1P player. The stage clear object is still hidden at
        // this point and only shows within the next 600 frames, by which time the boss is
        // destroyed.
        Assert.Equal(370, Singleton<CGameData>.Instance.m_1P.m_nScore);
        Assert.False(game.m_Ground.m_StageClear.activeSelf);
        Assert.True(TestEngine.RunUntil(() => game.m_Ground.m_StageClear.activeSelf, 600));
        Assert.False(boss);
    }

    [Fact]
    public void EnemyTakesItsStatsFromTheTableRowOfItsName()
    {
        // This test uses the pet tests' scene rather than Scene here. The prefab's inspector
        // health of 1000 and score of 5 are overridden by the values of the table row named
        // enemy_st1_zakoBG: 10 health, 100 score and one amber of type 1.
        CGameSystem game = PetTests.Scene();
        enemy_st1_zakoBG prefab = GameScene.EnemyPrefab<enemy_st1_zakoBG>(1000);
        prefab.m_nScore = 5;
        enemy_st1_zakoBG enemy = GameScene.Place(game, prefab, new Vector3(1f, 2f, 0f), null);
        EngineHost.RunFrame();
        Assert.Equal(10, enemy.m_nHealth);

        // 11 damage against health 10 takes it below zero, which is a kill.
        CUtil.SendDamage(enemy.m_Collider, 11, CFighter.PLAYER_TYPE.PLAYER_1P);
        Assert.Equal(100, Singleton<CGameData>.Instance.m_1P.m_nScore);
        Assert.Equal(1, Singleton<CGameData>.Instance.m_1P.m_nAmber1);
    }

    [Fact]
    public void Stage2BossJoinsAsTheBossAndItsDeathClearsTheStage()
    {
        CGameSystem game = Scene();
        // The stage 2 boss needs no extra wiring beyond the plain enemy prefab.
        enemy_st2_Boss boss = GameScene.Place(game, GameScene.EnemyPrefab<enemy_st2_Boss>(100), new Vector3(0f, 5f, 0f), null);
        EngineHost.RunFrame();
        Assert.Contains(boss, CEnemyBase.enemyList);
        Assert.True(game.IsBoss);
        Assert.True(CGameUI.Instance.m_BossHPBar.activeSelf);

        // 101 damage against a single step of 100 kills the boss. Boss mode ends at once, and the
        // stage clear follows within 600 frames.
        CUtil.SendDamage(boss.m_Collider, 101, CFighter.PLAYER_TYPE.PLAYER_1P);
        Assert.False(game.IsBoss);
        Assert.True(TestEngine.RunUntil(() => game.m_Ground.m_StageClear.activeSelf, 600));
    }

    /// <summary>
    /// Counts the active objects tagged enemyBullet. That tag is on each bullet's collision child,
    /// and inactive pooled bullets are not found.
    /// </summary>
    private static int EnemyBullets()
    {
        return GameObject.FindGameObjectsWithTag("enemyBullet").Length;
    }

    [Fact]
    public void Stage3BossAttacksAfterItsEntranceAndAgainEvery36Seconds()
    {
        CGameSystem game = Scene();
        enemy_st3_Boss prefab = GameScene.EnemyPrefab<enemy_st3_Boss>(100);
        // The stage 3 boss reads an animation library and a part array from its prefab. Each part
        // gets its own collider.
        prefab.animat = prefab.gameObject.AddComponent<tk2dSpriteAnimation>();
        prefab.obj = new GameObject[3];
        for (int i = 0; i < prefab.obj.Length; i++)
        {
            prefab.obj[i] = new GameObject("Part" + i);
            prefab.obj[i].transform.parent = prefab.transform;
            prefab.obj[i].AddComponent<BoxCollider2D>();
            // Shooters go on part 0 with a single default sequence. Whatever fires in this test is
            // counted only as a number of bullets.
            CEnemyShooter shooter = prefab.obj[0].AddComponent<CEnemyShooter>();
            shooter.m_EnemyBullet = new CEnemyBullet[] { new CEnemyBullet { m_fSpeed = 100f } };
            shooter.m_BulletSequence = new CBulletSequence[] { new CBulletSequence() };
        }
        // The stage keeps its boss in view (its move table is stage content): here the ground stands still.
        game.m_Ground.m_CurrentGroundData[0].m_Layer.m_fSpeed = 0f;
        // No move table is given, so the boss stays where it is placed.
        GameScene.Place(game, prefab, new Vector3(0f, 5f, 0f), null);

        // The first attack comes after the entrance, within 400 frames. Its time is noted and the
        // test waits for that bullet to leave.
        Assert.True(TestEngine.RunUntil(() => EnemyBullets() == 1, 400));
        float fFirst = Time.time;
        Assert.True(TestEngine.RunUntil(() => EnemyBullets() == 0, 200));
        // The next bullet is expected 36 seconds after the first, to within one decimal place.
        Assert.True(TestEngine.RunUntil(() => EnemyBullets() == 1, 2400));
        Assert.Equal(36f, Time.time - fFirst, 1);
    }

    [Fact]
    public void LeviImagesTrailTheEnemyAndGoWithIt()
    {
        CGameSystem game = Scene();
        enemy_st1_zakoAS prefab = GameScene.EnemyPrefab<enemy_st1_zakoAS>(10);
        // The speed and angle are set on the prefab. The table holds nothing but its two ends, so
        // the enemy flies on these values alone.
        prefab.m_Speed = 3f;
        prefab.m_Angle = 1f;
        enemy_st1_zakoAS enemy = GameScene.Place(game, prefab, new Vector3(2f, 3f, 0f), new uint[] { 0, 0xFFFFFFFF });
        // The trail images exist after two frames. They are found by the clone's name with _levi
        // and an index appended, and levi1 is not checked.
        EngineHost.RunFrame(Tick);
        EngineHost.RunFrame(Tick);
        tk2dSprite[] levi = { GameObject.Find("enemy_st1_zakoAS(Clone)_levi0").GetComponent<tk2dSprite>(),
                              GameObject.Find("enemy_st1_zakoAS(Clone)_levi2").GetComponent<tk2dSprite>() };
        Assert.Equal("FlyLevi_4", levi[0].renderer.sortingLayerName);

        // One more tick gives the per-tick step. It must exceed 0.05 so that the trail checks
        // cannot pass with an enemy that is standing still.
        Vector3 vecBefore = enemy.transform.position;
        EngineHost.RunFrame(Tick);
        Vector3 vecStep = enemy.transform.position - vecBefore;
        Assert.True(Vector3.Distance(vecStep, Vector3.zero) > 0.05f);
        // levi0 sits two steps behind the enemy and levi2 six steps behind. The nearer image is
        // the more opaque of the two.
        Assert.Equal((enemy.transform.position - vecStep * 2f).x, levi[0].transform.position.x, 3);
        Assert.Equal((enemy.transform.position - vecStep * 6f).y, levi[1].transform.position.y, 3);
        Assert.True(levi[0].color.a > levi[1].color.a);

        // 11 damage kills the 10-health enemy. One frame later both trail images are destroyed
        // with it.
        CUtil.SendDamage(enemy.m_Collider, 11, CFighter.PLAYER_TYPE.PLAYER_1P);
        EngineHost.RunFrame(Tick);
        Assert.False(levi[0]);
        Assert.False(levi[1]);
    }
}
