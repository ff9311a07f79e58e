/*
 * Drives the game mode selection screen. On show it fills each mode's count label from the
 * server's base data, requests the special match list and the reward events, and may open popups
 * such as last week's rank, a first-visit overlay help or a purchase prompt. Popup show and hide
 * callbacks keep PopUpCount up to date, and the Star object stays hidden while any counted popup
 * is open. Mode buttons check on/off flags and level thresholds in baseData, set mapDifficulty on
 * CCarrier, and then go through Fade and OnClickBackToMain. The fields nextPageReady, m_nNextMode
 * and Dual together decide whether the next screen is Mount_Item (after a user data refresh),
 * Ranking, Mission_Match or MainMenu.
 */
using SimpleJSON;
using System;
using System.Collections;
using UnityEngine;
using UniPlug;

public class CGameMode : CBaseScreen
{
    /// <summary>
    /// Only the duel button sets this. onRefreshUserData reads it to choose Mount_Item's duel mode,
    /// and returning to MainMenu clears it.
    /// </summary>
    public bool Dual;
    /// <summary>
    /// When false, OnClickBackToMain returns to MainMenu; when true it follows m_nNextMode. The
    /// mode, ranking and special match paths set it before navigating.
    /// </summary>
    public bool nextPageReady;
    /// <summary>
    /// Indicator shown only while the special match openState is 1; onSpecialMatchList turns it on
    /// and off.
    /// </summary>
    public GameObject Doing;
    /// <summary>
    /// Overlay help instance loaded from the asset bundle. It is non-null only from ShowOverlayHelp
    /// until OnClick_OverlayHelp destroys it.
    /// </summary>
    private GameObject m_OverlayHelp;

    /// <summary>
    /// Highlights turned on for the pressed mode button during the 0.2 second Fade delay;
    /// onRefreshUserData turns all four off.
    /// </summary>
    public GameObject Dual_Blink;
    public GameObject God_Blink;
    public GameObject Maniac_Blink;
    public GameObject Original_Blink;

    /// <summary>
    /// Hidden whenever PopUpCount rises above zero and shown again when it drops back to zero.
    /// </summary>
    public GameObject Star;
    /// <summary>
    /// Chooses the destination in OnClickBackToMain while nextPageReady is set: 0 opens Mount_Item
    /// after a user data refresh, 1 opens Ranking, 2 opens Mission_Match. It is reset to 0 on each
    /// show and after navigating with 1 or 2.
    /// </summary>
    private int m_nNextMode;
    /// <summary>
    /// Number of popups currently counted through Add_Pop and Minus_Pop.
    /// </summary>
    private int PopUpCount;
    /// <summary>
    /// Wait alert shown when the special match is tapped while its list is still loading. It is
    /// non-null only until the list callback hides it.
    /// </summary>
    private CAlert specialMatchWaitAlert;

    public override void Init(bool hasBackKey)
    {
        base.Init(hasBackKey);

        CUniPlug.DebugLog("Init(" + hasBackKey + ")");
    }

