using System;
using RobinGameServer;
using UniPlug;
using UnityEngine;
using Xunit;
using static TestEngine;

/// <summary>
/// The management screen, opened by the main menu's buttons after a login, against the game server stand-in: the
/// character and the pet that fly, the mini-pet slots, the popups of its tabs and the lucky draws of its shop.
/// </summary>
public class ManagementTests
{
    private GameServer m_server;
    private CSceneManager m_scene;
    private CGameSystem m_game;

    /// <summary>
    /// Logs in a player the server knows (as ScreenTests' Login), holding what hold gives, and taps the main
    /// menu's button to the management screen. The main scene also holds the lucky boxes' place; a play loads the
    /// game scene.
    /// </summary>
    private CManagement Open(string button, Action<User> hold)
    {
        TestEngine.Start();
        m_server = StartServer();
        lock (m_server.store)
        {
            User player = m_server.store.Create(HSPCore.GetInstance().GetMemberNo().ToString());
            player.NickName = "me";
            player.PlayCount = 1;
            player.AttendanceDay = DateTime.UtcNow.Date;
            hold(player);
        }
        CSaveData.load()["last main social view"] = DateTime.Now.ToString();
        CSaveData.save();
        EngineHost.levelLoader = level =>
        {
            if (level == "loading")
            {
                m_game = GameScene.Create();
                return;
            }
            m_scene = ScreenTests.MainScene();
            GameObject boxPos = new GameObject("BoxPos");
            boxPos.SetActive(false);
            CBoxPos box = boxPos.AddComponent<CBoxPos>();
            box.Gold_Particle = new GameObject("Gold_Particle");
            box.Silver_Particle = new GameObject("Silver_Particle");
            box.Pull_New = new GameObject("Pull_New");
            boxPos.SetActive(true);
        };
        Intro().OnTouchScreen();
        Assert.True(RunUntil(() => m_scene != null && m_scene.screen != null, 3000, 1));
        Assert.True(RunUntil(() => !CConnectingIndicator.Instance.bShow, 3000, 1));

        Click(m_scene.screen.gameObject, button);
        Assert.Same(m_scene.screen, CManagement.current);
        return CManagement.current;
    }

    private static void Click(GameObject parent, string path)
    {
        parent.transform.Find(path).GetComponent<UIButton>().OnClick();
    }

