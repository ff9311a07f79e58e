/*
 * Drives the game's scripts from start to finish without an engine. Main points persistentDataPath
 * at a temp folder for this process, starts a local GameServer for web and live traffic, builds
 * the intro scene, and sets EngineHost.levelLoader so that each scene the scripts load is captured
 * in main or game. After a touch starts the login, Run advances frames until the main scene exists
 * and auto-login has finished. Tutorial, Loadout and Play then run in that order, each starting
 * from the state the one before left behind. The process returns 0 only if all three succeed, and
 * the server and temp folder are removed whether or not they do.
 */
using System;
using System.IO;
using System.Threading;
using RobinGameServer;
using UniPlug;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game's start: builds the intro scene's start objects, runs frames,
/// touches the screen, follows the level loads to the main scene and the game scene, taps the
/// screens' buttons, places the stages' enemies, plays by touch and prints each step.
/// </summary>
public static class Example
{
    public static int Main()
    {
        // The content cache goes beside persistentDataPath, so both stay under temp.
        string temp = Path.Combine(Path.GetTempPath(), "robin-example-" + Environment.ProcessId);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(temp, "files"));
        // This port is used twice: the web listener binds to it, and the default client URL below
        // points at it, so the two always agree.
        int port = RobinGameServer.Program.Port("ROBIN_SERVER_PORT", GameServer.DEFAULT_WEB_PORT);
        // A ROBIN_SERVER_URL that is already set is kept as it is. Only when it is unset does the
        // client get the local server's URL, which keeps the trailing slash that the listener's
        // prefix also has.
        if (Environment.GetEnvironmentVariable("ROBIN_SERVER_URL") == null)
        {
            Environment.SetEnvironmentVariable("ROBIN_SERVER_URL", "http://127.0.0.1:" + port + "/");
        }
        GameServer server = new GameServer();
        // The server has to be listening before the intro touch below, because that touch starts a
        // login that goes to it.
        server.Start(port, RobinGameServer.Program.Port("ROBIN_LIVE_PORT", GameServer.DEFAULT_LIVE_PORT));
        Console.WriteLine("game server stand-in on 127.0.0.1:" + port);

        // The intro scene as it is saved.
        CIntroScreen intro = Scenes.Intro("example");

        // Both locals are written by the levelLoader lambda as levels load. The steps below read
        // them through Func wrappers, so they always see the newest scene instead of the one
        // current when the step was called.
        CSceneManager main = null;
        CGameSystem game = null;
        // Level "loading" builds the game scene, and every other level builds a new CSceneManager.
        // When the tutorial ends and the main scene loads again, main is replaced, and Tutorial
        // detects this by comparing it with the instance it saved.
        EngineHost.levelLoader = level =>
        {
            Console.WriteLine("scene loaded: " + level);
            if (level == "loading")
            {
                game = GameScene.Create();
                return;
            }
            main = Scenes.Main("example");
        };

        intro.OnTouchScreen();
        Console.WriteLine("touch: login ready, server " + BP2Net.Instance.serverUrl);
        // These handlers only print progress and do not decide success; the checks after them use
        // main and m_bAutoLoginComplete. They are attached after OnTouchScreen, so an event raised
        // during that call itself is not printed.
        BP2NetResponseHandler handler = BP2NetResponseHandler.Instance;
        handler.termsAgreeReady += retCode => Console.WriteLine("terms agreed: " + retCode);
        handler.resourceDownloadReady += ok => Console.WriteLine("content download: " + ok);
        handler.snsLoginComplete += retCode => Console.WriteLine("signed in: member " + BP2NetUser.Instance.userId);
        handler.gameServerWebLoginComplete += retCode => Console.WriteLine(string.Format("game server login: user {0}, level {1}, gold {2}, jewel {3}, larva {4}",
            BP2NetUser.Instance.userIdx, BP2NetUser.Instance.level, BP2NetUser.Instance.gold, BP2NetUser.Instance.jewel, BP2NetUser.Instance.larva));
        handler.refreshServerLidstComplete += retCode => Console.WriteLine("live server: " + BP2Net.Instance.liveServerIp + ":" + BP2Net.Instance.liveServerPort);
        handler.loadBaseDataComplete += ok => Console.WriteLine("base data: " + BP2Net.Instance.baseData.Count + " tables");
        handler.loadFriendsComplete += ok => Console.WriteLine("friends: " + BP2NetFriends.Instance.mutualFriends.Count);

