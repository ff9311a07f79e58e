/*
 * Shows a level-up notice whose title text comes from Show(string); the confirm button closes it.
 */
using System.Collections;
using UnityEngine;

public class CLevelUpPop : CPopupManager.CPopupBase
{
    public CLevelUpPop()
    {
        Init("BP2UI/Prefabs/LevelupPop");
    }

    protected override void onInit()
    {
        m_goWindow.transform.Find("Btn_Confirm").gameObject.GetComponent<UIButton>().onClick.Add(new EventDelegate(new EventDelegate.Callback(this.onClickBtnClose)));

        backToClose = true;

        base.onInit();
    }

    public void Show(string str)
    {
        m_goWindow.transform.Find("Title").gameObject.GetComponent<UILabel>().text = str;

        this.Show();
    }

    IEnumerator ClosePop()
    {
        // Waits 1.5 seconds, then hides the popup.
        yield return new WaitForSeconds(1.5f);

        this.Hide();
    }

}
