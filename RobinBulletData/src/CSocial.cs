/*
 * Runs a popup that links the current account to a Google or Facebook sign-in through HSPCore and
 * handles each outcome. A button click stores the target in m_requestMapType and calls
 * requestMappingSNS: a guest maps directly, while a signed-in user first confirms in an alert. The
 * mapping callback reaches the popup through the static Instance and hands a result code to
 * SNSMappingResult. That coroutine then takes one of three paths. On success it saves the login
 * type, reports it to the server and shows an alert. On failure it shows an alert. On a conflict
 * it fetches the other account, lets the user pick one, and then either logs out and restarts or
 * remaps with overwrite.
 */
using SimpleJSON;
using UniPlug;
using UnityEngine;

public class CSocial : CPopupManager.CPopupBase
{
    /// <summary>
    /// Type 1 loads Social_1, which onInit also fills with the sign-up reward. Any other value
    /// loads Social_2 and skips that step.
    /// </summary>
    public CSocial(int type) : base()
    {
        m_Type = type;

        if (1 == m_Type)
        {
            Init("BP2UI/Prefabs/Social_1");
        }
        else
        {
            Init("BP2UI/Prefabs/Social_2");
        }
    }

    protected override void onInit()
    {
        // Instance is set here rather than in the constructor, because the HSPCore callback
        // classes below reach the popup only through it. A popup created later replaces it.
        Instance = this;

        GameObject layer = m_goWindow.transform.Find("BtnLayer").gameObject;

        m_btnGoogle     = layer.transform.Find("Btn_Google").gameObject;
        m_btnGameCenter = layer.transform.Find("Btn_GameCenter").gameObject;

        // The Game Center button is hidden and gets no click handler, so Google and Facebook are
        // the only providers wired up.
        m_btnGameCenter.SetActive(false);

        m_btnGoogle.GetComponent<UIButton>().AddOnClick(new EventDelegate.Callback(OnClickBtnGoogleLogin));
        m_btnGoogle.SetActive(true);

        m_btnFacebook = layer.transform.Find("Btn_FaceBook").gameObject;
        m_btnFacebook.GetComponent<UIButton>().AddOnClick(new EventDelegate.Callback(OnClickBtnFacebookLogin));
        m_btnFacebook.SetActive(true);

        m_goWindow.transform.Find("BGPanel/Title/BtnClose").GetComponent<UIButton>().AddOnClick(onClickBtnClose);

        // The reward comes from the first row of static_social_login. It is written into both the
        // formatted description and the DescBox amount label.
        if (1 == m_Type)
        {
            // SNS 회원가입 보상 정보
            int reward = BP2Net.Instance.baseData["static_social_login"][0]["rewardSocialLogin"].AsInt;

            GameObject descZone = m_goWindow.transform.Find("BGPanel/Title2").gameObject;
            descZone.GetComponent<UILabel>().text = string.Format(Localization.Get("SC_LBL_SOCIAL1_DESC"), reward);
            descZone = m_goWindow.transform.Find("DescBox/LblAmount").gameObject;
            descZone.GetComponent<UILabel>().text = reward.ToString();
        }

        // This must run after the buttons are looked up above, because it relabels and enables or
        // disables them according to the current login type.
        setSocialButtonState();

        base.onInit();
    }

    protected override void onHide()
    {
        base.onHide();
    }

    #region googleSNSMethod

    public void OnClickBtnGoogleLogin()
    {
        // The provider is stored before the request, so the mapping call, the LOGIN_OTHER_SNS
        // alert text and the logout callback all read the same target.
        m_requestMapType = HSPCore.HSPMappingType.HSP_IDP_GOOGLEPLUS;
        requestMappingSNS(false);
    }

    #endregion

    #region gameCenterSNSMethod


    public void OnClickBtnGameCenterLogin()
    {
    }

    #endregion

    #region facebookMethod

    public void OnClickBtnFacebookLogin()
    {
        m_requestMapType = HSPCore.HSPMappingType.HSP_IDP_FACEBOOK;
        requestMappingSNS(false);
    }

