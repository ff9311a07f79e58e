/*
 * Shows an incoming battle request from a friend: the sender's character icon, level, nickname and
 * best score, and the seconds left before the request's close time. The Accept and Refuse buttons
 * only record the choice and hide the popup. onHide does the real work: it adjusts a Double_Play
 * screen if one is active, then sends the answer to the server with ResBattle, 1 for accept and 0
 * otherwise. UpdateRestTime lets a caller refresh the countdown.
 */
using System;
using UnityEngine;

public class CInvite_pop : CPopupManager.CPopupBase
{
    private UILabel Invite_Seconds;
    private UIButton Btn_Refuse;
    private UIButton Btn_Accept;

    private UILabel Nickname;
    private UILabel Ranking;
    private UISprite Char_Img;
    private UILabel Char_Level;

    BP2NetClient.RequestBattle requestInfo;
    /// <summary>
    /// Stays false unless Accept was pressed, so any other way of closing the popup answers the
    /// request as a refusal.
    /// </summary>
    bool closeWithAccept = false;

    public CInvite_pop(BP2NetClient.RequestBattle requestInfo)
    {
        this.requestInfo = requestInfo;
        Init("BP2UI/Prefabs/Invite_pop");
    }


    protected override void onInit()
    {
        Transform tfTime = m_goWindow.transform.Find("01_Title_time");
        Invite_Seconds = tfTime.Find("Time").gameObject.GetComponent<UILabel>();

        Transform tfInfo = m_goWindow.transform.Find("02_Info");
        Btn_Refuse = tfInfo.Find("Btn_Refuse").gameObject.GetComponent<UIButton>();
        Btn_Refuse.AddOnClickOneshot(new EventDelegate.Callback(this.onClickBtnRefuse));
        Btn_Accept = tfInfo.Find("Btn_Accept").gameObject.GetComponent<UIButton>();
        Btn_Accept.AddOnClickOneshot(new EventDelegate.Callback(this.onClickBtnAccept));

        Nickname = tfInfo.Find("Nickname").gameObject.GetComponent<UILabel>();
        Ranking = tfInfo.Find("Ranking").gameObject.GetComponent<UILabel>();

        Transform tfIcon = m_goWindow.transform.Find("02_Info/Char_Frame");

        Char_Img = tfIcon.Find("Char_Img").gameObject.GetComponent<UISprite>();
        Char_Level = tfIcon.Find("Char_Level").gameObject.GetComponent<UILabel>();

        // Truncates the remaining time toward zero: a close time 12.7 s away shows 12, and a close
        // time already passed gives zero or a negative count.
        Invite_Seconds.text = ((int)(requestInfo.closeTime - DateTime.UtcNow).TotalSeconds).ToString();
        // Builds the icon sprite name from "S_" plus the ename field of the static character table
        // row picked by the friend's character value.
        Char_Img.spriteName = "S_" + (string)BP2Net.Instance.baseData["static_tbl_character"][requestInfo.friend.character]["ename"];
        Char_Level.text = requestInfo.friend.level.ToString();
        Nickname.text = requestInfo.friend.nickname;
        Ranking.text = requestInfo.friend.currentBestScore.ToString();
        base.onInit();
    }

    public void invite_Time(int time)
    {



    }

    public virtual void onClickBtnRefuse()
    {
        closeWithAccept = false;
        Hide();
    }

    public virtual void onClickBtnAccept()
    {
        closeWithAccept = true;
        Hide();
    }

    protected override void onHide()
    {
        // Runs the base hide first. It then calls HideFighter when the management screen's pet tab
        // is on, and only after that sends the answer.
        base.onHide();
        if (CManagement.current != null)
        {
            if (CManagement.current.PetTab.GetComponent<UIToggle>().value == true)
                CManagement.current.HideFighter();
        }

        if (closeWithAccept)
        {
            // On a Double_Play screen, accepting cancels any pending matching and clears the
            // screen before the acceptance is sent.
            if (UniPlug.CUniPlug.Instance.sceneManager.screen.name.StartsWith("Double_Play"))
            {
                ((CDouble_Play)UniPlug.CUniPlug.Instance.sceneManager.screen).CancelPrevMatching(requestInfo);
                ((CDouble_Play)UniPlug.CUniPlug.Instance.sceneManager.screen).ClearByInvited();
            }
            BP2NetClient.Instance.ResBattle(requestInfo, (byte)1);
        }
        else
        {
            // On refusal, a Double_Play screen is resumed instead of cleared.
            if (UniPlug.CUniPlug.Instance.sceneManager.screen.name.StartsWith("Double_Play"))
            {
                ((CDouble_Play)UniPlug.CUniPlug.Instance.sceneManager.screen).ResumeByInvite();
            }
            BP2NetClient.Instance.ResBattle(requestInfo, (byte)0);
        }
    }

    public void UpdateRestTime(TimeSpan restTime)
    {
        // Truncates the same way as in onInit: 4.9 s left shows 4.
        Invite_Seconds.text = ((int)restTime.TotalSeconds).ToString();
    }
}
