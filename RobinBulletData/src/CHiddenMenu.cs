/*
 * Shows a hidden menu after a button sequence on the intro screen, then uses that menu to save a
 * server choice and restart. While the menu is closed, OnHiddenButton records each pressed
 * button's number, and Update watches for the sequence 1, 1, 4, 3. On a match it clears the record
 * and shows Menu. With the menu open, the same handler treats the button number as a menu choice.
 */
using UniPlug;
using System;
using System.Collections.Generic;
using UnityEngine;

// Hidden Command Menu
public class CHiddenMenu : MonoBehaviour {
    public GameObject Menu ;

    /// <summary>
    /// Button numbers pressed while Menu is hidden, in press order, parsed from each UIButton's
    /// name.
    /// </summary>
    List<int> hiddenCommand ;

    // Use this for initialization
    void Awake () {
        hiddenCommand = new List<int>() ;
    }

    // Update is called once per frame
    void Update () {
        // Matches only when exactly four presses are recorded, in the order 1, 1, 4, 3.
        if(hiddenCommand.Count == 4 && hiddenCommand[0] == 1 && hiddenCommand[1] == 1 && hiddenCommand[2] == 4 && hiddenCommand[3] == 3) {
            hiddenCommand.Clear();
            Menu.SetActive(true);
        }
    }

    public void OnHiddenButton() {
        if(!Menu.activeSelf) {
            
            // While the intro touch screen is showing, a press is passed to OnTouchScreen and not
            // recorded, so the sequence counts only after that screen is gone.
            if(((CIntroScreen)((CIntroSceneManager)CUniPlug.Instance.sceneManager).screen).m_TouchScreen.activeSelf){
                ((CIntroScreen)((CIntroSceneManager)CUniPlug.Instance.sceneManager).screen).OnTouchScreen();
            }else{
                hiddenCommand.Add (Convert.ToInt32 (UIButton.current.name));
            }
        }
        else {
            // Buttons 1 to 4 store server values 2, 0, 1 and 3 and save them before the restart
            // alert. Button 5 closes the menu and turns the intro touch screen back on. Any other
            // number does nothing.
            switch(Convert.ToInt32(UIButton.current.name)) {
                case 1:
                    CSaveData.data["hiddenCommand"]["server"].AsInt = 2;
                    CSaveData.save();
                    CPopupManager.Instance.ShowAlertAndRestartApp(string.Empty, "Restart with VELTETEC MUNCH");
                    break;
                case 2:
                    CSaveData.data["hiddenCommand"]["server"].AsInt = 0;
                    CSaveData.save();
                    CPopupManager.Instance.ShowAlertAndRestartApp(string.Empty, "Restart with VELTETEC API");
                    break;
                case 3:
                    CSaveData.data["hiddenCommand"]["server"].AsInt = 1;
                    CSaveData.save();
                    CPopupManager.Instance.ShowAlertAndRestartApp(string.Empty, "Restart with VELTETEC PRIVILIX");
                    break;
                case 4:
                    CSaveData.data["hiddenCommand"]["server"].AsInt = 3;
                    CSaveData.save();
                    CPopupManager.Instance.ShowAlertAndRestartApp(string.Empty, "Restart with PRIVILIX ALPHA");
                    break;
                case 5:
                    Menu.SetActive(false);
                    ((CIntroScreen)((CIntroSceneManager)CUniPlug.Instance.sceneManager).screen).EnableTouchScreen();
                    break;
            }
        }
    }
}
