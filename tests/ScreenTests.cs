using System.Collections.Generic;
using UniPlug;
using UnityEngine;
using Xunit;

/// <summary>
/// The menus' screens, shown by name through the main scene's CSceneManager from the screen package. Each test
/// puts in the package the screens it needs, with the children their code finds (the layouts are engine
/// assets that are not here).
/// </summary>
public class ScreenTests
{
    private static readonly List<string> s_calls = new List<string>();

    /// <summary>A screen that writes down what the scene manager asks of it.</summary>
    private class RecordingScreen : CBaseScreen
    {
        public override void OnShow()
        {
            s_calls.Add("show " + name);
        }

        public override void OnHide(CBaseScreen nextscreen)
        {
            s_calls.Add("hide " + name + (gameObject.activeSelf ? " (active)" : "") + " for " + nextscreen.name + (nextscreen.gameObject.activeSelf ? " (active)" : ""));
        }

        public override void OnBackKeyReleased()
        {
            s_calls.Add("back " + name);
        }
    }

    private static GameObject Screen(string name, params object[] parts)
    {
        return TestEngine.PackageLayout("UI", "Screen/" + name, parts);
    }

    /// <summary>
    /// The main scene's start object as the scene holds it, loaded after a play left the carrier in state;
    /// its Start shows the first screen.
    /// </summary>
    private static CSceneManager MainScene(string nickName, CCarrier.STATE state)
    {
        BP2NetUser.Instance.nickName = nickName;
        CCarrier.Instance.SetState(state);
        GameObject root = new GameObject("SceneManager");
        root.SetActive(false);
        CSceneManager scene = root.AddComponent<CSceneManager>();
        scene.m_cryptionKey = "test key";
        root.SetActive(true);
        EngineHost.RunFrame();
        return scene;
    }

    private static void AlertLayout()
    {
        TestEngine.Layout("BP2UI/Prefabs/Alert",
            "BGPanel/Title/Label", typeof(UILabel), "BGPanel/Title/BtnClose", typeof(UIButton), typeof(BoxCollider),
            "LblMessage", typeof(UILabel), "BtnOK", typeof(UIButton), "BtnCancel", typeof(UIButton),
            "BtnOKIcon", typeof(UIButton), "BtnOKIcon/Icon", typeof(UISprite), "BtnOKIcon/Price", typeof(UILabel));
    }

    private static void Click(GameObject parent, string path)
    {
        parent.transform.Find(path).GetComponent<UIButton>().OnClick();
    }

    [Fact]
    public void NextScreenHidesTheOldScreenBeforeShowingTheNewAndTheBackKeyReachesTheCurrentOne()
    {
        TestEngine.Start();
        s_calls.Clear();
        Screen("MainMenu", typeof(RecordingScreen));
        Screen("MyInfo", typeof(RecordingScreen));
        CSceneManager scene = MainScene("tester", CCarrier.STATE.DEFAULT);
        CBaseScreen menu = scene.screen;
        Assert.Equal(new[] { "show MainMenu(Clone)" }, s_calls);

        scene.DoNextScreen("MyInfo");
        Assert.Equal(new[] { "hide MainMenu(Clone) for MyInfo(Clone)", "show MyInfo(Clone)" }, s_calls.GetRange(1, 2));
        Assert.False(menu.gameObject.activeSelf);
        Assert.True(scene.screen.gameObject.activeSelf);

        Assert.True(scene.DoPrevScreen());
        Assert.Same(menu, scene.screen);
        Assert.Equal("show MainMenu(Clone)", s_calls[4]);

        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal("back MainMenu(Clone)", s_calls[5]);

        // Removing the current screen leaves the back key nowhere to go.
        scene.RemoveScreen("MainMenu");
        EngineHost.RunFrame();
        Assert.False(menu);
        Assert.Null(scene.screen);
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrame();
        Assert.Equal(6, s_calls.Count);
    }

