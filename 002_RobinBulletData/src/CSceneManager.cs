using UniPlug;
using UnityEngine;

/// <summary>
/// The start object of the main scene: the menus' screens, loaded by name from the screen
/// package. The first screen follows CCarrier's state (what the play that just ended asks for).
/// </summary>
public class CSceneManager : CBaseSceneManager
{
    public const string SCENE_NAME = "main";
    public const string SCREEN_PACKAGE = "UI:Screen/";

    // Set in the scene.
    public string m_cryptionKey;

    /// <summary>
    /// The screen this scene opens with (in Start).
    /// </summary>
    public string m_firstScreen;

    private void Awake()
    {
        m_screenPackageName = SCREEN_PACKAGE;
        onAwake(m_cryptionKey);
        m_sharedMemory = new CBPSharedMemory("BP2SharedMemory");
        m_firstScreen = FirstScreen();
    }

    private void Start()
    {
        DoNextScreen(m_firstScreen);
        // The versus loss reads the play's result in Show.
        m_screen.Show();
    }

    /// <summary>
    /// A new player, who has no name yet, picks one first; otherwise the result or exit of the
    /// last play leads back where it started.
    /// </summary>
    private static string FirstScreen()
    {
        if (string.IsNullOrEmpty(BP2NetUser.Instance.nickName))
        {
            return "Nickname";
        }
        switch (CCarrier.Instance.State())
        {
            case CCarrier.STATE.UI_RESULT_SINGLE_PLAY:
                return "1P_ResultPop";
            case CCarrier.STATE.UI_RESULT_MULTI_PLAY_WIN:
                return "2P_ResultWin";
            case CCarrier.STATE.UI_RESULT_MULTI_PLAY_LOSE:
                return "2P_ResultLose";
            case CCarrier.STATE.UI_RESULT_SPECIAL_MATCH:
            case CCarrier.STATE.UI_EXIT_SPECIAL_MATCH:
                return "Mission_Match";
            case CCarrier.STATE.UI_EXIT_SINGLE_PLAY:
            case CCarrier.STATE.UI_EXIT_MULTI_PLAY:
                return "GameMode";
            default:
                return "MainMenu";
        }
    }

    private void Update()
    {
        onUpdate();
    }

    private void OnApplicationFocus(bool focused)
    {
        onApplicationFocus(focused);
    }

    private void OnApplicationPause(bool paused)
    {
        onApplicationPause(paused);
    }
}
