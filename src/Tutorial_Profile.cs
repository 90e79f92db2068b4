/*
 * Steps through profile tutorial panels one at a time. OnEnable opens panel 0 and stores a seen
 * flag in PlayerPrefs. NextButton takes the current panel's index and hides the tutorial after the
 * last panel. EndTutorial closes it from a popup callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;

public class Tutorial_Profile : MonoBehaviour
{
    public GameObject[] PanelList;
    public Button SkipButton;

    private void OnEnable() {
        InActiveAllPanel();
        PanelList[0].SetActive(true);
        PlayerPrefs.SetString("Tutorial_Profile", "OK");
    }

    private void InActiveAllPanel(){
        foreach(GameObject a in PanelList){
            a.SetActive(false);
        }
    }

    public void NextButton(int num){
        PanelList[num].SetActive(false);
        // If num is already the last index, the tutorial closes instead of showing another panel.
        if(num+1 >= PanelList.Length){
            this.gameObject.SetActive(false);
        }else{
            PanelList[num+1].SetActive(true);
        }
    }

    public void EndTutorial(){
        PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("tutorial.skip"), 2, false, POPUP_TYPE.OK_CLOSE, () => { 
            this.gameObject.SetActive(false);
        });
    }
}
