/*
 * Steps through quest tutorial panels one at a time and changes the background once. OnEnable
 * restores background 0, opens panel 0 and stores a seen flag in PlayerPrefs. NextButton takes the
 * current panel's index, and EndTutorial closes from a popup callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;

public class Tutorial_Quest : MonoBehaviour {
    public GameObject[] PanelList;
    public Image BG_Image;
    public Sprite[] BG_SpriteList;
    public Button SkipButton;

    private void OnEnable(){
        BG_Image.sprite = BG_SpriteList[0];
        InActiveAllPanel();
        PanelList[0].SetActive(true);
        PlayerPrefs.SetString("Tutorial_Quest", "OK");
    }

    private void InActiveAllPanel(){
        foreach(GameObject a in PanelList){
            a.SetActive(false);
        }
    }

    public void NextButton(int num){
        PanelList[num].SetActive(false);
        if(num+1 >= PanelList.Length){
            this.gameObject.SetActive(false);
        }else{
            // Panels 0 to 2 use background 0, and from panel 3 onward background 1 replaces it.
            if(num+1 == 3){
                BG_Image.sprite = BG_SpriteList[1];
            }

            PanelList[num+1].SetActive(true);
        }
    }

    public void EndTutorial(){
        PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("tutorial.skip"), 2, false, POPUP_TYPE.OK_CLOSE, () => { 
            this.gameObject.SetActive(false);
        });
    }
}
