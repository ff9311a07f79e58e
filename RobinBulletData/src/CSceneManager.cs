using System;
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

    /// <summary>
    /// The friend's battle request that the invite popup shows.
    /// </summary>
    private BP2NetClient.RequestBattle m_battleRequest;
    private CInvite_pop m_invite;
    private BP2NetPacket m_packets;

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
        m_packets = BP2NetClient.Instance.pktManager;
        m_packets.onNTBattleRequest += OnBattleRequest;
    }

    protected override void OnDestroy()
    {
        if (m_packets != null)
        {
            m_packets.onNTBattleRequest -= OnBattleRequest;
        }
        base.OnDestroy();
    }

    /// <summary>
    /// A friend's battle request shows the invite over any screen, unless one is open already or the
    /// versus screen cannot pause for it: those are refused at once.
    /// </summary>
    private void OnBattleRequest(BP2NetClient.RequestBattle request)
    {
        if (m_battleRequest != null || (m_screen is CDouble_Play && !((CDouble_Play)m_screen).PauseByInvite()))
        {
            BP2NetClient.Instance.ResBattle(request, 0);
            return;
        }
        m_battleRequest = request;
        m_invite = new CInvite_pop(request);
        m_invite.OnHide += OnHideInvite;
        m_invite.Show();
    }

    /// <summary>
    /// The popup answered the request as it closed; an accepted one goes on to the loadout of the invited.
    /// </summary>
    private void OnHideInvite(CPopupManager.CPopupBase popup)
    {
        popup.OnHide -= OnHideInvite;
        if (BP2NetClient.Instance.m_allowdFriendBattleInfo == m_battleRequest)
        {
            ((CMount_Item)GetScreen("Mount_Item")).SetMode(CMount_Item.MODE.INVITED_START);
            DoNextScreen("Mount_Item");
        }
        m_battleRequest = null;
        m_invite = null;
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

    /// <summary>
    /// The invite counts down to the request's close time and refuses it then.
    /// </summary>
    private void Update()
    {
        onUpdate();
        if (m_battleRequest != null)
        {
            TimeSpan rest = m_battleRequest.closeTime - DateTime.UtcNow;
            if (rest > TimeSpan.Zero)
            {
                m_invite.UpdateRestTime(rest);
            }
            else
            {
                m_invite.Hide();
            }
        }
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
