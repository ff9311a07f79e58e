/*
 * Builds the game scene's object tree for the tests, places enemies the way a stage does, and
 * sends touches. Create wires CGameSystem on an inactive root and only activates it once the
 * camera, ground, fighter, items, characters, bullet manager and HUD are all assigned. Its prefabs
 * live under inactive holders, so they only come to life as copies. EnemyPrefab and St5Boss build
 * enemy prefabs the tests can still change before Place copies them under the first ground layer.
 * Tap and Drag give each touch state a frame of its own through EngineHost.
 */
using System;
using UniPlug;
using UnityEngine;

/// <summary>
/// The host's part for the game scene: its objects as the scene asset lays them out (the start object
/// CGameSystem with the camera, the ground, the HUD, the enemy bullets and the prefabs it instantiates). Sprites,
/// clips and sounds are blank placeholders; the character prefabs differ only in their ids. The pets the fighter
/// carries come from the content packages that the login downloads (none before a login). It also places enemies
/// as a stage scene would and feeds the player's touches.
/// </summary>
static class GameScene
{
    /// <summary>
    /// Returns the wired CGameSystem. Its Start only runs on a later frame, so callers run a frame
    /// before they read the fighter.
    /// </summary>
    public static CGameSystem Create()
    {
        // Prefabs sit under an inactive holder, so their components stay dormant. Copies made with
        // Instantiate come up active in the scene.
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>().orthographicSize = 6.4f;
        camera.AddComponent<tk2dCamera>();
        camera.AddComponent<CSetupCamera>();
        camera.AddComponent<CCameraMove>();

        // The system starts inactive so no component wakes up before its references are set.
        // SetActive(true) at the end wakes them all at once.
        GameObject system = new GameObject("GameSystem");
        system.SetActive(false);
        CGameSystem game = system.AddComponent<CGameSystem>();
        game.m_MainCamera = camera.GetComponent<Camera>();
        game.m_CameraShake = camera.AddComponent<CCameraShake>();
        game.m_Damaged = Child(system, "Damaged", false);
        game.m_AmberManager = system.AddComponent<CAmberManager>();
        game.m_TutorialSystem = system.AddComponent<CTutorialSystem>();
        game.m_TutorialSystem.m_TutorialSequence = new CTutorialSequence[6];
        // Six tutorial steps, each with a single empty text line.
        for (int i = 0; i < game.m_TutorialSystem.m_TutorialSequence.Length; i++)
        {
            // The first step points at the laser button (arrow 2) and waits for it; the fourth waits for the skill.
            game.m_TutorialSystem.m_TutorialSequence[i] = new CTutorialSequence { m_strText = new string[] { string.Empty }, m_bArrow = i == 0,
                m_nArrowIndex = i == 0 ? 2 : 0, m_bWaitAction = i == 0 || i == 3 };
        }
        // One clip a stage, in stage order, for stages 1 to 5.
        game.m_AudioBGM = new AudioClip[] { Clip("stage1"), Clip("stage2"), Clip("stage3"), Clip("stage4"), Clip("stage5") };
        game.m_AudioStageClear = Clip("stageclear");
        game.m_Ground = Ground(system);
        CCloud cloud = Child<CCloud>(system, "Cloud");
        cloud.m_Cloud = new Transform[] { Child(cloud.gameObject, "Cloud0").transform, Child(cloud.gameObject, "Cloud1").transform };
        game.m_FighterPrefab = Fighter(prefabs);
        game.m_ItemPrefab = Item(prefabs);
        // Ten character prefabs, identical except for their ids of 0 to 9.
        game.m_CharacterPrefab = new CPlayerCharacter[10];
        for (int i = 0; i < game.m_CharacterPrefab.Length; i++)
        {
            game.m_CharacterPrefab[i] = Character(prefabs);
            game.m_CharacterPrefab[i].m_nID = i;
        }
        Child<CBulletManager>(system, "BulletManager").m_BulletPrefab = BulletPrefab();
        Hud(system);
        system.SetActive(true);
        return game;
    }

