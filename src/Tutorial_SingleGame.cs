/*
 * Walks the player through a single-player quiz tutorial. NextButton changes mock screens at set
 * steps: stage select, game room, X and O marks with sounds, a sample question, a filling score
 * bar and a result popup. OnEnable hides these mocks and the marks, opens panel 0 and stores a
 * seen flag in PlayerPrefs. Update animates the score bar only after ActiveIsBarAnimation sets
 * IsBarAnimation, 1.5 s after panel 16 appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Com.Selreria.Game;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

public class Tutorial_SingleGame : MonoBehaviour
{
    public GameObject[] PanelList;
    public Image BG_Image;
    public GameObject StageSelectPopup;
    public GameObject ResultPopup;
    public GameObject GameRoomPanel;
    public Button SkipButton;
    public GameObject O_Object;
    public GameObject X_Object;
    public Text QuizText;
    public Text[] AnswerList;
    public Slider PointSlider;
    public Text SliderText;
    public GameObject StarPoint;
    /// <summary>
    /// IsBarAnimation switches the bar fill on in Update. This class never clears IsPopAnimation
    /// once it is set, so the star pops at most once.
    /// </summary>
    bool IsBarAnimation, IsPopAnimation;

    private void OnEnable(){
        BG_Image.gameObject.SetActive(true);
        StageSelectPopup.SetActive(false);
        GameRoomPanel.SetActive(false);
        ResultPopup.SetActive(false);
        O_Object.SetActive(false);
        X_Object.SetActive(false);
        InActiveAllPanel();
        PanelList[0].SetActive(true);
        PlayerPrefs.SetString("Tutorial_Single", "OK");
    }

    private void InActiveAllPanel(){
        foreach(GameObject a in PanelList){
            // Null entries in PanelList are skipped.
            if(a != null){
                a.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the slider at 30 per second using deltaTime and stops at 531 with the label set to
    /// 531. For example, starting at 400, it reaches 490 after 3 s. The star pops and that frame
    /// skips the increment, and the last 41 take about 1.4 s.
    /// </summary>
    void Update(){
        if(IsBarAnimation){
            if(PointSlider.value >= 531){
                IsBarAnimation = false;
                SliderText.text = "531";
            }else{
                if(!IsPopAnimation){
                    if(PointSlider.value >= 490){
                        IsPopAnimation = true;
                        StarPointAnimation();
                        return;
                    }
                }
                PointSlider.value += Time.deltaTime*30;
                // N0 shows the value rounded to a whole number.
                SliderText.text = PointSlider.value.ToString("N0");
            }
        }
    }

    public void NextButton(int num){
        PanelList[num].SetActive(false);
        if(num+1 >= PanelList.Length){
            this.gameObject.SetActive(false);
        }else{
            // From panel 3 the background is hidden and the stage select mock opens. Panel 6 swaps
            // that mock for the game room.
            if(num+1 == 3){
                BG_Image.gameObject.SetActive(false);
                StageSelectPopup.SetActive(true);
            }else if(num+1 == 6){
                StageSelectPopup.SetActive(false);
                GameRoomPanel.SetActive(true);
            }else if(num+1 == 12){
                // Panels 12 and 15 return early. Show_X and Show_O display their mark for 1 s and
                // only then activate the panel.
                StartCoroutine(Show_X());
                return;
            }else if(num+1 == 13){
                // Panel 13 replaces the question and the four answer labels, so AnswerList needs
                // at least four entries.
                QuizText.text = "What are the colors of the Philippine flag?";
                AnswerList[0].text = "white, red, blue";
                AnswerList[1].text = "green, blue, red";
                AnswerList[2].text = "black, yellow, blue";
                AnswerList[3].text = "purple, white, orange";
            }else if(num+1 == 15){
                StartCoroutine(Show_O());
                return;
            }else if(num+1 == 16){
                // Panel 16 shows at once, but the bar starts filling 1.5 s later.
                StartCoroutine(ActiveIsBarAnimation());
            }else if(num+1 == 17){
                ResultPopup.SetActive(true);
            }

            PanelList[num+1].SetActive(true);
        }
    }

    IEnumerator Show_X(){
        MasterAgent.Instance.audioAgent.PlayAudio("Xsound", 1f);
        X_Object.SetActive(true);
        // The elastic ease overshoots scale one before it settles.
        SelreriaChain.rectTransform(X_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic);
        yield return new WaitForSeconds(1f);
        X_Object.SetActive(false);
        // Index 12 is the panel that NextButton skipped when it returned early.
        PanelList[12].SetActive(true);
    }

    IEnumerator Show_O(){
        MasterAgent.Instance.audioAgent.PlayAudio("Osound", 1f);
        O_Object.SetActive(true);
        SelreriaChain.rectTransform(O_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic);
        yield return new WaitForSeconds(1f);
        O_Object.SetActive(false);
        // Index 15 is the panel that NextButton skipped when it returned early.
        PanelList[15].SetActive(true);
    }

    void StarPointAnimation(){
        // The star grows to 1.5 and shrinks back to 1 over 0.2 s in total, and the sequence starts
        // playing on its own.
        Sequence starSQ = DOTween.Sequence();
        starSQ.Append(SelreriaChain.rectTransform(StarPoint).DOScale(1.5f, 0.1f));
        starSQ.Append(SelreriaChain.rectTransform(StarPoint).DOScale(1f, 0.1f));
    }

    IEnumerator ActiveIsBarAnimation(){
        yield return new WaitForSeconds(1.5f);
        IsBarAnimation = true;
    }

    public void EndTutorial(){
        // The tutorial closes only from the popup's callback.
        PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("tutorial.skip"), 2, false, POPUP_TYPE.OK_CLOSE, () => { 
            this.gameObject.SetActive(false);
        });
    }
}
