/*
 * Steps through a multiplayer bingo tutorial over a mocked game screen. OnEnable resets the mock
 * so only the bingo board shows, opens panel 0 and stores a seen flag in PlayerPrefs. Finishing
 * the last panel and confirming a skip share one exit, which depends on IsTutorialList.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

public class Tutorial_MultiGame : MonoBehaviour
{
    public GameObject BingoPanel;
    public GameObject BingoPanel_Solved;
    public GameObject QuizPanel;
    public GameObject MiniBingoPanel;
    public GameObject[] PanelList;
    public Button SkipButton;
    /// <summary>
    /// When true, the exit only hides the tutorial. When false, the exit loads the MultiBingoGame
    /// scene through Helper.GoToMoveScene.
    /// </summary>
    [HideInInspector]public bool IsTutorialList;

    private void OnEnable(){
        // Only the unsolved bingo board is visible at the start. The solved board, quiz and mini
        // bingo mocks are hidden.
        BingoPanel.SetActive(true);
        BingoPanel_Solved.SetActive(false);
        QuizPanel.SetActive(false);
        MiniBingoPanel.SetActive(false);

        InActiveAllPanel();
        PanelList[0].SetActive(true);
        PlayerPrefs.SetString("Tutorial_MultiBingo", "OK");
    }

    private void InActiveAllPanel(){
        foreach(GameObject a in PanelList){
            a.SetActive(false);
        }
    }

    public void NextButton(int num){
        PanelList[num].SetActive(false);

        // Moving past the last panel takes the same exit as the skip popup.
        if(num+1 >= PanelList.Length){
            if(IsTutorialList){
                this.gameObject.SetActive(false);
            }else{
                StartCoroutine(Helper.GoToMoveScene("MultiBingoGame", true));
            }
        }else{
            PanelList[num+1].SetActive(true);
        }
    }

    public void EndTutorial(){
        PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("tutorial.skip"), 2, false, POPUP_TYPE.OK_CLOSE, () => { 
            if(IsTutorialList){
                this.gameObject.SetActive(false);
            }else{
                StartCoroutine(Helper.GoToMoveScene("MultiBingoGame", true));
            }
        });
    }
}