    /// <summary>
    /// The child is put under its parent before its active state is set. That way an inactive
    /// parent keeps an active child dormant.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    private static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    private static CGround Ground(GameObject system)
    {
        // Three scroll layers with speeds 1, 2 and 3. Placed enemies go under layer 0, and a test
        // can set that layer's speed to zero to hold them still.
        CGround ground = Child<CGround>(system, "Ground");
        ground.m_CurrentGroundData = new CGroundData[3];
        for (int i = 0; i < ground.m_CurrentGroundData.Length; i++)
        {
            CGroundLayer layer = Child<CGroundLayer>(ground.gameObject, "Layer" + i);
            layer.m_fSpeed = i + 1;
            ground.m_CurrentGroundData[i] = new CGroundData { m_Layer = layer };
        }
        // The stage clear starts hidden. The boss tests wait for it to be shown.
        CGameUIStageClear stageClear = Child<CGameUIStageClear>(ground.gameObject, "StageClear", false);
        stageClear.m_LoadingEffect = Child<tk2dSprite>(stageClear.gameObject, "LoadingEffect");
        ground.m_StageClear = stageClear.gameObject;
        return ground;
    }

    private static CFighter Fighter(GameObject prefabs)
    {
        GameObject fighter = Child(prefabs, "Fighter");
        // The Player tag and the small 0.2 by 0.2 collider are what enemy bullets hit.
        fighter.tag = "Player";
        fighter.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        CFighter result = fighter.AddComponent<CFighter>();
        result.m_AudioClipSkill = new AudioClip[] { Clip("skill_ready"), Clip("skill") };
        result.m_AudioClipDamaged = new AudioClip[] { Clip("hit") };
        // Hirow's ids are 2, 4 and 6 (its laser's damage rates); the scene's order of the others is not in the tree, so
        // they follow the mini-pets' (Hicon 2, 4, 6 and Kio 3, 5, 7).
        result.m_PetPrefab = Load<CPet>("PetAttack", "Roki", "Burusi", "Hirow", "Kiniro", "Hirow", "Kiniro", "Hirow", "Kiniro");
        foreach (CPet pet in result.m_PetPrefab)
        {
            pet.m_AudioClipLaser = new AudioClip[] { Clip("laser") };
        }
        result.m_MiniPetPrefab = Load<CMiniPet>("MiniPetAttack", "Robin", "Buri", "Hicon", "Kio", "Hicon", "Kio", "Hicon", "Kio");
        CMiniPet[] specialLaser = Load<CMiniPet>("SpecialAttack", "SpecialLaserSkill");
        // The special laser package holds one prefab, and the first entry is taken when it is
        // present.
        result.m_SpecialLaserSkillPrefab = specialLaser.Length > 0 ? specialLaser[0] : null;
        result.m_MiniPetSlot = new Transform[4];
        // Four mini-pet slots spread across the fighter at x of -1.5, -0.5, 0.5 and 1.5, all at y
        // = -0.5.
        for (int i = 0; i < result.m_MiniPetSlot.Length; i++)
        {
            result.m_MiniPetSlot[i] = Child(fighter, "MiniPetSlot" + i).transform;
            result.m_MiniPetSlot[i].localPosition = new Vector3(i - 1.5f, -0.5f, 0f);
        }
        return result;
    }

    /// <summary>
    /// The power item that enemies leave: its sprite, whose clip of each type (bomb, laser, shot, max) lasts a second,
    /// its glow, the change effect and the pick-up banner.
    /// </summary>
    private static item_power Item(GameObject prefabs)
    {
        GameObject root = Child(prefabs, "item_power");
        root.AddComponent<BoxCollider2D>().isTrigger = true;
        item_power item = root.AddComponent<item_power>();
        item.m_ItemObject = Child<tk2dSpriteAnimator>(root, "Item");
        item.m_ItemObject.Library = item.m_ItemObject.gameObject.AddComponent<tk2dSpriteAnimation>();
        // One clip per item type in the order bomb, laser, shot, max. Each has 30 blank frames and
        // plays once.
        item.m_ItemObject.Library.clips = Array.ConvertAll(new[] { "Bomb", "Laser", "Shot", "Max" }, clip => new tk2dSpriteAnimationClip
        {
            name = clip, frames = new tk2dSpriteAnimationFrame[30], wrapMode = tk2dSpriteAnimationClip.WrapMode.Once
        });
        item.m_Effect = Child<Renderer>(root, "Glow");
        item.m_EffectTexture = new Texture2D[4];
        item.m_Change = Child<tk2dSpriteAnimator>(root, "Change", false);
        // The banner starts hidden. Its plate and text animate inside it.
        item.m_EffectObject = Child(root, "Banner", false);
        item.m_Plate = Child<tk2dSpriteAnimator>(item.m_EffectObject, "Plate");
        item.m_Text = Child<tk2dSpriteAnimator>(item.m_EffectObject, "Text");
        return item;
    }

