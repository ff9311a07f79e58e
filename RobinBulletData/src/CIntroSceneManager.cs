using UniPlug;
using UnityEngine;

/// <summary>
/// The start object of the intro scene. Its screen is the scene's own CIntroScreen (a child
/// object), not one loaded from the content packages.
/// </summary>
public class CIntroSceneManager : CBaseSceneManager
{
    public const string SCENE_NAME = "intro";

    // Set in the scene.
    public string m_cryptionKey;
    public string m_adxTrackingClientId;
    public string m_adxAppleId;

    private void Awake()
    {
        onAwake(m_cryptionKey, m_adxTrackingClientId, m_adxAppleId);
        m_screen = GetComponentInChildren<CIntroScreen>();
        m_screen.Init(false);
        m_screen.OnShow();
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
