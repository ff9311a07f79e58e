/*
 * Shows a special match result popup with the player's portrait, level, nickname, flag, four amber
 * counts, bonus gold, score and a live ranking board. onInit fills everything known locally from
 * BP2NetUser, CGameData and CCarrier, caches the ranking labels and three rank boxes, and requests
 * a user data refresh. onSpecialMatchRanking fills the board later from ranking data passed in,
 * using those cached fields, so onInit must run first.
 */
using System;
using SimpleJSON;
using UnityEngine;

public class CSpecial_Result : CPopupManager.CPopupBase
{
    AudioSource BGM;

    private UILabel[] Amber = new UILabel[4];

    private UISprite Char_Img_1P = null;
    private UILabel Level_1p = null;
    private UILabel Nick_1p = null;
    private UILabel Bonus_Num = null;
    private UILabel Main_Score = null;

    private UILabel currentRank = null;
    private UILabel RankScore = null;

    private GameObject[] RankBox = new GameObject[3];

    private JSONNode matchInfo = null;

    public CSpecial_Result() : base()
    {
        Init("BP2UI/Prefabs/Special_Result");
    }

    protected override void onInit()
    {
        if (BGM == null)
        {
            BGM = GameObject.Find("BGM").gameObject.GetComponent<AudioSource>();
        }
        // The BGM source is found once and cached. Its volume is 0.3 when the effect volume
        // setting is above zero, and 0 otherwise.
        BGM.volume = ((BP2NetUser.Instance.volumeEffect > 0f) ? 0.3f : 0f);

        m_goWindow.transform.Find("Btn_Confirm").GetComponent<UIButton>().AddOnClick(onClickBtnClose);

        UnityEngine.Transform tfAnim = m_goWindow.transform.Find("01_Amber_Score");

        Char_Img_1P = tfAnim.Find("User_Frame").Find("Img_User").gameObject.GetComponent<UISprite>();
        Level_1p = tfAnim.Find("User_Frame").Find("Level").gameObject.GetComponent<UILabel>();
        Nick_1p = tfAnim.Find("Box1").Find("1P_Nick").gameObject.GetComponent<UILabel>();

        // The portrait sprite is "S_" followed by the ename of the current character's row in
        // static_tbl_character.
        Char_Img_1P.spriteName = "S_" + BP2Net.Instance.baseData["static_tbl_character"][BP2NetUser.Instance.currentCharacter]["ename"];
        Level_1p.text = BP2NetUser.Instance.level.ToString();
        Nick_1p.text = BP2NetUser.Instance.nickName;
        tfAnim.Find("Box1/FlagBox/Flag").GetComponent<UISprite>().spriteName = BP2NetUser.Instance.Country;

        // The labels come from children Amber0 to Amber3, matching the array length of four.
        for (int i = 0; i < Amber.Length; i++)
        {
            Amber[i] = tfAnim.Find("Amber" + i.ToString() + "/Num").gameObject.GetComponent<UILabel>();
        }

        // "{0:#,###0}" groups thousands and always prints at least one digit. With comma grouping,
        // 12345 gives "12,345" and 0 gives "0".
        Amber[0].text = string.Format("{0:#,###0}", Singleton<CGameData>.Instance.m_1P.m_nAmber1);
        Amber[1].text = string.Format("{0:#,###0}", Singleton<CGameData>.Instance.m_1P.m_nAmber2);
        Amber[2].text = string.Format("{0:#,###0}", Singleton<CGameData>.Instance.m_1P.m_nAmber3);
        Amber[3].text = string.Format("{0:#,###0}", Singleton<CGameData>.Instance.m_1P.m_nAmber4);

        Bonus_Num = tfAnim.Find("Box2").Find("Bonus_Num").gameObject.GetComponent<UILabel>();
        Bonus_Num.text = string.Format("{0:#,###0}", CCarrier.Instance.playResult.obtainGold);
        Main_Score = tfAnim.Find("Box2").Find("Score_Main").gameObject.GetComponent<UILabel>();
        Main_Score.text = string.Format("{0:#,###0}", CCarrier.Instance.playResult.score);
     
        tfAnim = m_goWindow.transform.Find("02_realTimeRank");

        currentRank = tfAnim.Find("M_Board").Find("Rank").gameObject.GetComponent<UILabel>();
        RankScore = tfAnim.Find("M_Board").Find("Score").gameObject.GetComponent<UILabel>();

        // Boxes RankBox0 to RankBox2 hold the top three entries.
        for (int i = 0; i < RankBox.Length; i++)
        {
            RankBox[i] = tfAnim.Find("RankBox" + i.ToString()).gameObject;
        }

        BP2Net.Instance.RefreshUserData(-1, null);
        
        base.onInit();
    }

    /// <summary>
    /// With an empty ranking nothing changes. Otherwise the no-data label is hidden, the board is
    /// shown, the player's rank and score are filled when myRank is present, and up to three top
    /// entries are written.
    /// </summary>
    public void onSpecialMatchRanking(int matchIdx, int group, JSONArray ranking, JSONNode myRank)
    {
        foreach (JSONNode node in BP2Net.Instance.specialMatchInfo["list"].AsArray)
        {
            if (node["idx"].AsInt == matchIdx)
            {
                break;
            }
        }

        if (ranking.Count > 0)
        {
            m_goWindow.transform.Find("02_realTimeRank").Find("LblNoData").gameObject.SetActive(false);
            m_goWindow.transform.Find("02_realTimeRank").Find("M_Board").gameObject.SetActive(true);
            
            if (myRank != null)
            {
                currentRank.text = string.Format(Localization.Get("IN_LBL_RANK"), myRank["rank"].AsInt);
                RankScore.text = string.Format("{0:#,###0}", myRank["score"].AsUInt64);
            }

            // The count is capped to the three boxes. For example, two entries fill RankBox0 and
            // RankBox1 and leave RankBox2 as it was.
            int iSetupCount = 3;
            if (ranking.Count < iSetupCount)
            {
                iSetupCount = ranking.Count;
            }

            for (int i = 0; i < iSetupCount; ++i)
            {
                RankBox[i].SetActive(true);

                RankBox[i].transform.Find("Flag").gameObject.GetComponent<UISprite>().spriteName = ranking[i]["countryCode"];
                RankBox[i].transform.Find("Nickname").gameObject.GetComponent<UILabel>().text = ranking[i]["nickName"];
                RankBox[i].transform.Find("Score").gameObject.GetComponent<UILabel>().text = string.Format("{0:#,###0}", ranking[i]["score"].AsInt);
                
                // Each entry's portrait uses its chIdx in the same "S_" plus ename scheme as the
                // player's portrait in onInit.
                RankBox[i].transform.Find("User_Img").gameObject.GetComponent<UISprite>().spriteName =
                    "S_" + BP2Net.Instance.baseData["static_tbl_character"][ranking[i]["chIdx"].AsInt]["ename"];
            }
        }

    }
}