    /// <summary>
    /// The prefabs of a content package as the login leaves it in the cache; none before a login.
    /// </summary>
    private static T[] Load<T>(string package, params string[] names) where T : Component
    {
        AssetBundle bundle = CCache.bundle(package);
        // Each name is loaded from the cached bundle and cast to T, in the order the names are
        // given.
        return bundle == null ? new T[0] : Array.ConvertAll(names, name => (T)bundle.Load(name, typeof(T)));
    }

    private static CPlayerCharacter Character(GameObject prefabs)
    {
        // The character's bomb is a prefab of its own: a 7 by 10 trigger that deals 100 damage,
        // checks every update and is destroyed after 2 seconds.
        GameObject bomb = Child(prefabs, "Bomb");
        BoxCollider2D area = bomb.AddComponent<BoxCollider2D>();
        area.isTrigger = true;
        area.size = new Vector2(7f, 10f);
        CCharacterBomb characterBomb = bomb.AddComponent<CCharacterBomb>();
        characterBomb.m_nDamage = 100;
        characterBomb.m_bCheckUpdate = true;
        characterBomb.m_fDestroyTime = 2f;
        characterBomb.m_Ani = bomb.AddComponent<tk2dSprite>();
        Child(bomb, "Particle").AddComponent<Renderer>().gameObject.AddComponent<CParticleOrder>();

        GameObject root = Child(prefabs, "Character");
        root.AddComponent<Animation>();
        CPlayerCharacter character = root.AddComponent<CPlayerCharacter>();
        character.m_Bomb = bomb;
        character.m_AudioClipDie = new AudioClip[] { Clip("die0"), Clip("die1") };
        character.m_AudioClipBomb = new AudioClip[] { Clip("bomb0"), Clip("bomb1"), Clip("bomb2") };
        character.m_AudioClipAppear = Clip("appear");
        character.m_fSkillWaitTime = 1f;
        character.m_fSkillTime = 1f;

        // The shield effect starts hidden under the character.
        CMaiSkillEffect shield = Child<CMaiSkillEffect>(root, "Shield", false);
        shield.gameObject.AddComponent<tk2dSpriteAnimator>();
        character.m_ShieldEffect = shield;

        // Shot and shot-collision are separate prefabs under the inactive holder. The character
        // copies them as it fires.
        GameObject shotCollision = Child(prefabs, "ShotCollision");
        character.m_ShotCollisionPrefab = shotCollision.AddComponent<CYuriCollisionEffectObject>();
        character.m_ShotCollisionPrefab.m_Animator = shotCollision.AddComponent<tk2dSpriteAnimator>();
        GameObject shot = Child(prefabs, "Shot");
        shot.AddComponent<BoxCollider2D>().isTrigger = true;
        Child<tk2dSpriteAnimator>(shot, "Sprite");
        character.m_ShotPrefab = shot.AddComponent<CYuriBulletObject>();
        character.m_fShotSpeed = 6f;
        return character;
    }

