using UnityEngine;

/// <summary>
/// The host's part for the intro and main scenes: their start objects as the scenes hold them (the tests and the
/// example build them alike).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The intro scene: the touch screen, and the hidden menu with its five buttons; returns the intro screen.
    /// </summary>
    public static CIntroScreen Intro(string cryptionKey)
    {
        GameObject root = new GameObject("IntroSceneManager");
        root.SetActive(false);
        root.AddComponent<CIntroSceneManager>().m_cryptionKey = cryptionKey;
        GameObject screen = new GameObject("IntroScreen");
        screen.transform.parent = root.transform;
        CIntroScreen intro = screen.AddComponent<CIntroScreen>();
        intro.m_TouchScreen = new GameObject("TouchScreen");
        intro.m_TouchScreen.transform.parent = screen.transform;
        CHiddenMenu hidden = screen.AddComponent<CHiddenMenu>();
        hidden.Menu = new GameObject("Menu");
        hidden.Menu.transform.parent = screen.transform;
        hidden.Menu.SetActive(false);
        for (int i = 1; i <= 5; i++)
        {
            GameObject button = new GameObject(i.ToString());
            button.transform.parent = screen.transform;
            EventDelegate.Add(button.AddComponent<UIButton>().onClick, hidden.OnHiddenButton);
        }
        root.SetActive(true);
        return intro;
    }

    /// <summary>
    /// The main scene: the connecting indicator, the music, the camera, the place where the lucky draws' boxes open
    /// and the scene manager, whose Start shows the first screen.
    /// </summary>
    public static CSceneManager Main(string cryptionKey)
    {
        GameObject indicator = new GameObject("ConnectingIndicator");
        indicator.SetActive(false);
        CConnectingIndicator connecting = indicator.AddComponent<CConnectingIndicator>();
        connecting.Anchor_Centor = new GameObject("Anchor_Center");
        connecting.Anchor_Centor.transform.parent = indicator.transform;
        new GameObject("Background").AddComponent<UISprite>().transform.parent = connecting.Anchor_Centor.transform;
        connecting.Indicator = new GameObject("Indicator");
        indicator.SetActive(true);
        new GameObject("BGM").AddComponent<AudioSource>();
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();

        GameObject boxPos = new GameObject("BoxPos");
        boxPos.SetActive(false);
        CBoxPos box = boxPos.AddComponent<CBoxPos>();
        box.Gold_Particle = new GameObject("Gold_Particle");
        box.Silver_Particle = new GameObject("Silver_Particle");
        box.Pull_New = new GameObject("Pull_New");
        boxPos.SetActive(true);

        GameObject root = new GameObject("SceneManager");
        root.SetActive(false);
        CSceneManager scene = root.AddComponent<CSceneManager>();
        scene.m_cryptionKey = cryptionKey;
        root.SetActive(true);
        return scene;
    }
}