    [Theory]
    [InlineData("", CCarrier.STATE.UI_RESULT_SINGLE_PLAY, "Nickname")]
    [InlineData("tester", CCarrier.STATE.START, "MainMenu")]
    [InlineData("tester", CCarrier.STATE.UI_EXIT_TUTORIAL, "MainMenu")]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_SINGLE_PLAY, "1P_ResultPop")]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_MULTI_PLAY_WIN, "2P_ResultWin")]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_MULTI_PLAY_LOSE, "2P_ResultLose")]
    [InlineData("tester", CCarrier.STATE.UI_RESULT_SPECIAL_MATCH, "Mission_Match")]
    [InlineData("tester", CCarrier.STATE.UI_EXIT_MULTI_PLAY, "GameMode")]
    public void TheMainSceneOpensWithTheScreenThePlayLeftFor(string nickName, CCarrier.STATE state, string first)
    {
        TestEngine.Start();
        s_calls.Clear();
        Screen(first, typeof(RecordingScreen));
        MainScene(nickName, state);
        Assert.Equal(new[] { "show " + first + "(Clone)" }, s_calls);
    }

    [Fact]
    public void HiddenMenuOpensOnOneOneFourThreeAndSavesTheServerChosen()
    {
        TestEngine.Start();
        CSaveData.load();
        AlertLayout();
        GameObject root = new GameObject("IntroSceneManager");
        root.SetActive(false);
        root.AddComponent<CIntroSceneManager>().m_cryptionKey = "test key";
        GameObject screen = new GameObject("IntroScreen");
        screen.transform.parent = root.transform;
        CIntroScreen intro = screen.AddComponent<CIntroScreen>();
        intro.m_TouchScreen = new GameObject("TouchScreen");
        intro.m_TouchScreen.SetActive(false);
        CHiddenMenu hidden = screen.AddComponent<CHiddenMenu>();
        hidden.Menu = new GameObject("Menu");
        hidden.Menu.SetActive(false);
        for (int i = 1; i <= 5; i++)
        {
            GameObject button = new GameObject(i.ToString());
            button.transform.parent = screen.transform;
            EventDelegate.Add(button.AddComponent<UIButton>().onClick, hidden.OnHiddenButton);
        }
        root.SetActive(true);

        foreach (string press in new[] { "1", "1", "4" })
        {
            Click(screen, press);
        }
        EngineHost.RunFrame();
        Assert.False(hidden.Menu.activeSelf);
        Click(screen, "3");
        EngineHost.RunFrame();
        Assert.True(hidden.Menu.activeSelf);

        Click(screen, "3");
        CSaveData.data = null;
        Assert.Equal(1, CSaveData.load()["hiddenCommand"]["server"].AsInt);
        Assert.Equal(1, CPopupManager.Instance.popupCount());

        Click(screen, "5");
        Assert.False(hidden.Menu.activeSelf);
        Assert.True(intro.m_TouchScreen.activeSelf);
    }

    [Fact]
    public void ManagementOpensTheTabAskedForAndKeepsItsFighterHiddenWhileADrawRepeats()
    {
        TestEngine.Start();
        Screen("MainMenu", typeof(RecordingScreen));
        GameObject layout = Screen("Management", typeof(CManagement), "CharacterTab", typeof(UIToggle), "PetTab", typeof(UIToggle),
            "MPetTab", typeof(UIToggle), "Fighter", "Slot1/Lock", "Slot2/Lock");
        CManagement asset = layout.GetComponent<CManagement>();
        asset.CharacterTab = layout.transform.Find("CharacterTab").gameObject;
        asset.PetTab = layout.transform.Find("PetTab").gameObject;
        asset.MPetTab = layout.transform.Find("MPetTab").gameObject;
        asset.Fighter = layout.transform.Find("Fighter").gameObject;
        asset.MiniPetSlotLocks = new[] { layout.transform.Find("Slot1/Lock").gameObject, layout.transform.Find("Slot2/Lock").gameObject };
        foreach (UIToggle toggle in layout.transform.GetComponentsInChildren<UIToggle>())
        {
            toggle.group = 1;
        }
        asset.CharacterTab.GetComponent<UIToggle>().value = true;
        CSceneManager scene = MainScene("tester", CCarrier.STATE.DEFAULT);

        Assert.Null(CManagement.current);
        scene.DoNextScreen("Management");
        CManagement management = CManagement.current;
        Assert.Same(scene.screen, management);
        management.Show(CManagement.TAB.PET);
        EngineHost.RunFrame();
        Assert.True(management.PetTab.GetComponent<UIToggle>().value);
        Assert.False(management.CharacterTab.GetComponent<UIToggle>().value);
        management.Show(CManagement.TAB.MPET);
        Assert.False(management.PetTab.GetComponent<UIToggle>().value);

        management.again = true;
        management.HideFighter();
        management.ShowFighter();
        Assert.False(management.Fighter.activeSelf);
        management.again = false;
        management.ShowFighter();
        Assert.True(management.Fighter.activeSelf);

        BP2NetUser.Instance.minipetslotunlock = new List<bool> { true, false };
        management.refreshMiniPetSlot();
        Assert.False(management.MiniPetSlotLocks[0].activeSelf);
        Assert.True(management.MiniPetSlotLocks[1].activeSelf);

        scene.DoNextScreen("MainMenu");
        Assert.Null(CManagement.current);
    }
}