    #endregion

    /// <summary>
    /// Builds the title and body text for the outcome and shows a CAlert. Only LOGIN_OTHER_SNS and
    /// LOGOUT_TO_RELOGIN get Yes/No buttons and a follow-up handler; the other types are plain
    /// notices.
    /// </summary>
    public void ShowAlert(CAlert.SNSType alertType)
    {
        string topMsg = Localization.Get("TITLE_NOTIFICATION");
        string bottomMsg = string.Empty;

        switch (alertType)
        {
            case CAlert.SNSType.SUCCESS:
                bottomMsg = Localization.Get("SC_LBL_SUCCESS_CONNECT");
                break;

            case CAlert.SNSType.FAIL:
                bottomMsg = Localization.Get("SC_LBL_FAIL_CONNECT");
                break;

            case CAlert.SNSType.SUCCESS_FIRST:
                topMsg = Localization.Get("SC_LBL_SUCCESS_ACCOUNT");
                // Reads the same reward field as onInit, so the number in this alert matches the
                // one shown on the Social_1 panel.
                bottomMsg = string.Format(Localization.Get("SC_LBL_REWARD_JEWEL"), BP2Net.Instance.baseData["static_social_login"].AsArray[0]["rewardSocialLogin"].AsInt);
                break;

            case CAlert.SNSType.LOGOUT_TO_RELOGIN:
                bottomMsg = Localization.Get("SC_LBL_RESTART_DATA");
                break;
        
            case CAlert.SNSType.LOGIN_OTHER_SNS:
                // The first argument names the provider the user is signed in with
                // (m_hspLoginType) and the second names the one being requested. For example, a
                // Google user tapping Facebook gets LBL_GOOGLE, then LBL_FACEBOOK. A login type
                // that matches neither branch leaves that argument empty.
                string infoSNS = string.Empty;
                string loginSNS = string.Empty;

                if(HSPCore.HSPLoginType.HSP_LOGIN_IDP_GOOGLEPLUS == m_hspLoginType)
                {
                    infoSNS = Localization.Get("LBL_GOOGLE");
                }
                else if (HSPCore.HSPLoginType.HSP_LOGIN_IDP_FACEBOOK == m_hspLoginType)
                {
                    infoSNS = Localization.Get("LBL_FACEBOOK");
                }

                if (HSPCore.HSPMappingType.HSP_IDP_GOOGLEPLUS == m_requestMapType)
                {
                    loginSNS = Localization.Get("LBL_GOOGLE");
                }
                else if (HSPCore.HSPMappingType.HSP_IDP_FACEBOOK == m_requestMapType)
                {
                    loginSNS = Localization.Get("LBL_FACEBOOK");
                }

                bottomMsg = string.Format(Localization.Get("SC_LBL_LOGIN_CHANGE"), infoSNS, loginSNS);
                break;
    
        }

        CAlert alert = new CAlert();

        // Yes on the switch prompt calls OnSuccessOtherSNS to send the mapping. Hiding the relogin
        // notice restarts the game.
        if (alertType == CAlert.SNSType.LOGIN_OTHER_SNS)
        {
            alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_YESNO);
            alert.OnSuccess += OnSuccessOtherSNS;
        }
        else if (alertType == CAlert.SNSType.LOGOUT_TO_RELOGIN)
        {
            alert.SetButtonType(CAlert.BTN_TYPE.BTN_TYPE_YESNO);
            alert.OnHide += OnHideLogoutToReLogin;
        }