    /// <summary>
    /// The newest open popup window that has path.
    /// </summary>
    private static GameObject Window(string path)
    {
        Transform popups = CPopupManager.Instance.transform;
        for (int i = popups.childCount - 1; i >= 0; i--)
        {
            Transform window = popups.GetChild(i);
            if (window.gameObject.activeSelf && window.Find(path) != null)
            {
                return window.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// A tap on a cell of a popup's list: its toggle flips, then its button runs.
    /// </summary>
    private static void Tap(Transform cell)
    {
        cell.GetComponent<UIToggle>().OnClick();
        cell.GetComponent<UIButton>().OnClick();
    }

    [Fact]
    public void ThePetAndTheCharacterChosenHereFlyInTheNextPlay()
    {
        CManagement management = Open("BtnPet", player =>
        {
            player.Pets[1] = new[] { 2, 3, 1 };
            player.Characters[3] = 4;
        });
        Assert.True(management.PetTab.GetComponent<UIToggle>().value);
        Assert.True(management.PetPage.activeSelf);
        Assert.False(management.CharacterPage.activeSelf);

        Transform pets = management.PetPage.transform.Find("Grid");
        Assert.Equal(2, pets.childCount);
        Assert.True(pets.Find("0/Use").gameObject.activeSelf);
        Click(pets.gameObject, "1");
        Assert.True(RunUntil(() => BP2NetUser.Instance.currentPet == 1, 3000, 1));
        Assert.Equal(1, Me.PetSlot);
        Assert.True(pets.Find("1/Use").gameObject.activeSelf);
        Assert.False(pets.Find("0/Use").gameObject.activeSelf);
        Assert.Equal("L_PET1", management.Fighter.transform.Find("Pet").GetComponent<UISprite>().spriteName);

        // The pet's popup shows the levels of the chosen pet's weapons; spirit extraction asks its price.
        Click(management.PetPage, "BtnUpgrade");
        Assert.Equal("3", Window("02_PetBox").transform.Find("02_PetBox/Btn_Shot/Level").GetComponent<UILabel>().text);
        Click(Window("02_PetBox"), "BGPanel/Title/BtnClose");
        Click(management.PetPage, "BtnExtract");
        Assert.Equal("10", Window("Btn_Extract").transform.Find("Btn_Extract/Price").GetComponent<UILabel>().text);
        Click(Window("Btn_Extract"), "BtnConfirm");

        // A character the player does not own cannot fly.
        Assert.Equal(-1, Call<int>(done => BP2Net.Instance.ChangeCharacterSlot(5, retCode => done(retCode))));
        management.CharacterTab.GetComponent<UIToggle>().OnClick();
        Assert.True(management.CharacterPage.activeSelf);
        Assert.False(management.PetPage.activeSelf);
        Click(management.CharacterPage.transform.Find("Grid").gameObject, "3");
        Assert.True(RunUntil(() => BP2NetUser.Instance.currentCharacter == 3, 3000, 1));
        Assert.Equal(3, Me.ChSlot);
        Click(management.CharacterPage, "BtnUpgrade");
        Assert.Equal("5", Window("02_LevelBox").transform.Find("02_LevelBox/Level_N").GetComponent<UILabel>().text);
        Click(Window("02_LevelBox"), "BGPanel/Title/BtnClose");

        // Back to the menu, which shows the pet now flying, and on to a play.
        Click(management.gameObject, "BtnBack");
        Assert.Null(CManagement.current);
        CMainMenu menu = (CMainMenu)m_scene.screen;
        Assert.Equal("2", menu.PetLevel.GetComponent<UILabel>().text);
        Assert.Equal("PET1", menu.PetName.text);

        // Opened again by a mini-pet slot, it shows that tab's page alone.
        Click(menu.gameObject, "MiniPetBG/Btn_MiniPet_Slot1");
        Assert.True(management.MPetPage.activeSelf);
        Assert.False(management.CharacterPage.activeSelf);
        Assert.False(management.PetPage.activeSelf);
        Click(management.gameObject, "BtnBack");
        CSaveData.data["GameModeOverlayHelp"].AsBool = true;
        Click(menu.gameObject, "BtnChallengeMode");
        Click(m_scene.screen.gameObject, "01_Single/Mode_Original");
        Assert.True(RunUntil(() => m_scene.screen is CMount_Item, 3000, 1));
        Click(m_scene.screen.gameObject, "Btn_Start");
        Assert.True(RunUntil(() => m_game != null && m_game.m_Fighter1P != null, 3000, 1));
        Assert.Equal(1, m_game.m_Fighter1P.m_Pet.m_nID);
        Assert.Equal(3, m_game.m_Fighter1P.m_Character.m_nID);
    }

    [Fact]
    public void ALockedMiniPetSlotIsBoughtThenFilledAndItsMiniPetFed()
    {
        CManagement management = Open("MiniPetBG/Btn_MiniPet_Slot1", player =>
        {
            player.Jewel = 10;
            player.Gold = 10;
            player.MiniPets.Add(new MiniPet { Idx = 101, Point = 50 });
            player.MiniPets.Add(new MiniPet { Idx = 102, Point = 50 });
        });
        Assert.True(management.MPetPage.activeSelf);
        GameObject slot = management.MPetPage.transform.Find("MiniPetSlot2").gameObject;
        Assert.True(management.MiniPetSlotLocks[1].activeSelf);
        Assert.False(management.MiniPetSlotLocks[0].activeSelf);

        // The locked slot is for sale at its price.
        slot.GetComponent<UIButton>().OnClick();
        Assert.Equal("10", Window("Btn_Buy").transform.Find("Btn_Buy/Price").GetComponent<UILabel>().text);
        Click(Window("Btn_Buy"), "Btn_Buy");
        Assert.True(RunUntil(() => !management.MiniPetSlotLocks[1].activeSelf, 3000, 1));
        Assert.True(Me.MiniPetSlotUnlock[1]);
        Assert.Equal(0, Me.Jewel);
        Click(Window("BtnOK"), "BtnOK");

        // The open slot takes a mini-pet.
        slot.GetComponent<UIButton>().OnClick();
        GameObject mount = Window("AnchorBottom/BtnChange");
        Tap(mount.transform.Find("AnchorTop/View_MiniPet/Scroll/Grid/MiniPet_Prefab(Clone)"));
        Click(mount, "AnchorBottom/BtnChange");
        Assert.True(RunUntil(() => Me.MiniPetSlot[1] != ulong.MaxValue, 3000, 1));
        ulong mounted = Me.MiniPetSlot[1];
        Assert.True(RunUntil(() => Window("BtnOK") != null, 3000, 1));
        Click(Window("BtnOK"), "BtnOK");
        Click(mount, "AnchorBottom/BtnClose");
        Assert.True(slot.transform.Find("Img_mPet").gameObject.activeSelf);
        Assert.Equal("1", slot.transform.Find("Level").GetComponent<UILabel>().text);

        // Fed the other one, it reaches level 2 for the other's cost in gold.
        Click(management.MPetPage, "BtnUpgrade");
        GameObject upgrade = Window("AnchorTop/Btn_Upgrade");
        Transform grid = upgrade.transform.Find("Scroll/Grid");
        Transform target = null;
        Transform material = null;
        foreach (Transform cell in grid)
        {
            if (cell.Find("Slot_Name").gameObject.activeSelf)
            {
                target = cell;
            }
            else
            {
                material = cell;
            }
        }
        Tap(target);
        Tap(material);
        Click(upgrade, "AnchorTop/Btn_Upgrade");
        Assert.True(RunUntil(() => Me.MiniPets.Count == 1, 3000, 1));
        Assert.Equal(mounted, Me.MiniPets[0].Idx);
        Assert.Equal(2, Me.MiniPets[0].Level);
        Assert.Equal(0, Me.Gold);
        Assert.True(RunUntil(() => Window("mPetBox") != null, 3000, 1));
        Click(Window("mPetBox"), "BtnConfirm");
        Click(upgrade, "AnchorTop/BtnClose");
        Assert.Equal("2", slot.transform.Find("Level").GetComponent<UILabel>().text);

        // The guide and the slots' notice open from the tab and close by their buttons.
        Click(management.MPetPage, "BtnGuide");
        Click(Window("Scroll/Grid"), "BGPanel/Title/BtnClose");
        Click(management.MPetPage, "BtnSlotInfo");
        Click(Window("BGPanel/Title/BtnClose"), "BGPanel/Title/BtnClose");
        Assert.Equal(0, CPopupManager.Instance.popupCount());
    }

    [Fact]
    public void ADrawOfTheShopOpenedHereShowsItsResultOverTheHiddenFighterOnceTheBoxHasOpened()
    {
        CManagement management = Open("BtnCharacter", player => player.SilverKey = 1);
        lock (m_server.store)
        {
            m_server.store.BaseData["static_tbl_lottery_config"][0]["item_list"] = "4^3^1^0^0,4^3^1^0^0,4^3^1^0^0,4^3^1^0^0";
        }
        Click(management.gameObject, "BtnShop");
        Assert.Same(management.gameObject, CShop.current.m_Parent);

        // The shop's normal draw, with the silver key.
        CLucky_Pannel lucky = new CLucky_Pannel();
        lucky.Show(CLucky_Pannel.TAB.NORMAL);
        Assert.True(RunUntil(() => lucky.restCount > 0, 3000, 1));
        Click(lucky.m_goWindow, "Btn_Lucky");
        Click(Window("BtnOKIcon"), "BtnOKIcon");

        // The new character is on its tab at once; the result waits for the box.
        Transform characters = management.CharacterPage.transform.Find("Grid");
        Assert.True(RunUntil(() => characters.Find("3") != null, 3000, 1));
        Assert.True(lucky.Lucky);
        Assert.Null(Window("Char_New"));
        Assert.True(RunUntil(() => Window("Char_New") != null, 3000, 1));
        Assert.Null(lucky.Box);
        Assert.True(Window("Char_New").transform.Find("Char_New").gameObject.activeSelf);
        Assert.False(management.Fighter.activeSelf);

        Click(Window("Char_New"), "Btn_Confirm");
        Assert.True(management.Fighter.activeSelf);
        Click(lucky.m_goWindow, "BGPanel/Title/BtnClose");
        Click(Window("GoldKey/Count"), "BGPanel/Title/BtnClose");
        Assert.Null(CShop.current);
        Assert.Equal(0, CPopupManager.Instance.popupCount());

        // While a draw repeats, a result's close leaves the fighter hidden.
        management.again = true;
        management.HideFighter();
        management.ShowFighter();
        Assert.False(management.Fighter.activeSelf);
    }
}
