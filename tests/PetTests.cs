/*
 * Tests the pets and mini-pets the game scene's fighter builds from the player's loadout. Scene
 * logs in through the intro and creates the game scene. Each test then puts a pet, mini-pets or a
 * character into BP2NetUser.Instance and runs a frame so that the fighter takes them up. Volley
 * checks each bullet of a shot's first volley against a table of offset, angle and damage, and its
 * per-frame step. HurtsEachTick checks the per-frame damage of a beam on a stationary enemy.
 * Dispose empties the loadout, because that singleton is shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The pets and mini-pets the fighter of the game scene builds from the loadout, with the prefabs of the content
/// packages PetAttack, MiniPetAttack and SpecialAttack that the login downloads.
/// </summary>
public class PetTests : IDisposable
{
    public void Dispose()
    {
        BP2NetUser.Instance.currentCharacter = 0;
        BP2NetUser.Instance.petInventory.Clear();
        BP2NetUser.Instance.miniPetInventory.Clear();
        BP2NetUser.Instance.currentMiniPet.Clear();
    }

    /// <summary>
    /// Logs in, which downloads the content packages and the base data, and loads the game scene; the play starts on
    /// the next frame, with the loadout the test sets.
    /// </summary>
    internal static CGameSystem Scene()
    {
        TestEngine.Start();
        TestEngine.StartServer();
        CGameSystem game = null;
        // Every level load creates the game scene, so the login's scene change produces the
        // CGameSystem the test waits for.
        EngineHost.levelLoader = level => game = GameScene.Create();
        TestEngine.Intro().OnTouchScreen();
        Assert.True(TestEngine.RunUntil(() => game != null, 3000, 1));
        return game;
    }

    private static CFighter Pet(CGameSystem game, int nIdx, int nShotLevel, int nLaserLevel)
    {
        // The pet goes to the front of the inventory, and currentPet selects it by idx; the frame
        // that follows lets the fighter rebuild with it.
        BP2NetUser.Instance.petInventory.Insert(0, new BP2NetUser.Pet { idx = nIdx, level = 1, shotLevel = nShotLevel, laserLevel = nLaserLevel });
        BP2NetUser.Instance.currentPet = nIdx;
        EngineHost.RunFrame();
        return game.m_Fighter1P;
    }

    /// <summary>
    /// One mini-pet of level nLevel per type, slot by slot (the slots a unit apart).
    /// </summary>
    private static CFighter MiniPets(CGameSystem game, int nLevel, params int[] types)
    {
        for (int i = 0; i < types.Length; i++)
        {
            // The mini-pet idx is i + 1 and goes in slot i; for example, types (2, 4, 6) give idx
            // 1, 2 and 3 in slots 0, 1 and 2.
            BP2NetUser.Instance.miniPetInventory.Add(new BP2NetUser.MiniPet { idx = (ulong)i + 1, type = types[i], level = nLevel });
            BP2NetUser.Instance.currentMiniPet[i] = (ulong)i + 1;
        }
        EngineHost.RunFrame();
        return game.m_Fighter1P;
    }

    private static List<T> Active<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList();
    }

    private static int Damage(CObject bullet)
    {
        // The damage is read by field name through reflection, since CObject itself does not
        // expose it.
        return (int)bullet.GetType().GetField("m_nDamage").GetValue(bullet);
    }

    /// <summary>
    /// Runs to the first volley, fDelay after the attack started, and finds in it one bullet for each
    /// table entry (x, y, angle, damage) around origin; then the first entry's bullet moves by its step.
    /// </summary>
    private static List<T> Volley<T>(Vector3 origin, float fDelay, float fStep, params (float x, float y, float angle, int damage)[] table) where T : CObject
    {
        float fStart = Time.time;
        Assert.True(TestEngine.RunUntil(() => Active<T>().Count > 0, 60));
        // The volley may come up to one frame after fDelay, but no more than 0.001 early.
        Assert.InRange(Time.time - fStart, fDelay - 0.001f, fDelay + Time.deltaTime);
        List<T> bullets = Active<T>();
        Assert.Equal(table.Length, bullets.Count);
        T first = null;
        foreach ((float x, float y, float angle, int damage) in table)
        {
            // The angle is wrapped into the Euler table's index range; for example, -1 becomes 359
            // and 1 stays 1.
            Vector3 direction = CUtil.m_EulerTable[(int)(360f + angle) % 360] * Vector3.up;
            // Single fails the test if no bullet, or more than one, matches an entry's position,
            // direction and damage.
            T bullet = bullets.Single(b => Vector3.Distance(b.m_Transform.position, origin + new Vector3(x, y, 0f)) < 0.001f
                && Vector3.Distance(b.m_Transform.rotation * Vector3.up, direction) < 0.001f && Damage(b) == damage);
            first = first ?? bullet;
        }
        Vector3 before = first.m_Transform.position;
        EngineHost.RunFrame();
        // Only the first entry's bullet is moved, by one frame; its distance must match fStep to
        // three decimals.
        Assert.Equal(fStep, Vector3.Distance(before, first.m_Transform.position), 3);
        return bullets;
    }

    private static CEnemyBase Enemy(Vector3 position)
    {
        GameObject enemyObject = new GameObject("enemy");
        enemyObject.tag = "enemy";
        enemyObject.transform.position = position;
        enemyObject.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
        CEnemyBase enemy = enemyObject.AddComponent<CEnemyBase>();
        // The health is large enough that no test kills the enemy, and HurtsEachTick detects the
        // first hit by comparing against this value.
        enemy.m_nHealth = 1000000;
        return enemy;
    }

    /// <summary>
    /// Once the beam reaches the enemy, each frame takes nDamage off it.
    /// </summary>
    private static void HurtsEachTick(CEnemyBase enemy, int nDamage)
    {
        // After the first hit, three frames in a row must each take exactly nDamage.
        Assert.True(TestEngine.RunUntil(() => enemy.m_nHealth < 1000000, 30));
        for (int i = 0; i < 3; i++)
        {
            int nHealth = enemy.m_nHealth;
            EngineHost.RunFrame();
            Assert.Equal(nHealth - nDamage, enemy.m_nHealth);
        }
    }

    private static int FireEffects(Transform parent)
    {
        // Counts only the active children whose names contain fire_effect.
        return parent.Cast<Transform>().Count(child => child.gameObject.activeSelf && child.name.Contains("fire_effect"));
    }

    [Fact]
    public void KiniroShotFiresItsTableUntilStoppedAndSkipsAnEmptyPool()
    {
        CGameSystem game = Scene();
        CFighter fighter = Pet(game, 3, 1, 1);
        // This pet shows three fire effects while it attacks, and none once stopped.
        Assert.Equal(3, FireEffects(fighter.m_Transform));

        List<CKiniroBulletObject> volley = Volley<CKiniroBulletObject>(fighter.m_Transform.position, 0.03f, 12.5f / 60f,
            (0f, 0.5f, 0f, 25), (-0.08f, 0.2f, -1f, 16), (0.08f, 0.2f, 1f, 16));

        // Empties the pool of the 25-damage bullet. Later volleys still fire the 16-damage entries
        // but add no new 25-damage bullet, so an empty pool skips only its own entry.
        CObjectPool poolA = volley.Single(bullet => bullet.m_nDamage == 25).m_ObjectPool;
        while (poolA.Pop() != null)
        {
        }
        Assert.True(TestEngine.RunUntil(() => Active<CKiniroBulletObject>().Count(bullet => bullet.m_nDamage == 16) > 2, 10));
        Assert.Single(Active<CKiniroBulletObject>(), bullet => bullet.m_nDamage == 25);

        fighter.StopAttack();
        Assert.Equal(0, FireEffects(fighter.m_Transform));
        List<CKiniroBulletObject> flying = Active<CKiniroBulletObject>();
        for (int i = 0; i < 10; i++)
        {
            EngineHost.RunFrame();
        }
        // During ten frames after StopAttack, no bullet appears beyond those already flying.
        Assert.Empty(Active<CKiniroBulletObject>().Except(flying));
    }

    [Fact]
    public void BurusiShotOfATableNoFileHeldTakesLevelOnesFormAndItsLaserHurtsEachTick()
    {
        CGameSystem game = Scene();
        CFighter fighter = Pet(game, 1, 5, 1);
        // At shot level 5, the volley uses the level-5 constants for its delay, speed and damage.
        Volley<CBurusiBulletObject>(fighter.m_Transform.position, CBurusiShotLevelData.BuruShot_M_SInt_Lv_5, CBurusiShotLevelData.BuruShot_M_Spd_Lv_5 / 60f,
            (0f, 0.6f, 0f, CBurusiShotLevelData.BuruShot_M_00100_Dmg_Lv_5));

        CEnemyBase enemy = Enemy(fighter.m_Transform.position + new Vector3(0f, 0.5f, 0f));
        fighter.AttackLaser();
        HurtsEachTick(enemy, CBurusiLaserLevelData.BuruLaser_S_Dmg_Lv_1);
    }

    [Fact]
    public void HirowShotsFireAndItsLaserDamageIsScaledByThePetId()
    {
        CGameSystem game = Scene();
        CFighter fighter = Pet(game, 4, 1, 1);
        Volley<CHirowBulletObject>(fighter.m_Transform.position, CHirowShotLevelData.HiroShot_M_SInt_Def, 15f / 60f, (0f, 0.6f, 0f, 56));

        CEnemyBase enemy = Enemy(fighter.m_Transform.position + new Vector3(0f, 0.5f, 0f));
        fighter.AttackLaser();
        // The laser damage is the level-1 value scaled by 1.14 and truncated; for example, a table
        // value of 100 would give 114 per frame.
        HurtsEachTick(enemy, (int)(CHirowLaserLevelData.HiroLaser_AS_Dmg_Lv_1 * 1.14f));
    }

    [Fact]
    public void RokiShotTablesFireNothingAndItsLaserHurtsEachTick()
    {
        CGameSystem game = Scene();
        CFighter fighter = Pet(game, 0, 1, 1);
        // Thirty frames produce no Roki bullet at all.
        for (int i = 0; i < 30; i++)
        {
            EngineHost.RunFrame();
        }
        Assert.Empty(Active<CRokiBulletObject>());

        CEnemyBase enemy = Enemy(fighter.m_Transform.position + new Vector3(0f, 0.5f, 0f));
        fighter.AttackLaser();
        HurtsEachTick(enemy, CRokiLaserLevelData.RokiLaser_M_Dmg_Lv_1);
    }

    [Fact]
    public void RobinShotFiresFromItsSlot()
    {
        CGameSystem game = Scene();
        CFighter fighter = MiniPets(game, 1, 0);
        Volley<CRobinBulletObject>(fighter.m_MiniPet[0].m_Transform.position, 0.1f, (3f + 0.2f * 3f) / 60f, (0f, 0.3f, 0f, 19));
    }

    [Fact]
    public void HiconVariantIdsPickTheirTables()
    {
        CGameSystem game = Scene();
        CFighter fighter = MiniPets(game, 1, 2, 4, 6);
        Vector3 slot = fighter.m_MiniPet[1].m_Transform.position;
        // The slots are a unit apart, so from the middle slot's position the three mini-pets'
        // bullets sit at x -1, 0 and 1, with damage 15, 17 and 19 for types 2, 4 and 6.
        Volley<CHiconBulletObject>(slot, 0.1f, 6f / 60f, (-1f, 0.3f, 0f, 15), (0f, 0.3f, 0f, 17), (1f, 0.3f, 0f, 19));
    }

    [Fact]
    public void BuriLaserHurtsEachTick()
    {
        CGameSystem game = Scene();
        CFighter fighter = MiniPets(game, 1, 1);
        HurtsEachTick(Enemy(fighter.m_MiniPet[0].m_Transform.position + new Vector3(0f, 0.1f, 0f)), 17);
    }

    [Fact]
    public void KioVariantIdsPickTheirTablesAndStopAttackEndsTheBeams()
    {
        CGameSystem game = Scene();
        CFighter fighter = MiniPets(game, 1, 3, 5, 7);
        // One enemy sits just above each mini-pet, so each beam hits only its own; types 3, 5 and
        // 7 take 13, 15 and 17 per frame.
        CEnemyBase[] enemies = fighter.m_MiniPet.Select(miniPet => Enemy(miniPet.m_Transform.position + new Vector3(0f, 0.1f, 0f))).ToArray();
        HurtsEachTick(enemies[0], 13);
        HurtsEachTick(enemies[1], 15);
        HurtsEachTick(enemies[2], 17);

        fighter.StopAttack();
        int nHealth = enemies[0].m_nHealth;
        EngineHost.RunFrame();
        // After StopAttack, a frame takes nothing more off the first enemy.
        Assert.Equal(nHealth, enemies[0].m_nHealth);
    }

    [Fact]
    public void SpecialLaserFiresWhileTheCharactersSkillRuns()
    {
        CGameSystem game = Scene();
        // The character is changed after the scene is up, and the following frame lets the fighter
        // take it.
        BP2NetUser.Instance.currentCharacter = 6;
        EngineHost.RunFrame();
        CFighter fighter = game.m_Fighter1P;
        CEnemyBase enemy = Enemy(fighter.m_Transform.position + new Vector3(0f, 0.1f, 0f));

        // The gauge fills in the table's time.
        for (int i = 0; i < 120 && !fighter.m_Character.IsAvailableSkill(); i++)
        {
            // Runs one-second frames, at most 120 of them, until the skill gauge is full; the
            // enemy must be unhurt at that point, so only the skill's beam can hurt it.
            EngineHost.RunFrame(1f);
        }
        Assert.Equal(1000000, enemy.m_nHealth);
        Assert.True(fighter.Skill());
        HurtsEachTick(enemy, fighter.m_Character.m_nSkillDamage);
        // Once the skill stops running, a further frame takes no health.
        Assert.True(TestEngine.RunUntil(() => !fighter.m_Character.m_bSkillRun, 240));
        int nHealth = enemy.m_nHealth;
        EngineHost.RunFrame();
        Assert.Equal(nHealth, enemy.m_nHealth);
    }
}
