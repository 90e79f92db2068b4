/*
 * Steps through runaway-mode tutorial panels and reveals the stage mock partway. OnEnable hides
 * every panel and the stage panel, opens panel 0 with background 0 and stores a seen flag in
 * PlayerPrefs under the key Tutorial_RunAway. NextButton takes the current panel's index.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;

public class Tutorial_Runaway : MonoBehaviour
{
    public GameObject[] PanelList;
    public Button SkipButton;
    public GameObject RunawayStagePanel;
    public Image BG_Image;
    public Sprite[] BG_SpriteList;

    private void OnEnable(){
        InActiveAllPanel();
        RunawayStagePanel.SetActive(false);
        PanelList[0].SetActive(true);

        BG_Image.sprite = BG_SpriteList[0];

        PlayerPrefs.SetString("Tutorial_RunAway", "OK");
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
            // Panel 1 onward uses background 1. At panel 5 the stage panel is shown and stays
            // visible until the next OnEnable.
            if(num+1 == 1){
                BG_Image.sprite = BG_SpriteList[1];
            }else if(num+1 == 5){
                RunawayStagePanel.SetActive(true);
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
