/*
 * Builds an invite-friends popup. On init it finds its widgets and shows the invite total as a
 * label and as a progress bar. It then fills a scroll grid with Count placeholder friend rows and
 * reveals the reward box images the invite total has earned. The All button counts the ticked
 * rows, adds that count to TotalNum and opens a send-message popup. The constructor publishes the
 * instance through the static Instance field and onHide clears it, so Instance is set only while a
 * popup exists and has not been hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CInvite_Friends : CPopupManager.CPopupBase
{
    public GameObject InviteNum;
    public GameObject Grid;
    public GameObject Btn_Close;
    public GameObject Progress;
    public GameObject Btn_All;
    public int TotalNum;
    public int checkNum;
    /// <summary>
    /// Holds one entry per friend row, added in onInit in grid order. onClick_All reads the first
    /// Count entries, so it relies on onInit having already filled them.
    /// </summary>
    public List<CInvite_Friends.FRIENDSBOX> f_Box = new List<CInvite_Friends.FRIENDSBOX>();
    public GameObject[] Box_Desc = new GameObject[4];
    public GameObject[] Box_Img = new GameObject[4];
    /// <summary>
    /// Sets how many friend rows onInit builds and how many rows onClick_All scans.
    /// </summary>
    public int Count = 11;

    public static CInvite_Friends Instance;

    public CInvite_Friends()
    {
        CInvite_Friends.Instance = this;
        Init("BP2UI/Prefabs/Invite_Friends");
    }

    protected override void onInit()
    {
        Grid = m_goWindow.transform.Find("Scroll").Find("Grid").gameObject;

        Btn_All = m_goWindow.transform.Find("Anchor_Bottom").Find("Btn_All").gameObject;
        Btn_All.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(onClick_All)));

        GameObject goAchor = m_goWindow.transform.Find("Anchor_Top").gameObject;
        Btn_Close = goAchor.transform.Find("BtnClose").gameObject;
        Btn_Close.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClickBtnCancel)));

        InviteNum = goAchor.transform.Find("Invited_Num").gameObject;
        InviteNum.GetComponent<UILabel>().text = TotalNum.ToString();

        Progress = goAchor.transform.Find("Progress").gameObject;
        // Each invite adds 0.025 to the bar, so 40 invites fill it (40 × 0.025 = 1.0) and 20
        // invites fill half of it.
        Progress.GetComponent<UIProgressBar>().value = (TotalNum * 0.025f);

        // 보상 ui
        for (int i = 0; i < 4; ++i)
        {
            Box_Desc[i] = goAchor.transform.Find("Box_item_" + i.ToString()).Find("Desc").gameObject;
            Box_Img[i] = goAchor.transform.Find("Box_item_" + i.ToString()).Find("Rise").gameObject;
            // All four reward images start hidden; the TotalNum checks after the grid is built
            // turn on the ones that were earned.
            Box_Img[i].SetActive(false);
        }

        // 초대창ui
        float poX = 0f;
        float poY = 0f;
        float addX = Grid.GetComponent<UIGrid>().cellWidth;
        float addY = Grid.GetComponent<UIGrid>().cellHeight;
        int maxnum = Grid.GetComponent<UIGrid>().maxPerLine;

        for (int i = 0; i < Count; ++i)
        {
            FRIENDSBOX m_box = new FRIENDSBOX { };
            m_box.root = (GameObject)GameObject.Instantiate(Resources.Load("BP2UI/Prefabs/FriendsBox"));
            m_box.Nickname = m_box.root.transform.Find("Nick_Friend").gameObject;
            m_box.Nickname.GetComponent<UILabel>().text = "친구_" + i.ToString();
            m_box.Img = m_box.root.transform.Find("Img_Friend").gameObject;
            m_box.Img.GetComponent<UISprite>().spriteName = string.Empty;
            m_box.root.transform.parent = Grid.transform;
            m_box.root.transform.localScale = Vector3.one;
            m_box.root.transform.localPosition = new Vector3(poX, poY, 0f);

            // Rows run left to right and wrap after every maxnum cells. With maxnum 4, entries 0
            // to 3 sit on the first row, and at i = 3 the next entry moves back to x 0 and down by
            // one cellHeight.
            if ((i > 0 && (i + 1) % maxnum == 0))
            {
                poX = 0f;
                poY += addY;
            }
            else
            {
                poX += addX;
            }

            f_Box.Add(m_box);
        }

        // Reposition lays the children out again by the grid's own settings, so the hand-set
        // positions above hold only until this call.
        Grid.GetComponent<UIGrid>().Reposition();


        // 상자여는
        if (TotalNum >= 40)
        {
            Box_Img[3].SetActive(true);
            Box_Img[2].SetActive(true);
            Box_Img[1].SetActive(true);
            Box_Img[0].SetActive(true);
        }
        else if (TotalNum >= 30)
        {
            Box_Img[2].SetActive(true);
            Box_Img[1].SetActive(true);
            Box_Img[0].SetActive(true);
        }
        else if (TotalNum >= 20)
        {
            Box_Img[1].SetActive(true);
            Box_Img[0].SetActive(true);
        }
        else if (TotalNum >= 10)
        {
            Box_Img[0].SetActive(true);
        }

        //닫기버튼
        backToClose = true;
        base.onInit();
    }

    private void onClick_All()
    {
        // 체크박스 갯수확인
        checkNum = 0;
        for (int i = 0; i < Count; i++)
        {
            if (f_Box[i].root.GetComponent<UIToggle>().value)
            {
                // checkNum starts at zero on each press, so only the current ticks are counted.
                checkNum++;
            }
        }

        //check된게 없으면
        if (checkNum == 0)
        {
            // With nothing ticked, TotalNum stays the same and no message popup opens.
            return;
        }

        // With 3 rows ticked and TotalNum at 12, TotalNum becomes 15; every press adds that
        // press's ticks again.
        TotalNum += checkNum;
        CSendMessage mes = new CSendMessage { };
        mes.Show();
    }

    public void Show(string title, string message)
    {
        Show();
    }

    public void onClickBtnCancel()
    {
        Hide();
    }

    protected override void onHide()
    {
        base.onHide();
        // Clears the static handle so other code sees no open invite popup.
        CInvite_Friends.Instance = null;
    }

    public struct FRIENDSBOX
    {
        public GameObject root;
        public GameObject Nickname;
        public GameObject Img;

    }
}