        // The result starts as failure, so a login that never finishes returns 1.
        int result = 1;
        // The second wait starts only once the main scene exists, and each Run call has its own
        // 3000-frame limit.
        if (!Run(() => main != null) || !Run(() => BP2NetClient.Instance.m_bAutoLoginComplete == 1))
        {
            Console.WriteLine("the login did not finish");
        }
        else
        {
            Console.WriteLine("live server login done");
            // Because && short-circuits, a failed Tutorial skips Loadout and Play, and a failed
            // Loadout skips Play.
            result = Tutorial(() => main, () => game) && Loadout(() => main) && Play(() => main, () => game) ? 0 : 1;
        }
        // The server is stopped before the recursive delete of the temp folder, which also holds
        // the content cache.
        server.Stop();
        Directory.Delete(temp, true);
        return result;
    }

    /// <summary>
    /// A new player names himself on the first screen, then the tutorial screen starts the tutorial's play, whose
    /// steps he does by touch; its boss (placed as the tutorial's stage would) killed, its round is over and the game
    /// scene goes back to the main menu.
    /// </summary>
    private static bool Tutorial(Func<CSceneManager> main, Func<CGameSystem> game)
    {
        // The first screen after login is cast straight to CNickname, so any other screen there
        // throws InvalidCastException.
        if (!Run(() => main().screen != null))
        {
            return false;
        }
        CNickname nickname = (CNickname)main().screen;
        Console.WriteLine("main scene shows: " + nickname.GetType().Name);
        // This first tap comes before a name is entered; the tooltip text printed next is the
        // refusal. The second tap, after the name is set, leads to the "loading" level, and the
        // levelLoader then fills in game.
        Tap(nickname, "BGPanel/BtnClose");
        Console.WriteLine("close with no name: refused (" + nickname.transform.Find("02_LblToolTip").GetComponent<UILabel>().text + ")");
        nickname.m_inputNick.value = "robin";
        Tap(nickname, "BGPanel/BtnClose");
        if (!Run(() => game() != null))
        {
            return false;
        }
        Console.WriteLine("name taken: " + BP2NetUser.Instance.nickName + "; the tutorial screen starts the tutorial's play: " + CCarrier.Instance.State()
            + ", tutorial mode " + game().m_IsTutorialMode);
        // This instance is kept so the main scene's later reload can be detected at the end of the
        // round.
        CSceneManager first = main();
        CInGameTutorialTextControl text = CGameUI.Instance.m_TutorialText;
        // The tutorial is waiting for its laser step once its text box is visible and the laser
        // button's collider is enabled.
        if (!Run(() => text.gameObject.activeSelf && CGameUI.Instance.m_LaserButton.collider.enabled))
        {
            return false;
        }
        CFighter fighter = game().m_Fighter1P;
        CGameUI.Instance.m_LaserButton.GetComponent<UIButton>().OnClick();
        Console.WriteLine(string.Format("tutorial step 1, its arrow on the laser button: the button tapped, attack {0}, step closed {1}", fighter.m_AttackStatus,
            !text.gameObject.activeSelf));
        // The skill gauge fills in game time.
        Run(() => text.gameObject.activeSelf, 0.1f);
        // The 0.1 s step in the wait above gives up to 300 s of game time within Run's 3000
        // frames, against 50 s at the default 1/60. The two taps at one point are the double tap
        // the step asks for.
        GameScene.Tap(Vector2.zero);
        GameScene.Tap(Vector2.zero);
        Console.WriteLine(string.Format("tutorial step 4, the skill gauge full: a double tap, skill {0}, step closed {1}", fighter.m_Character.m_bSkillRun,
            !text.gameObject.activeSelf));

        // The boss is placed at (0, 4, 0) with no parent. The waits that follow do not check their
        // results, so a timeout just carries on to the printout.
        St5_Boss boss = GameScene.Place(game(), GameScene.St5Boss(), new Vector3(0f, 4f, 0f), null);
        Run(() => text.gameObject.activeSelf);
        // A tap while the line is typed shows it whole; one on the whole line closes the box.
        while (text.gameObject.activeSelf && Run(() => text.m_TouchText.activeSelf))
        {
            GameScene.Tap(Vector2.zero);
        }
        Console.WriteLine("the tutorial's boss " + boss.name + " (health " + boss.m_nHealth + ") comes: tutorial step 6, its talk box closed by taps");
        // `!boss` becomes true once the boss is destroyed, through UnityEngine.Object's bool
        // conversion.
        Run(() => !boss);
        Console.WriteLine("the pet's laser kills the boss: score " + Singleton<CGameData>.Instance.m_1P.m_nScore);
        Run(() => game().m_Ground.m_StageClear.activeSelf);
        Console.WriteLine("stage clear");
        // The main scene counts as reloaded when levelLoader has built a CSceneManager other than
        // first and that new one shows a screen.
        if (!Run(() => main() != first && main().screen != null))
        {
            return false;
        }
        Console.WriteLine("the tutorial's round is over: " + CCarrier.Instance.State() + ", main scene shows: " + main().screen.GetType().Name);
        return true;
    }

    /// <summary>
    /// From the main menu: the settings' coupon popup gives a mini-pet for a code the server stand-in knows, and the
    /// management screen (the main menu's pet button) chooses the pet and mounts the mini-pet on the open slot.
    /// </summary>
    private static bool Loadout(Func<CSceneManager> main)
    {
        // Button paths are relative to the current screen's transform. A path Find cannot resolve
        // makes Tap throw instead of returning false.
        Tap(main().screen, "BtnGameSetting");
        Tap(main().screen, "Anchor_Center/04_Box_Etc/BtnCoupon");
        CPopupManager popups = CPopupManager.Instance;
        popups.transform.Find("PopCoupon(Clone)/Background/Input/Input01").GetComponent<UIInput>().value = "MINIPET0";
        Tap(popups, "PopCoupon(Clone)/Background/Input/BtnOK");
        // The Result panel becomes active once the coupon request has been answered.
        if (!Run(() => popups.transform.Find("PopCoupon(Clone)/Background/Result").gameObject.activeSelf))
        {
            return false;
        }
        // This assumes the coupon's mini-pet is the first one in the inventory; an empty inventory
        // throws here.
        Console.WriteLine("settings' coupon popup: the code MINIPET0 gives " + BP2NetUser.Instance.miniPetInventory[0].ename);
        Tap(popups, "PopCoupon(Clone)/Background/Result/BtnOK");
        Console.WriteLine("its OK button closes it: popups open " + popups.popupCount());
        // Escape leaves the settings, and the step fails unless the main menu comes back.
        EngineHost.PressKey(KeyCode.Escape);
        if (!Run(() => main().screen is CMainMenu))
        {
            return false;
        }

        Tap(main().screen, "BtnPet");
        CManagement management = CManagement.current;
        // The answer stays 0 until changePetSlotComplete fires. A reply code of 0 therefore looks
        // the same as no reply, and the wait would use all 3000 frames. The handler also stays
        // attached after this step.
        int answer = 0;
        BP2NetResponseHandler.Instance.changePetSlotComplete += retCode => answer = retCode;
        // "Grid/0" is the first entry in the pet list.
        Tap(management.PetPage.transform, "Grid/0");
        Run(() => answer != 0);
        Console.WriteLine(string.Format("management, pet tab: {0} pet owned (a new player's); the list's button chooses {1} (answer {2})",
            BP2NetUser.Instance.petInventory.Count, BP2NetUser.Instance.currentPetInfo().ename, answer));
        // The mini-pet tab is opened through its toggle, then the step waits for that page to
        // become active.
        management.MPetTab.GetComponent<UIToggle>().OnClick();
        Run(() => management.MPetPage.activeSelf);
        Tap(management.MPetPage.transform, "MiniPetSlot1");
        // This is the first mini-pet cell of the mount popup: it is toggled on and then clicked
        // before BtnChange is tapped.
        Transform cell = popups.transform.Find("Mount_MiniPet(Clone)/AnchorTop/View_MiniPet/Scroll/Grid/MiniPet_Prefab(Clone)");
        cell.GetComponent<UIToggle>().OnClick();
        cell.GetComponent<UIButton>().OnClick();
        Tap(popups, "Mount_MiniPet(Clone)/AnchorBottom/BtnChange");
        // The change is confirmed through the Alert popup before the mount popup is closed.
        if (!Run(() => popups.transform.Find("Alert(Clone)") != null))
        {
            return false;
        }
        Tap(popups, "Alert(Clone)/BtnOK");
        Tap(popups, "Mount_MiniPet(Clone)/AnchorBottom/BtnClose");
        Console.WriteLine("mini-pet tab: the open slot 1 mounts " + BP2NetUser.Instance.FindMiniPetInInventory(BP2NetUser.Instance.currentMiniPet[0]).ename
            + " (CMount_MiniPet)");
        Tap(management, "BtnBack");
        // Success means the back button returned to the main menu.
        return main().screen is CMainMenu;
    }

    /// <summary>
    /// A single play from the main menu through the modes and the loadout, played by touch: the fighter dragged, its
    /// pets firing at enemies placed as a stage would place them (one of stage 1, then an item carrier whose item
    /// gives a bomb), the skill and the bomb; an enemy bullet ends the play, then its report and the main scene's result.
    /// </summary>
    private static bool Play(Func<CSceneManager> main, Func<CGameSystem> game)
    {
        // Both current instances are saved: the tutorial's game scene lets the new play's scene be
        // told apart, and the menu lets the main scene's reload be detected at the end.
        CGameSystem tutorial = game();
        CSceneManager menu = main();
        Tap(main().screen, "BtnChallengeMode");
        Tap(main().screen, "GameModeOverlayHelp(Clone)");
        Tap(main().screen, "01_Single/Mode_Original");
        if (!Run(() => main().screen is CMount_Item))
        {
            return false;
        }
        Console.WriteLine("modes: original; loadout: " + ((CMount_Item)main().screen).grid.transform.childCount + " boost items");
        Tap(main().screen, "Btn_Start");
        if (!Run(() => game() != tutorial))
        {
            return false;
        }
        Console.WriteLine("start play: " + CCarrier.Instance.State() + ", larva " + BP2NetUser.Instance.larva);
        EngineHost.RunFrame();
        CFighter fighter = game().m_Fighter1P;
        BP2NetUser.Character character = BP2NetUser.Instance.FindCharacterInInventory(BP2NetUser.Instance.currentCharacter);
        // Round and stage are zero-based, so the +1 prints them starting from 1.
        Console.WriteLine(string.Format("game scene: round {0}, stage {1}, character {2} level {3}, pet {4}, mini-pets {5}", game().m_Ground.m_nRound + 1,
            game().m_Ground.m_nStage + 1, character.ename, character.level, fighter.m_Pet.GetType().Name, fighter.m_MiniPet.Count));
        // The drag waits until the round banner is hidden.
        Run(() => !CGameUI.Instance.m_Round.gameObject.activeSelf);
        Vector3 start = fighter.m_Transform.position;
        GameScene.Drag(new Vector2(640f, 300f), new Vector2(440f, 500f));
        Console.WriteLine("a drag moves the fighter from " + start + " to " + fighter.m_Transform.position);
        CGameUI.Instance.m_LaserButton.GetComponent<UIButton>().OnClick();
        Run(() => UnityEngine.Object.FindObjectOfType(typeof(CRokiLaserObject)) != null);
        Console.WriteLine(string.Format("the laser button: {0}; its pets fire: the pet's laser ({1} blocks), the mini-pet's shot ({2} bullets)", fighter.m_AttackStatus,
            UnityEngine.Object.FindObjectsOfType(typeof(CRokiLaserObject)).Length, UnityEngine.Object.FindObjectsOfType(typeof(CRobinBulletObject)).Length));

        // The enemy is placed 3 units above the fighter, in the path of the pets' fire.
        enemy_st1_zakoBG enemy = GameScene.Place(game(), GameScene.EnemyPrefab<enemy_st1_zakoBG>(10), fighter.m_Transform.position + new Vector3(0f, 3f, 0f), null);
        Console.WriteLine("stage 1's " + enemy.name + " placed, health " + enemy.m_nHealth);
        Run(() => !enemy);
        Console.WriteLine("the pets' fire kills it: score " + Singleton<CGameData>.Instance.m_1P.m_nScore + ", kills " + Singleton<CGameData>.Instance.m_1P.m_nKillCount);

        // m_ItemPrefab is set on the prefab EnemyPrefab returns, before Place; carrier then refers
        // to what Place returns.
        enemy_item_carrier carrier = GameScene.EnemyPrefab<enemy_item_carrier>(10);
        carrier.m_ItemPrefab = game().m_ItemPrefab.gameObject;
        carrier = GameScene.Place(game(), carrier, fighter.m_Transform.position + new Vector3(0f, 3f, 0f), null);
        item_power item = null;
        // The assignment inside the lambda keeps the item that was found. If no item ever appears,
        // item stays null, and the wait on the next line throws NullReferenceException.
        Run(() => !carrier && (item = (item_power)UnityEngine.Object.FindObjectOfType(typeof(item_power))) != null);
        Console.WriteLine("a single play has no bomb: an item carrier placed, the pets kill it and it leaves an item");
        // Waiting for m_nType to leave 0 and then return to it catches the item just as it enters
        // 0, the type the print below reports as a bomb.
        Run(() => item.m_nType != 0);
        Run(() => item.m_nType == 0);
        // The world offset is scaled by 100 and added to the same start point (640, 300). For
        // example, an item 1.5 units above the fighter gives a drag to (640, 450).
        Vector3 offset = (item.transform.position - fighter.m_Transform.position) * 100f;
        GameScene.Drag(new Vector2(640f, 300f), new Vector2(640f + offset.x, 300f + offset.y));
        Console.WriteLine("dragged onto it while it shows a bomb: bombs " + fighter.m_nBombCount);
        CGameUI.Instance.m_Button[1].GetComponent<UIButton>().OnClick();
        Run(() => GameObject.Find("Bomb(Clone)") != null);
        Console.WriteLine("the bomb button drops it: bombs " + fighter.m_nBombCount + ", the bomb goes off");

        // The skill gauge fills in game time, so this wait uses 0.1 s frames, as in the tutorial.
        Run(() => fighter.m_Character.IsAvailableSkill(), 0.1f);
        GameScene.Tap(Vector2.zero);
        GameScene.Tap(Vector2.zero);
        Console.WriteLine("the skill gauge full (in game time), a double tap runs the skill: " + fighter.m_Character.m_bSkillRun);
        GameScene.EnemyBullet(fighter.m_Transform.position);
        Run(() => !fighter.m_bAlive);
        Console.WriteLine("an enemy bullet hits the fighter: game over");
        // Success needs both the main scene's level and the single-play result state, since the
        // report is read from CCarrier right after.
        if (!Run(() => Application.loadedLevelName == CSceneManager.SCENE_NAME && CCarrier.Instance.State() == CCarrier.STATE.UI_RESULT_SINGLE_PLAY))
        {
            return false;
        }
        Console.WriteLine(string.Format("play reported: score {0}, round {1}, gold {2} (+{3}), level {4}", CCarrier.Instance.playResult.score,
            CCarrier.Instance.playResult.round, CCarrier.Instance.retGold, CCarrier.Instance.playResult.obtainGold, BP2NetUser.Instance.level));
        // The main scene counts as reloaded when a CSceneManager other than the menu saved at the
        // start shows a screen.
        if (!Run(() => main() != menu && main().screen != null))
        {
            return false;
        }
        Console.WriteLine("main scene shows: " + main().screen.GetType().Name);
        return true;
    }

    /// <summary>
    /// transform.Find returns null for a path that does not exist, so a wrong path throws
    /// NullReferenceException here.
    /// </summary>
    private static void Tap(Component screen, string button)
    {
        screen.transform.Find(button).GetComponent<UIButton>().OnClick();
    }

    /// <summary>
    /// Run checks the condition before each frame, so it runs no frames if the condition already
    /// holds. It stops after 3000 frames, which is 50 s of game time at the default step. The final
    /// done() call reports the state after the last frame, and the 1 ms sleep lets the server's
    /// background threads run between frames.
    /// </summary>
    private static bool Run(Func<bool> done, float deltaTime = 1f / 60f)
    {
        for (int frame = 0; frame < 3000 && !done(); frame++)
        {
            EngineHost.RunFrame(deltaTime);
            Thread.Sleep(1);
        }
        return done();
    }
}