    public override void OnShow()
    {
        // Navigation and popup state are reset before any popup below can register. Star starts
        // hidden and is shown only if no popup is counted.
        this.m_nNextMode = 0;
        PopUpCount = 0;
        this.Star.SetActive(false);
        // Each count label reads the first entry of the static_larva table in the base data and
        // adds the prefix "x ", so a value of 3 shows as "x 3".
        base.transform.Find("01_Single/Mode_Original/Box/Count").gameObject.GetComponent<UILabel>().text = "x " + (string)BP2Net.Instance.baseData["static_larva"][0]["original"];
        base.transform.Find("01_Single/Mode_Maniac/Box/Count").gameObject.GetComponent<UILabel>().text = "x " + (string)BP2Net.Instance.baseData["static_larva"][0]["maniac"];
        base.transform.Find("01_Single/Mode_God/Box/Count").gameObject.GetComponent<UILabel>().text = "x " + (string)BP2Net.Instance.baseData["static_larva"][0]["god"];
        base.transform.Find("02_Versus/Mode_Dual/Box/Count").gameObject.GetComponent<UILabel>().text = "x " + (string)BP2Net.Instance.baseData["static_larva"][0]["versus"];

        // 스페셜 매치
        BP2Net.Instance.SpecialMatchList(onSpecialMatchList);
        // Both requests answer through callbacks. onSpecialMatchList toggles Doing and may close
        // the wait alert; OnStaticRewardEvent rebuilds the event badges.
        BP2Net.Instance.getStaticRewardEvent(OnStaticRewardEvent);

        // The flag is cleared before the popup opens, so the rank popup is not shown again on the
        // next visit unless the flag is set again.
        if (BP2NetUser.Instance.changedWeek)
        {
            BP2NetUser.Instance.changedWeek = false;
            CLast_ResultRank item = new CLast_ResultRank();
            // Hooking OnShow and OnHide makes this popup count toward PopUpCount, which keeps the
            // Star hidden while it is open.
            item.OnShow += new Action<CPopupManager.CPopupBase>(this.Add_Pop);
            item.OnHide += new Action<CPopupManager.CPopupBase>(this.Minus_Pop);
            item.Show(CLast_ResultRank.TAB.CURRENTRANK);
            CUniPlug.DebugLog("week changed, show last week rank");
        }
        ShowOverlayHelp();
        // Star is shown here only if none of the popups above has registered through Add_Pop by
        // this point. Otherwise Minus_Pop shows it when the last counted popup closes.
        if (PopUpCount == 0)
        {
            Star.SetActive(true);
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so a popup that fires OnShow again is not counted twice. It then
    /// raises the count and hides Star once at least one popup is open.
    /// </summary>
    private void Add_Pop(CPopupManager.CPopupBase a)
    {
        a.OnShow -= new Action<CPopupManager.CPopupBase>(this.Add_Pop);
        this.PopUpCount++;
        if (this.PopUpCount >= 1 && this.Star.activeSelf)
        {
            this.Star.SetActive(false);
        }
        CUniPlug.DebugLog("Add!!!!!!!!!!! == " + this.PopUpCount);
    }
    /// <summary>
    /// Mirrors Add_Pop: it unsubscribes from OnHide so each popup is subtracted only once, and
    /// shows Star again when the count returns to zero. For example, two open popups give a count
    /// of 2; closing both brings it back to 0 and Star reappears.
    /// </summary>
    private void Minus_Pop(CPopupManager.CPopupBase a)
    {
        a.OnHide -= new Action<CPopupManager.CPopupBase>(this.Minus_Pop);
        this.PopUpCount--;
        if (this.PopUpCount == 0 && !this.Star.activeSelf)
        {
            this.Star.SetActive(true);
        }
        CUniPlug.DebugLog("Minus!!!!!!!!!!! == " + this.PopUpCount);
    }

    /// <summary>
    /// Back key order: an open popup is closed first. Next, a visible overlay help is dismissed.
    /// Only otherwise does the screen navigate back, and not while the connecting indicator is
    /// shown. The base handler runs in every case.
    /// </summary>
    public override void OnBackKeyReleased()
    {
        if (CPopupManager.Instance.popupCount() == 0)
        {
            if ((this.m_OverlayHelp != null) && this.m_OverlayHelp.activeSelf)
            {
                this.OnClick_OverlayHelp();
            }
            else if (!CConnectingIndicator.Instance.bShow)
            {
                this.OnClickBackToMain();
            }
        }
        else
        {
            CPopupManager.Instance.HideTop();
        }
        base.OnBackKeyReleased();
    }

    /// <summary>
    /// Original mode has no level gate and needs only its on/off flag at 1. mapDifficulty is set
    /// before the check, so it changes even when the mode is switched off.
    /// </summary>
    public void onClick_Original()
    {
        CCarrier.Instance.mapDifficulty = 0;
        if (BP2Net.Instance.baseData["static_1P_Mode_OnOff"][0]["orignal"].AsInt == 1)
        {
            this.Original_Blink.SetActive(true);
            this.nextPageReady = true;
            // Fade waits 0.2 seconds so the blink stays visible, then calls OnClickBackToMain.
            // With m_nNextMode at 0, that refreshes user data and opens Mount_Item.
            base.StartCoroutine(this.Fade());
        }
        else
        {
            CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("GM_LBL_READY_SERVICE"));
        }
    }

    /// <summary>
    /// Maniac needs its on/off flag at 1 and a user level at least equal to the mania entry of
    /// static_play_level. A lower level shows the unlock alert with that required level filled into
    /// the message.
    /// </summary>
    public void onClick_Maniac()
    {
        CCarrier.Instance.mapDifficulty = 1;
        if (BP2Net.Instance.baseData["static_1P_Mode_OnOff"][0]["mania"].AsInt == 1)
        {
            if (BP2NetUser.Instance.level < BP2Net.Instance.baseData["static_play_level"][0]["mania"].AsInt)
            {
                CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), string.Format(Localization.Get("STR_UNLOCK_CONDITION_MANIAC"), BP2Net.Instance.baseData["static_play_level"][0]["mania"].AsInt));
            }
            else
            {
                this.Maniac_Blink.SetActive(true);
                this.nextPageReady = true;
                base.StartCoroutine(this.Fade());
            }
        }
        else
        {
            CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("GM_LBL_READY_SERVICE"));
        }
    }

    /// <summary>
    /// Same gating as Maniac, using the god entries and difficulty 2.
    /// </summary>
    public void onClick_God()
    {
        CCarrier.Instance.mapDifficulty = 2;
        if (BP2Net.Instance.baseData["static_1P_Mode_OnOff"][0]["god"].AsInt == 1)
        {
            if (BP2NetUser.Instance.level < BP2Net.Instance.baseData["static_play_level"][0]["god"].AsInt)
            {
                CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), string.Format(Localization.Get("STR_UNLOCK_CONDITION_GOD"), BP2Net.Instance.baseData["static_play_level"][0]["god"].AsInt));
            }
            else
            {
                this.God_Blink.SetActive(true);
                this.nextPageReady = true;
                base.StartCoroutine(this.Fade());
            }
        }
        else
        {
            CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("GM_LBL_READY_SERVICE"));
        }
    }

    /// <summary>
    /// On a first visit, when the saved flag is missing or false, the overlay help is shown instead
    /// of any purchase prompt. m_autoDeny is set on the network client while the overlay is up, and
    /// OnClick_OverlayHelp clears it.
    /// </summary>
    private void ShowOverlayHelp()
    {
        if ((CSaveData.data["GameModeOverlayHelp"] == null) || !CSaveData.data["GameModeOverlayHelp"].AsBool)
        {
            BP2NetClient.Instance.m_autoDeny = true;
            // The prefab name is the current screen package name followed by GameModeOverlayHelp.
            // The overlay is parented to this screen with unit scale and sits at the screen's
            // local origin.
            this.m_OverlayHelp = CUniPlug.Instance.assetBundleManager.Load(CUniPlug.Instance.sceneManager.screenPackageName + "GameModeOverlayHelp");
            this.m_OverlayHelp.transform.parent = base.transform;
            this.m_OverlayHelp.transform.localScale = Vector3.one;
            this.m_OverlayHelp.transform.localPosition = Vector3.zero;
            // A click on the overlay's button closes it once through OnClick_OverlayHelp.
            this.m_OverlayHelp.GetComponent<UIButton>().AddOnClickOneshot(new EventDelegate.Callback(this.OnClick_OverlayHelp));
            this.m_OverlayHelp.SetActive(true);
        }
        else
        {
            // Purchase prompts appear only after more than six plays and when
            // checkShowBuyInducePopup allows them. Users with no billing get the first-purchase
            // popup; everyone else gets the special offer. hideBuyInducePopup is called before the
            // check and again after a popup is shown.
            BP2NetUser.Instance.hideBuyInducePopup();

            if (BP2NetUser.Instance.getTotalBillingCount() == 0)
            {
                if (BP2NetUser.Instance.getTotalPlayCount() > 6 && BP2NetUser.Instance.checkShowBuyInducePopup())
                {
                    CPopBuyFirst popup = new CPopBuyFirst();
                    popup.OnShow += new Action<CPopupManager.CPopupBase>(this.Add_Pop);
                    popup.OnHide += new Action<CPopupManager.CPopupBase>(this.Minus_Pop);
                    popup.Show();
                    BP2NetUser.Instance.hideBuyInducePopup();
                }
            }
            else
            {
                if (BP2NetUser.Instance.getTotalPlayCount() > 6 && BP2NetUser.Instance.checkShowBuyInducePopup())
                {
                    CPopBuySpecial popup = new CPopBuySpecial();
                    popup.OnShow += new Action<CPopupManager.CPopupBase>(this.Add_Pop);
                    popup.OnHide += new Action<CPopupManager.CPopupBase>(this.Minus_Pop);
                    popup.Show();
                    BP2NetUser.Instance.hideBuyInducePopup();
                }
            }
        }
    }

    /// <summary>
    /// Dismissing the overlay stores the flag and saves it, so ShowOverlayHelp skips the overlay on
    /// later visits. The back key also reaches this method.
    /// </summary>
    public void OnClick_OverlayHelp()
    {
        UnityEngine.Object.Destroy(this.m_OverlayHelp);
        this.m_OverlayHelp = null;
        CSaveData.data["GameModeOverlayHelp"].AsBool = true;
        CSaveData.save();
        BP2NetClient.Instance.m_autoDeny = false;
    }

    /// <summary>
    /// Duel ignores the 1P on/off table and is gated only by the vs level entry. Dual is set here
    /// so that onRefreshUserData opens Mount_Item in duel mode.
    /// </summary>
    public void onClick_Dual()
    {
        CCarrier.Instance.mapDifficulty = 0;
        if (BP2NetUser.Instance.level < BP2Net.Instance.baseData["static_play_level"][0]["vs"].AsInt)
        {
            CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), string.Format(Localization.Get("STR_UNLOCK_CONDITION_DUEL"), BP2Net.Instance.baseData["static_play_level"][0]["vs"].AsInt));
        }
        else
        {
            this.Dual_Blink.SetActive(true);
            this.Dual = true;
            this.nextPageReady = true;
            base.StartCoroutine(this.Fade());
        }
    }

    /// <summary>
    /// Mode 1 makes OnClickBackToMain open Ranking at once, with no Fade delay and no data refresh.
    /// </summary>
    public void OnClick_BtnRanking()
    {
        this.nextPageReady = true;
        this.m_nNextMode = 1;
        this.OnClickBackToMain();
    }

    /// <summary>
    /// specialMatchInfo leads to one of three outcomes. While the list is loading, one wait alert
    /// is shown and the list callback navigates later. When a list is present, the screen goes
    /// straight to Mission_Match. Otherwise the user is told there is no special match.
    /// </summary>
    public void OnClickSpecialMatch()
    {
        CCarrier.Instance.mapDifficulty = 0;
        if (BP2Net.Instance.specialMatchInfo["loading"].AsBool)
        {
            // The null check stops repeated taps during loading from stacking alerts.
            if(this.specialMatchWaitAlert == null)
            {
                this.specialMatchWaitAlert = new CAlert();
                this.specialMatchWaitAlert.Show(string.Empty, Localization.Get("MM_LBL_LOAD_SPECIAL_MATCH"), true);
            }
        }
        else if (BP2Net.Instance.specialMatchInfo["list"] != null)
        {
            this.nextPageReady = true;
            this.m_nNextMode = 2;
            this.OnClickBackToMain();
        }
        else
        {
            CPopupManager.Instance.ShowAlert(Localization.Get("TITLE_NOTIFICATION"), Localization.Get("LBL_NO_SPECIAL_MATCH"));
        }
    }

    /// <summary>
    /// If the wait alert is up, hiding it fires OnHideSpecialMatchAlert, which navigates to
    /// Mission_Match. A tap made during loading therefore completes once this callback runs,
    /// whatever retCode is.
    /// </summary>
    private void onSpecialMatchList(int retCode)
    {
        if(this.specialMatchWaitAlert != null)
        {
            this.specialMatchWaitAlert.OnHide += new Action<CPopupManager.CPopupBase>(this.OnHideSpecialMatchAlert);
            this.specialMatchWaitAlert.Hide();
        }

        CUniPlug.DebugLog("######### OpenState = " + BP2Net.Instance.specialMatchInfo["openState"].AsInt);
        // Doing is shown only for openState 1; a value of 0 or any other value hides it.
        if (BP2Net.Instance.specialMatchInfo["openState"].AsInt == 0)
        {
            if (Doing.activeSelf)
                Doing.SetActive(false);
        }
        else if (BP2Net.Instance.specialMatchInfo["openState"].AsInt == 1)
        {
            if (Doing.activeSelf == false)
                Doing.SetActive(true);
        }
        else
        {
            if (Doing.activeSelf)
                Doing.SetActive(false);
        }
    }

    /// <summary>
    /// Unsubscribes itself and clears the alert reference, so a later tap can show a new alert. It
    /// then navigates with mode 2.
    /// </summary>
    public void OnHideSpecialMatchAlert(CPopupManager.CPopupBase p)
    {
        if(p != null)
        {
            p.OnHide -= new Action<CPopupManager.CPopupBase>(this.OnHideSpecialMatchAlert);
        }

        this.specialMatchWaitAlert = null;
        this.nextPageReady = true;
        this.m_nNextMode = 2;
        this.OnClickBackToMain();
    }

    /// <summary>
    /// ResetEventUI runs first, so badges from an earlier response are cleared even when retCode is
    /// not 1 or the array is empty. Each event's gubun picks the target: 1 means the single-player
    /// modes, 2 the duel card, 3 both. Other values are ignored.
    /// </summary>
    private void OnStaticRewardEvent(int retCode, JSONArray arrEvents)
    {
        ResetEventUI();

        if (retCode == 1)
        {
            CUniPlug.DebugLog(" === arrEvents : " + arrEvents.Count);
            foreach (JSONNode item in arrEvents)
            {
                int gubun = item["gubun"].AsInt;
                int actionType = item["actionType"].AsInt;
                int value = item["value"].AsInt;

                if (gubun == 1)
                {
                    SingleModeEventUI(actionType, value);
                }
                else if(gubun == 2)
                {
                    DoubleModeEventUI(actionType, value);
                }
                else if (gubun == 3)
                {
                    SingleModeEventUI(actionType, value);
                    DoubleModeEventUI(actionType, value);
                }
            }
        }
    }

    /// <summary>
    /// Puts every EventBG back into a known state: Item1 at y = -8, Item2 hidden and the badge
    /// itself hidden. The shifts in SingleModeEventUI and DoubleModeEventUI are relative to the
    /// current position, so this baseline keeps one shift landing at y = 4.
    /// </summary>
    private void ResetEventUI()
    {
        GameObject origin = base.transform.Find("01_Single/Mode_Original/EventBG").gameObject;
        GameObject maniac = base.transform.Find("01_Single/Mode_Maniac/EventBG").gameObject;
        GameObject god = base.transform.Find("01_Single/Mode_God/EventBG").gameObject;
        GameObject dual = base.transform.Find("02_Versus/Mode_Dual/EventBG").gameObject;

        Vector3 temp = origin.transform.Find("Item1").localPosition;
        origin.transform.Find("Item1").localPosition = new Vector3(temp.x, -8, temp.z);
        temp = maniac.transform.Find("Item1").localPosition;
        maniac.transform.Find("Item1").localPosition = new Vector3(temp.x, -8, temp.z);
        temp = god.transform.Find("Item1").localPosition;
        god.transform.Find("Item1").localPosition = new Vector3(temp.x, -8, temp.z);
        temp = dual.transform.Find("Item1").localPosition;
        dual.transform.Find("Item1").localPosition = new Vector3(temp.x, -8, temp.z);

        origin.transform.Find("Item2").gameObject.SetActive(false);
        maniac.transform.Find("Item2").gameObject.SetActive(false);
        god.transform.Find("Item2").gameObject.SetActive(false);
        dual.transform.Find("Item2").gameObject.SetActive(false);

        origin.SetActive(false);
        maniac.SetActive(false);
        god.SetActive(false);
        dual.SetActive(false);
    }

    /// <summary>
    /// actionType sets the badge content on the three single-player cards. 100 shows a gold line,
    /// 101 shows an exp line, and any other value shows both lines with the same value. Names are
    /// in Korean when Language is "ko" and in English otherwise.
    /// </summary>
    private void SingleModeEventUI(int actionType, int value)
    {
        GameObject origin = base.transform.Find("01_Single/Mode_Original/EventBG").gameObject;
        GameObject maniac = base.transform.Find("01_Single/Mode_Maniac/EventBG").gameObject;
        GameObject god = base.transform.Find("01_Single/Mode_God/EventBG").gameObject;

        if (actionType == 100)
        {
            if (BP2NetUser.Instance.Language == "ko")
            {
                origin.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "골드";
                maniac.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "골드";
                god.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "골드";
            }
            else
            {
                origin.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Gold";
                maniac.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Gold";
                god.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Gold";
            }

            string valueStr = string.Format("x {0}", value);
            origin.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
            maniac.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
            god.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
        }
        else if (actionType == 101)
        {
            if (BP2NetUser.Instance.Language == "ko")
            {
                origin.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "경험치";
                maniac.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "경험치";
                god.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "경험치";
            }
            else
            {
                origin.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Exp";
                maniac.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Exp";
                god.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Exp";
            }

            string valueStr = string.Format("x {0}", value);
            origin.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
            maniac.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
            god.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
        }
        else
        {
            if (BP2NetUser.Instance.Language == "ko")
            {
                origin.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "골드";
                maniac.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "골드";
                god.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "골드";
                origin.transform.Find("Item2/LblName").GetComponent<UILabel>().text = "경험치";
                maniac.transform.Find("Item2/LblName").GetComponent<UILabel>().text = "경험치";
                god.transform.Find("Item2/LblName").GetComponent<UILabel>().text = "경험치";
            }
            else
            {
                origin.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Gold";
                maniac.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Gold";
                god.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Gold";
                origin.transform.Find("Item2/LblName").GetComponent<UILabel>().text = "Exp";
                maniac.transform.Find("Item2/LblName").GetComponent<UILabel>().text = "Exp";
                god.transform.Find("Item2/LblName").GetComponent<UILabel>().text = "Exp";
            }
                       

            // Item1 moves up 12 from its current y to make room for Item2; starting from the -8
            // set by ResetEventUI, it ends at 4.
            Vector3 temp = origin.transform.Find("Item1").localPosition;
            origin.transform.Find("Item1").localPosition = new Vector3(temp.x, temp.y + 12, temp.z);
            temp = maniac.transform.Find("Item1").localPosition;
            maniac.transform.Find("Item1").localPosition = new Vector3(temp.x, temp.y + 12, temp.z);
            temp = god.transform.Find("Item1").localPosition;
            god.transform.Find("Item1").localPosition = new Vector3(temp.x, temp.y + 12, temp.z);

            origin.transform.Find("Item2").gameObject.SetActive(true);
            maniac.transform.Find("Item2").gameObject.SetActive(true);
            god.transform.Find("Item2").gameObject.SetActive(true);

            // Both lines show the same number; for example, value 2 gives "x 2" on both the gold
            // and the exp line.
            string valueStr = string.Format("x {0}", value);
            origin.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
            maniac.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
            god.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;

            origin.transform.Find("Item2/LblValue").GetComponent<UILabel>().text = valueStr;
            maniac.transform.Find("Item2/LblValue").GetComponent<UILabel>().text = valueStr;
            god.transform.Find("Item2/LblValue").GetComponent<UILabel>().text = valueStr;
        }        

        // The badges are turned on last, after their labels are filled.
        origin.SetActive(true);
        maniac.SetActive(true);
        god.SetActive(true);
    }

    /// <summary>
    /// Duel-card version of SingleModeEventUI, with the same actionType rules, the same language
    /// choice and the same 12-unit shift when both lines are shown.
    /// </summary>
    private void DoubleModeEventUI(int actionType, int value)
    {
        GameObject dual = base.transform.Find("02_Versus/Mode_Dual/EventBG").gameObject;

        if (actionType == 100)
        {
            if (BP2NetUser.Instance.Language == "ko")
            {
                dual.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "골드";
            }
            else
            {
                dual.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Gold";
            }
            

            string valueStr = string.Format("x {0}", value);
            dual.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
        }
        else if (actionType == 101)
        {
            if (BP2NetUser.Instance.Language == "ko")
            {
                dual.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "경험치";
            }
            else
            {
                dual.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Exp";
            }
                      

            string valueStr = string.Format("x {0}", value);
            dual.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
        }
        else
        {
            if (BP2NetUser.Instance.Language == "ko")
            {
                dual.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "골드";
                dual.transform.Find("Item2/LblName").GetComponent<UILabel>().text = "경험치";
            }
            else
            {
                dual.transform.Find("Item1/LblName").GetComponent<UILabel>().text = "Gold";
                dual.transform.Find("Item2/LblName").GetComponent<UILabel>().text = "Exp";
            }           

            Vector3 temp = dual.transform.Find("Item1").localPosition;
            dual.transform.Find("Item1").localPosition = new Vector3(temp.x, temp.y + 12, temp.z);

            dual.transform.Find("Item2").gameObject.SetActive(true);

            string valueStr = string.Format("x {0}", value);
            dual.transform.Find("Item1/LblValue").GetComponent<UILabel>().text = valueStr;
            dual.transform.Find("Item2/LblValue").GetComponent<UILabel>().text = valueStr;
        }
        dual.SetActive(true);
    }

    /// <summary>
    /// Runs as a coroutine started by the mode buttons; the short wait keeps the blink highlight
    /// visible before navigation begins.
    /// </summary>
    private IEnumerator Fade()
    {
        yield return new WaitForSeconds(0.2f);
        this.OnClickBackToMain();
    }

    /// <summary>
    /// Picks the next screen from nextPageReady and m_nNextMode. Mode 0 with the flag set does not
    /// navigate here: it requests a user data refresh, and onRefreshUserData opens Mount_Item.
    /// Modes 1 and 2 reset the selector and the flag before leaving. Without the flag, the screen
    /// returns to MainMenu and drops the duel choice.
    /// </summary>
    public void OnClickBackToMain()
    {
        string tscreen = string.Empty;
        if (nextPageReady)
        {
            if (this.m_nNextMode == 0)
            {
                BP2Net.Instance.RefreshUserData(-1, onRefreshUserData);
                return;
            }
            else if (this.m_nNextMode == 1)
            {
                this.m_nNextMode = 0;
                nextPageReady = false;
                tscreen = "Ranking";
            }
            else if (this.m_nNextMode == 2)
            {
                this.m_nNextMode = 0;
                nextPageReady = false;
                tscreen = "Mission_Match";
            }
        }
        else
        {
            Dual = false;
            tscreen = "MainMenu";
        }
        CUniPlug.Instance.sceneManager.DoNextScreen(tscreen);
    }

    /// <summary>
    /// Receives the screen about to open, and its name prefix decides the setup. Ranking is
    /// activated and switched to its world rank tab. Mission_Match is shown on the tab whose number
    /// equals the current openState value.
    /// </summary>
    public override void OnHide(CBaseScreen nextscreen)
    {
        if (nextscreen.name.StartsWith("Ranking"))
        {
            nextscreen.gameObject.SetActive(true);
            (nextscreen as CRanking).OnClickTappedWorldRank();

        }
        else if (nextscreen.name.StartsWith("Mission_Match"))
        {
            (nextscreen as CMission_Match).Show((CMission_Match.TAB)BP2Net.Instance.specialMatchInfo["openState"].AsInt);
        }

        base.OnHide(nextscreen);
    }

    /// <summary>
    /// Runs after the refresh requested by OnClickBackToMain in mode 0, whatever retCode is.
    /// Mount_Item gets its mode before DoNextScreen, so it opens in duel or single-start mode
    /// according to Dual. All four blink highlights are then turned off for the next visit.
    /// </summary>
    private void onRefreshUserData(int retCode)
    {
        CMount_Item _screen = (CMount_Item)CUniPlug.Instance.sceneManager.GetScreen("Mount_Item");
        if (this.Dual)
        {
            _screen.SetMode(CMount_Item.MODE.DUEL_QUCIK_FRIEND);
        }
        else
        {            
            _screen.SetMode(CMount_Item.MODE.SINGLE_START);
        }
        CUniPlug.Instance.sceneManager.DoNextScreen("Mount_Item");

        Original_Blink.SetActive(false);
        Maniac_Blink.SetActive(false);
        God_Blink.SetActive(false);
        Dual_Blink.SetActive(false);
    }
}
