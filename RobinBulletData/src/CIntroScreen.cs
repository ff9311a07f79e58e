using UniPlug;
using UnityEngine;

/// <summary>
/// The intro's touch screen. A touch starts the login, which runs the steps of the
/// BP2NetResponseHandler login slots in turn, each started when the previous one answered:
/// login ready, terms, content download, SNS login, game server login, live server, base data,
/// friends; then the main scene is loaded. A failed step shows the touch screen again.
/// </summary>
public class CIntroScreen : CBaseScreen
{
    // Set in the scene.
    public GameObject m_TouchScreen;

    public void EnableTouchScreen()
    {
        m_TouchScreen.SetActive(true);
    }

    public void OnTouchScreen()
    {
        m_TouchScreen.SetActive(false);
        SetSlots(true);
        BP2Net.Instance.ReadyLogin();
    }

    private void OnLoginReady(bool success)
    {
        Next(success, BP2Net.Instance.TermsAgree);
    }

    private void OnTermsAgreeReady(int retCode)
    {
        Next(retCode == 1, BP2Net.Instance.DownloadResources);
    }

    private void OnResourceDownloadReady(bool success)
    {
        Next(success, BP2Net.Instance.SnsLogin);
    }

    private void OnSnsLoginComplete(int retCode)
    {
        Next(retCode == 1, BP2Net.Instance.GameServerWebLogin);
    }

    private void OnGameServerWebLoginComplete(int retCode)
    {
        Next(retCode == 1, BP2Net.Instance.RefreshServerList);
    }

    private void OnRefreshServerListComplete(int retCode)
    {
        Next(retCode == 1, BP2Net.Instance.LoadBaseData);
    }

    private void OnLoadBaseDataComplete(bool success)
    {
        Next(success, () => BP2Net.Instance.LoadFriends());
    }

    private void OnLoadFriendsComplete(bool success)
    {
        Next(success, () =>
        {
            SetSlots(false);
            Application.LoadLevel(CSceneManager.SCENE_NAME);
        });
    }

    private void Next(bool success, System.Action step)
    {
        if (success)
        {
            step();
            return;
        }
        CUniPlug.DebugLog("login failed");
        SetSlots(false);
        EnableTouchScreen();
    }

    /// <summary>
    /// Points the login slots at this screen's steps, or clears them once the login ended.
    /// </summary>
    private void SetSlots(bool login)
    {
        BP2NetResponseHandler handler = BP2NetResponseHandler.Instance;
        handler.loginReady = login ? OnLoginReady : null;
        handler.termsAgreeReady = login ? OnTermsAgreeReady : null;
        handler.resourceDownloadReady = login ? OnResourceDownloadReady : null;
        handler.snsLoginComplete = login ? OnSnsLoginComplete : null;
        handler.gameServerWebLoginComplete = login ? OnGameServerWebLoginComplete : null;
        handler.refreshServerLidstComplete = login ? OnRefreshServerListComplete : null;
        handler.loadBaseDataComplete = login ? OnLoadBaseDataComplete : null;
        handler.loadFriendsComplete = login ? OnLoadFriendsComplete : null;
    }
}