        alert.Show(topMsg, bottomMsg);
        alert = null;
    }

    /// <summary>
    /// With overwrite false, a guest maps right away and any other login type is asked to confirm
    /// first. With overwrite true, the prompt is skipped and true is passed to
    /// RequestMappingToAccount. Entry clears isReMapRequest, dropping any retry that
    /// OnGetOtherUserData left pending.
    /// </summary>
    public void requestMappingSNS(bool overwrite)
    {
        isReMapRequest = false;

        if (overwrite == false)
        {
            if (m_hspLoginType == HSPCore.HSPLoginType.HSP_LOGIN_GUEST)
            {
                // m_bAccountState is false only for a guest's non-overwriting request.
                m_bAccountState = false;
                HSPCore.GetInstance().RequestMappingToAccount(m_requestMapType, false, new onRemappingAndMemberNo());
            }
            else
            {
                m_bAccountState = true;
                this.ShowAlert(CAlert.SNSType.LOGIN_OTHER_SNS);
            }
        }
        else
        {
            m_bAccountState = true;
            HSPCore.GetInstance().RequestMappingToAccount(m_requestMapType, true, new onRemappingAndMemberNo());
        }
    }
    
    /// <summary>
    /// Mapping callback for HSPCore. It holds no reference to the popup, so CSocial.Instance must
    /// still be this popup when the result arrives. The result becomes a code for SNSMappingResult,
    /// run on CPopupManager: 0 for success, 2 with the previous member number for error code
    /// 1310829, and 1 for any other failure.
    /// </summary>
    class onRemappingAndMemberNo : HSPCore.HSPReMappingAndMemberNoCB
    {
        public void OnIdpIDMap(HSPResult result, long prevMemberNo)
        {
            if(result.IsSuccess())
            {
                CUniPlug.DebugLog("===== onRemappingAndMemberNo : 1");
                // The new login type is saved before the coroutine starts. OnMappingSuccess saves
                // it again after the delay.
                CSaveData.data["logintype"].AsInt = (int)HSPCore.GetInstance().GetLoginType();
                CSaveData.save();

                CPopupManager.Instance.StartCoroutine(CSocial.Instance.SNSMappingResult(0, -1));
                // Normal Success
            }
            else
            {	
                CUniPlug.DebugLog("---- onRemappingAndMemberNo : " + result.GetCode() + " DETAIL : " + result.GetDetail() );

                if (1310829 == result.GetCode())
                {
                    CUniPlug.DebugLog("===== onRemappingAndMemberNo : 2");

                    CPopupManager.Instance.StartCoroutine(CSocial.Instance.SNSMappingResult(2, prevMemberNo));
                    // Fail && request other user data info
                }
                else
                {
                    CUniPlug.DebugLog("===== onRemappingAndMemberNo : 3");

                    CPopupManager.Instance.StartCoroutine(CSocial.Instance.SNSMappingResult(1, -1));
                    // Fail
                }
            }
        }
    }
    
    /// <summary>
    /// OnGetOtherUserData registers this as BP2NetClient's m_loginCB when the other account could
    /// not be read before auto-login finished. It unregisters itself first, then retries the
    /// mapping with overwrite only if that retry was flagged.
    /// </summary>
    public void OnHSPLoginComplete()
    {
        BP2NetClient.Instance.m_loginCB = null;

        if (isReMapRequest)
        {
            CUniPlug.DebugLog("=== 로그인 완료 콜백");
            requestMappingSNS(true);

            isReMapRequest = false;
        }
    }

    /// <summary>
    /// Sets the button text from a localization key and tints the label and sprite white when
    /// enabled or gray when disabled. It also sets UIButton.isEnabled, so the tint and clickability
    /// stay in step.
    /// </summary>
    private void SetButtonLabel(GameObject objButton, string key, bool isEnabled)
    {
        Transform findTransform = objButton.transform.Find("Label");
        if( findTransform != null)
        {
            findTransform.gameObject.GetComponent<UILabel>().text = Localization.Get(key);
        }

        if (true == isEnabled)
        {
            objButton.transform.Find("Label").GetComponent<UILabel>().color = Color.white;
            objButton.transform.Find("Sprite").GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            objButton.transform.Find("Label").GetComponent<UILabel>().color = Color.gray;
            objButton.transform.Find("Sprite").GetComponent<UISprite>().color = Color.gray;

        }
        objButton.GetComponent<UIButton>().isEnabled = isEnabled;
    }

    /// <summary>
    /// Refreshes m_hspLoginType from HSPCore and disables the button of the provider already
    /// linked, relabelling it GS_BTN_LOGINED; a guest gets both buttons enabled. A login type that
    /// matches no case leaves the buttons untouched.
    /// </summary>
    private void setSocialButtonState()
    {
        m_hspLoginType = HSPCore.GetInstance().GetLoginType();

        switch (m_hspLoginType)
        {
            case HSPCore.HSPLoginType.HSP_LOGIN_GUEST:
                CUniPlug.DebugLog("게스트");
                SetButtonLabel(m_btnGoogle, "GS_BTN_GOOGLE", true);
                SetButtonLabel(m_btnFacebook, "GS_BTN_FACEBOOK", true);
            break;

            case HSPCore.HSPLoginType.HSP_LOGIN_IDP_GOOGLEPLUS:
                CUniPlug.DebugLog("구글 연동");
                SetButtonLabel(m_btnGoogle, "GS_BTN_LOGINED", false);
                SetButtonLabel(m_btnFacebook, "GS_BTN_FACEBOOK", true);
            break;
        
            case HSPCore.HSPLoginType.HSP_LOGIN_IDP_FACEBOOK:
                CUniPlug.DebugLog("페북 연동");
                SetButtonLabel(m_btnGoogle, "GS_BTN_GOOGLE", true);
                SetButtonLabel(m_btnFacebook, "GS_BTN_LOGINED", false);
            break;
        }
    }

    /// <summary>
    /// Persists the new login type, updates the buttons to show the new link, and then reports to
    /// the server from a coroutine.
    /// </summary>
    public void OnMappingSuccess()
    {
        CSaveData.data["logintype"].AsInt = (int)HSPCore.GetInstance().GetLoginType();
        CSaveData.save();

        this.setSocialButtonState();

        CPopupManager.Instance.StartCoroutine(changeLoginTypeToServer());
    }

    /// <summary>
    /// The server is told the new login type after a 0.5 second wait, and its reply decides which
    /// alert is shown.
    /// </summary>
    private System.Collections.IEnumerator changeLoginTypeToServer()
    {
        yield return new WaitForSeconds(0.5f);

        BP2Net.Instance.ChangeLoginType(
             HSPCore.GetInstance().GetLoginType()
            , onChangeLoginType);
    }

    /// <summary>
    /// retCode 1 together with isReward true shows SUCCESS_FIRST with the reward amount. Every
    /// other combination shows the plain success alert.
    /// </summary>
    private void onChangeLoginType(int retCode, bool isReward)
    {
        if (retCode == 1 && isReward == true)
        {
            ShowAlert(CAlert.SNSType.SUCCESS_FIRST);
        }
        else
        {
            ShowAlert(CAlert.SNSType.SUCCESS);
        }
    }

    public void OnMappingFail()
    {
        ShowAlert(CAlert.SNSType.FAIL);
    }

    /// <summary>
    /// Yes on the LOGIN_OTHER_SNS prompt: unsubscribes itself and sends the same non-overwriting
    /// mapping a guest would send directly.
    /// </summary>
    public void OnSuccessOtherSNS(CAlert popup)
    {
        popup.OnSuccess -= OnSuccessOtherSNS;

        HSPCore.GetInstance().RequestMappingToAccount(m_requestMapType, false, new onRemappingAndMemberNo());
    }

    public void OnClickReMappingOk()
    {
        CUniPlug.DebugLog("계정 연동 강행!!! == 그걸로 다시 매핑 요청");
        requestMappingSNS(true);
    }

    /// <summary>
    /// When retCode is 1, fills a CPopSelectAccount with the first userBase row of the other
    /// account as "old" and the local user as "current", and OnSelectAccount receives the choice.
    /// Otherwise the remap waits for login through m_loginCB while m_bAutoLoginComplete is 0, and
    /// runs with overwrite at once if auto-login is complete.
    /// </summary>
    public void OnGetOtherUserData(int retCode, JSONNode node)
    {
        if (retCode == 1)
        {
            CUniPlug.DebugLog("node info : " + node.ToString());

            CPopSelectAccount popSelectAccount = new CPopSelectAccount(m_requestMapType);
            popSelectAccount.m_AccountOldInfo = new CPopSelectAccount.AccountInfo();
            popSelectAccount.m_AccountOldInfo.userIdx = node["userBase"][0]["userIdx"];
            popSelectAccount.m_AccountOldInfo.sno = node["userBase"][0]["hanoId"];
            popSelectAccount.m_AccountOldInfo.chrIdx = node["userBase"][0]["chSlot"].AsInt;
            popSelectAccount.m_AccountOldInfo.countryCode = node["userBase"][0]["countryCode"];
            popSelectAccount.m_AccountOldInfo.userLevel = node["userBase"][0]["level"].AsInt;
            popSelectAccount.m_AccountOldInfo.nickname = node["userBase"][0]["nickName"];

            popSelectAccount.m_AccountCurInfo = new CPopSelectAccount.AccountInfo();
            popSelectAccount.m_AccountCurInfo.userIdx = BP2NetUser.Instance.userIdxString;
            popSelectAccount.m_AccountCurInfo.sno = BP2NetUser.Instance.userId;
            popSelectAccount.m_AccountCurInfo.chrIdx = BP2NetUser.Instance.currentCharacter;
            popSelectAccount.m_AccountCurInfo.countryCode = BP2NetUser.Instance.Country;
            popSelectAccount.m_AccountCurInfo.userLevel = BP2NetUser.Instance.level;
            popSelectAccount.m_AccountCurInfo.nickname = BP2NetUser.Instance.nickName;
            
            popSelectAccount.cbComfirm = OnSelectAccount;

            popSelectAccount.Show();
            popSelectAccount = null;
        }
        else 
        {
            //token값 비정상으로 데이터를 못 받아 온 경우 강제 로그인 시킴
            if (BP2NetClient.Instance.m_bAutoLoginComplete == 0)
            {
                isReMapRequest = true;
                BP2NetClient.Instance.m_loginCB = OnHSPLoginComplete;                
            }
            else
            { 
                requestMappingSNS(true);
            }
        }
    }

    /// <summary>
    /// Keeping the old account logs out and restarts into it. Keeping the current one stores
    /// dropUserIndex, so SNSMappingResult drops that user only after the overwrite mapping
    /// succeeds.
    /// </summary>
    public void OnSelectAccount(bool isOld, string sno, string dropUserIndex)
    {
        if (isOld)
        {
            CUniPlug.DebugLog("=== old : " + sno);

            CPopupManager.Instance.StartCoroutine(RequestLogout());
        }
        else
        {
            CUniPlug.DebugLog("=== drop user : " + dropUserIndex);
            m_strDropUserIndex = dropUserIndex;
            requestMappingSNS(true);
        }
    }

    private System.Collections.IEnumerator RequestLogout()
    {
        yield return new WaitForSeconds(0.1f);

        // Logout runs 0.1 seconds after the choice, from a coroutine on CPopupManager.
        HSPCore.GetInstance().Logout(new HSPLogoutCBImpl());
    }

    /// <summary>
    /// After a successful logout, turns the requested mapping type into the matching login type and
    /// saves it as logintype, so the restarted game signs in with that provider. The save, the
    /// reset of m_requestLoginType to -1 and ReStartGame run only when m_requestLoginType is not
    /// -1.
    /// </summary>
    public class HSPLogoutCBImpl : HSPCore.HSPLogoutCB
    {
        public void OnLogout(HSPResult result)
        {
            CUniPlug.DebugLog("HSPCore.Logout callback =>");
            CUniPlug.DebugLog(result.ToString());
            if (result.IsSuccess())
            {
                CUniPlug.DebugLog("Logout Success");

                if (CSocial.Instance.m_requestMapType == HSPCore.HSPMappingType.HSP_IDP_GOOGLEPLUS)
                {
                    CSocial.Instance.m_requestLoginType = (int)HSPCore.HSPLoginType.HSP_LOGIN_IDP_GOOGLEPLUS;
                }

                if (CSocial.Instance.m_requestMapType == HSPCore.HSPMappingType.HSP_IDP_FACEBOOK)
                {
                    CSocial.Instance.m_requestLoginType = (int)HSPCore.HSPLoginType.HSP_LOGIN_IDP_FACEBOOK;
                }

                if (CSocial.Instance.m_requestLoginType != -1)
                {
                    CSaveData.data["logintype"].AsInt = CSocial.Instance.m_requestLoginType;
                    CSaveData.save();

                    CSocial.Instance.m_requestLoginType = -1;

                    CPopupManager.Instance.StartCoroutine(CSocial.Instance.ReStartGame());                    
                }

            }
            else
            {
                CUniPlug.DebugLog("Logout Failed" + result);
            }
            // The result is disposed on both paths, after its last use.
            result.Dispose();

            CUniPlug.DebugLog("END - OnLogout ");
        }
    }
    
    /// <summary>
    /// Hides this popup before the relogin notice appears. Hiding that notice then triggers
    /// OnHideLogoutToReLogin.
    /// </summary>
    private System.Collections.IEnumerator ReStartGame()
    {
        this.Hide();
        
        yield return new WaitForSeconds(0.1f);

        ShowAlert(CAlert.SNSType.LOGOUT_TO_RELOGIN);        
    }

    private void OnHideLogoutToReLogin(CPopupManager.CPopupBase alert)
    {
        alert.OnHide -= OnHideLogoutToReLogin;

        // DontRequireReceiver means no error is raised if nothing on BP2Net's object handles
        // RestartGame.
        BP2Net.Instance.SendMessage("RestartGame", SendMessageOptions.DontRequireReceiver);
    }

    private System.Collections.IEnumerator SNSMappingResult(int retCode, long prevMemNo)
    {
        // Procedure. 0 - Success, 1 - Fail, 2 - Mapping Fail && request other user, 3 - Ios Game center Special Error.
        yield return new WaitForSeconds(0.5f);

        switch (retCode)
        {
            case 0: // Success

                // The other user is dropped only on success, after the current account has taken
                // over the mapping.
                if (m_strDropUserIndex != null)
                {
                    BP2Net.Instance.dropOutUser(m_strDropUserIndex);
                    m_strDropUserIndex = null;
                }

                OnMappingSuccess();

                break;
        
            case 1: // Fail

                OnMappingFail();

                break;

            case 2:
                // prevMemNo is the member number reported by the failed mapping callback, and the
                // reply goes to OnGetOtherUserData.
                BP2Net.Instance.getOtherUserData(prevMemNo.ToString(), -1, OnGetOtherUserData);
                break;
        
            case 3:
                CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("LBL_SNS_MSG_GAMECENTER_ERROR"));
                break;
        
        }

        // Every code clears the drop index here, so a stored drop request lasts for one mapping
        // attempt.
        m_strDropUserIndex = null;
    }

    /// <summary>
    /// Set when a remap must wait for login completion, and read by OnHSPLoginComplete.
    /// </summary>
    public bool isReMapRequest = false;

    /// <summary>
    /// 1 selects the Social_1 prefab and the reward text; any other value selects Social_2.
    /// </summary>
    private int m_Type = 0;

    public GameObject m_btnGoogle;
    public GameObject m_btnGameCenter;
    public GameObject m_btnFacebook;

    public bool m_bOverWrite = false;
    public bool m_bAccountState = false;

    /// <summary>
    /// Cached by setSocialButtonState and read by requestMappingSNS and ShowAlert, so it reflects
    /// the login type as of the last refresh.
    /// </summary>
    HSPCore.HSPLoginType m_hspLoginType;
    public HSPCore.HSPMappingType m_requestMapType;
    /// <summary>
    /// Written by the logout callback, where -1 means no restart is pending.
    /// </summary>
    public int m_requestLoginType;

    public static CSocial Instance = null;

    /// <summary>
    /// Non-null only between choosing the current account and the end of the next SNSMappingResult.
    /// </summary>
    private string m_strDropUserIndex = null;
}