    /// <summary>
    /// Makes count child sprites named name0 to name(count-1).
    /// </summary>
    private static tk2dSprite[] Sprites(GameObject parent, string name, int count)
    {
        tk2dSprite[] sprites = new tk2dSprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = Child<tk2dSprite>(parent, name + i);
        }
        return sprites;
    }

    private static CGameUI.CPlayerUIData PlayerUI(CGameUI ui, string player)
    {
        // Nine digit sprites for the score. The skill wait effect starts hidden and turns at 90
        // when shown.
        CGameUIScore score = Child<CGameUIScore>(ui.m_HUD, "Score" + player);
        score.m_SocreSprite = Sprites(score.gameObject, "Digit", 9);
        CSkillGauge skill = Child<CSkillGauge>(ui.m_HUD, "SkillGauge" + player);
        skill.m_Character = Child(skill.gameObject, "Character");
        skill.m_SkillEffect = Child(skill.gameObject, "SkillEffect");
        skill.m_SkillWaitEffect = Child(skill.gameObject, "SkillWaitEffect", false);
        skill.m_SkillWaitEffect.AddComponent<CGameUIRotation>().speed = 90f;
        skill.m_Gauge = Child<tk2dSprite>(skill.gameObject, "Gauge");
        return new CGameUI.CPlayerUIData { m_Score = score, m_Skill = skill };
    }

    private static void Hud(GameObject system)
    {
        CGameUI ui = Child<CGameUI>(system, "GameUI");
        ui.m_HUD = Child(ui.gameObject, "HUD");
        ui.m_DoubleTab = Child(ui.gameObject, "DoubleTab", false);
        ui.m_DoubleTab.AddComponent<tk2dSprite>();
        ui.m_DoubleTab.AddComponent<CGameUIFadeAni>();
        ui.m_SkillActivate = Child(ui.gameObject, "SkillActivate", false);
        ui.m_SkillActivate.AddComponent<CSkillEffect>().m_bWaitTime = 1f;
        ui.m_LaserButton = Child(ui.gameObject, "LaserButton");
        ui.m_LaserButton.AddComponent<BoxCollider>();
        // The buttons call CGameUI's handlers by method name. The laser button comes first in
        // m_Button and the bomb button second.
        ui.m_LaserButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui, "OnClickLaser"));
        GameObject bombButton = Child(ui.gameObject, "BombButton");
        bombButton.AddComponent<BoxCollider>();
        bombButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(ui, "OnClickBomb"));
        ui.m_Button = new GameObject[] { ui.m_LaserButton, bombButton };

        // Data for player 1 comes before player 2.
        ui.m_PlayerUIData = new CGameUI.CPlayerUIData[] { PlayerUI(ui, "1P"), PlayerUI(ui, "2P") };

        ui.m_ControlBox = Child<CGameUIControlBox>(ui.m_HUD, "ControlBox");
        tk2dSprite[] box = Sprites(ui.m_ControlBox.gameObject, "Box", 3);
        ui.m_ControlBox.m_SpriteDefault = box[0];
        ui.m_ControlBox.m_SpriteState = box[1];
        ui.m_ControlBox.m_SpriteText = box[2];

        // Overlays such as the round, game over, boss attack, boss HP and resume popups start
        // hidden, and the game shows them when needed.
        ui.m_Round = Child<CGameUIRound>(ui.gameObject, "Round", false);
        ui.m_Round.m_RoundSprite = Child<tk2dSprite>(ui.m_Round.gameObject, "Banner");
        ui.m_Round.m_Round = ui.m_Round.m_RoundSprite.transform;
        ui.m_Round.m_Num = Child<tk2dTextMesh>(ui.m_Round.gameObject, "Number");
        ui.m_Round.m_NumTransform = ui.m_Round.m_Num.transform;

        ui.m_GameOver = Child<CGameUIGameOver>(ui.gameObject, "GameOver", false);
        ui.m_GameOver.gameObject.AddComponent<tk2dSprite>();
        ui.m_GameOver.gameObject.AddComponent<CGameUILocalization>().m_LocalizationKey = "GAME_OVER";

        ui.m_BossAttack = Child<CInGameBossAttack>(ui.gameObject, "BossAttack", false);
        tk2dSprite[] banner = Sprites(ui.m_BossAttack.gameObject, "Banner", 3);
        ui.m_BossAttack.m_BG = banner[0];
        ui.m_BossAttack.m_Top = banner[1];
        ui.m_BossAttack.m_Bottom = banner[2];
        ui.m_BossHPBar = Child(ui.gameObject, "BossHPBar", false);
        ui.m_BossHP = Child<tk2dSlicedSprite>(ui.m_BossHPBar, "HP");
        CProgressbarDamagedHP damagedHP = Child<CProgressbarDamagedHP>(ui.m_BossHPBar, "DamagedHP");
        damagedHP.m_SliceTargetSprite = ui.m_BossHP;
        damagedHP.m_SliceSprite = damagedHP.gameObject.AddComponent<tk2dSlicedSprite>();
        ui.m_BossHPCheck = new Transform[] { Child(ui.m_BossHPBar, "Check1").transform, Child(ui.m_BossHPBar, "Check2").transform };

        ui.m_PopupWaitResume = Child<CInGamePopupWaitResume>(ui.gameObject, "WaitResume", false);
        ui.m_PopupWaitResume.m_CountTexture = Child<tk2dSprite>(ui.m_PopupWaitResume.gameObject, "Count");

        CInGameTutorialTextControl text = Child<CInGameTutorialTextControl>(ui.gameObject, "TutorialText", false);
        // Three arrows. A tutorial step with arrow index 2 uses Arrow2, as the first step set in
        // Create does.
        text.m_Arrow = new Transform[] { Child(text.gameObject, "Arrow0", false).transform, Child(text.gameObject, "Arrow1", false).transform, Child(text.gameObject, "Arrow2", false).transform };
        text.m_Text = Child<TextMesh>(text.gameObject, "Text");
        text.m_Touch = Child<tk2dSpriteAnimator>(text.gameObject, "Touch");
        text.m_TouchText = Child(text.gameObject, "TouchText");
        text.m_Reco = Child(text.gameObject, "Reco").transform;
        text.m_Rasa = Child(text.gameObject, "Rasa").transform;
        text.m_TextBoxTop = Child(text.gameObject, "TextBoxTop").transform;
        text.m_TextBoxBottom = Child(text.gameObject, "TextBoxBottom").transform;
        ui.m_TutorialText = text;
    }

    /// <summary>
    /// An enemy's prefab as a stage scene holds it (its sprites, collider, shooters and explosion; the inspector's
    /// health, used in development mode), named as its row of the enemy table.
    /// </summary>
    public static T EnemyPrefab<T>(int nHealth, int nShooters = 0) where T : CEnemyBase
    {
        // Each call makes a new inactive holder, so a test can change the prefab it gets back
        // before Place copies it.
        GameObject prefabs = new GameObject("EnemyPrefabs");
        prefabs.SetActive(false);
        // The root is named after the enemy type, which matches the enemy table row. Copies are
        // then named with (Clone) appended, which is the name the trail test looks up.
        GameObject root = new GameObject(typeof(T).Name);
        root.transform.parent = prefabs.transform;
        root.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        // Shooter components are added before the enemy component itself.
        for (int i = 0; i < nShooters; i++)
        {
            root.AddComponent<CEnemyShooter>();
        }
        T enemy = root.AddComponent<T>();
        enemy.m_EnemyInfoList = new CEnemyInfo[3];
        for (int i = 0; i < enemy.m_EnemyInfoList.Length; i++)
        {
            // Three sprite parts named with the type name and _P000 to _P002.
            GameObject part = new GameObject(typeof(T).Name + "_P00" + i);
            part.transform.parent = root.transform;
            enemy.m_EnemyInfoList[i] = new CEnemyInfo { m_Sprite = part.AddComponent<tk2dSprite>() };
        }
        // Only the first health step holds health, so a damage greater than nHealth kills.
        enemy.m_nHealthStep = new int[] { nHealth, 0, 0 };
        enemy.m_AudioClipDie = new AudioClip[0];
        GameObject explosion = new GameObject("Explosion");
        explosion.transform.parent = prefabs.transform;
        explosion.AddComponent<tk2dSpriteAnimator>();
        explosion.AddComponent<CExplosionCtrl>();
        // All three explosion slots share one prefab. Its copy is named Explosion(Clone), which is
        // the name the kill test looks for.
        enemy.m_Explosion = new GameObject[] { explosion, explosion, explosion };
        return enemy;
    }

    /// <summary>
    /// Places an enemy as the stage does: a copy of its prefab under a ground layer, with its move table.
    /// </summary>
    public static T Place<T>(CGameSystem game, T prefab, Vector3 vecPos, uint[] moveTable) where T : CEnemyBase
    {
        // The copy is made at the given world position and then put under ground layer 0. Setting
        // the parent keeps its world position.
        T enemy = (T)UnityEngine.Object.Instantiate(prefab, vecPos, Quaternion.identity);
        enemy.transform.parent = game.m_Ground.m_CurrentGroundData[0].m_Layer.transform;
        // A null move table is passed on as it is. The tests that do this place enemies that do
        // not need to move.
        enemy.SetDefaultData(moveTable, 10, false, 0);
        return enemy;
    }

    /// <summary>
    /// Stage 5's boss, with which the tutorial's stage ends: the parts its phases show and hide, and its clips.
    /// </summary>
    public static St5_Boss St5Boss()
    {
        // Built on the plain enemy prefab with 100 health.
        St5_Boss boss = EnemyPrefab<St5_Boss>(100);
        GameObject root = boss.gameObject;
        boss.m_AudioClipStep1 = boss.m_AudioClipStep2 = new AudioClip[0];
        boss.animat = root.AddComponent<tk2dSpriteAnimation>();
        // 15 clips named st5_boss_0 to st5_boss_14 and five child animators.
        boss.animat.clips = new tk2dSpriteAnimationClip[15];
        boss._animator = new tk2dSpriteAnimator[5];
        for (int i = 0; i < boss.animat.clips.Length; i++)
        {
            boss.animat.clips[i] = new tk2dSpriteAnimationClip { name = "st5_boss_" + i };
        }
        for (int i = 0; i < boss._animator.Length; i++)
        {
            boss._animator[i] = Child<tk2dSpriteAnimator>(root, "Animator" + i);
        }
        boss.Boss_1 = Child(root, "Boss_1");
        // Only the first phase's body, the head guard, the right arm and Rasa start active. The
        // later phases and the arm start hidden.
        boss.Boss_2 = Child(root, "Boss_2", false);
        boss.Boss_3 = Child(root, "Boss_3", false);
        boss.Boss_Arm = Child(root, "Boss_Arm", false);
        boss.Boss_Head_guard = Child(root, "Boss_Head_guard");
        boss.Arm_R = Child(root, "Arm_R");
        boss.Rasa = Child(root, "Rasa");
        return boss;
    }

    /// <summary>
    /// A tap: a frame with the finger on the screen at position, then one with it lifted.
    /// </summary>
    public static void Tap(Vector2 position)
    {
        EngineHost.Touch(position, true);
        EngineHost.RunFrame();
        EngineHost.Touch(position, false);
        EngineHost.RunFrame();
    }

    /// <summary>
    /// Three frames: the finger goes down at from, moves to to, and lifts at to. Each state gets a
    /// frame, so the game sees the movement between them.
    /// </summary>
    public static void Drag(Vector2 from, Vector2 to)
    {
        EngineHost.Touch(from, true);
        EngineHost.RunFrame();
        EngineHost.Touch(to, true);
        EngineHost.RunFrame();
        EngineHost.Touch(to, false);
        EngineHost.RunFrame();
    }

    /// <summary>
    /// The enemy bullet's prefab, with its trigger.
    /// </summary>
    public static CBullet BulletPrefab()
    {
        // The prefab is inactive so that pooled copies stay dormant until they are fired.
        GameObject prefab = new GameObject("Bullet");
        prefab.SetActive(false);
        // The rigidbody on the root lets the trigger collider on the child report hits.
        prefab.AddComponent<Rigidbody2D>();
        CBullet bulletPrefab = prefab.AddComponent<CBullet>();
        bulletPrefab.m_Animator = prefab.AddComponent<tk2dSpriteAnimator>();
        bulletPrefab.m_AniTransform = prefab.transform;
        GameObject collision = new GameObject("Collision");
        collision.transform.parent = prefab.transform;
        // The collision child carries the enemyBullet tag, which the tests count bullets by.
        collision.tag = "enemyBullet";
        collision.AddComponent<BoxCollider2D>().isTrigger = true;
        collision.AddComponent<CBulletCollision>().m_Parent = bulletPrefab;
        return bulletPrefab;
    }

    /// <summary>
    /// An enemy bullet in flight, from a pool as the enemies fire them.
    /// </summary>
    public static CBullet EnemyBullet(Vector3 position)
    {
        // A pool of a single bullet, created without a parent.
        CObjectPool pool = new CObjectPool();
        pool.m_ObjectPrefab = BulletPrefab();
        pool.CreatePool(null, 1, false);
        CBullet bullet = (CBullet)pool.Pop();
        // The bullet is positioned and set up before it is activated, so its first active frame
        // already starts from the given position.
        bullet.m_Transform.position = position;
        bullet.Set(null, 0, 1, 180, 1f, 0f);
        bullet.m_This.SetActive(true);
        return bullet;
    }
}
