/*
 * Handles a click on one stage button in a single-player stage list. The list populates the hidden
 * fields, and StageClick reads them. If the chapter is open, it copies this stage's label, chapter
 * number and stage data into the list's select popup and opens it. Otherwise it shows a localized
 * message explaining why the stage is locked.
 */
using Com.Selreria.Game.Support;
using UnityEngine;
using UnityEngine.UI;

public class SingleStageButton : MonoBehaviour
{
    public Image            StageImages;
    public Text             StageText;
    public Image[]          StarImages;

    public GameObject       OpenLevelObject;
    public Text             OpenLevelText;

    public GameObject       OpenGradeObject;
    public Image            OpenGradeImage;
    public Text             OpenGradeText;

    public GameObject       OpenStarObject;
    public Text             OpenStarText;

    public Image            EffectImage;

    [HideInInspector]
    public bool             isChapterOpen;
    [HideInInspector]
    public bool             isNotStar;
    [HideInInspector]
    public bool            isNotLevel;

    [HideInInspector]
    public int              chapterNum;
    [HideInInspector]
    public PopupManager     Popup;
    [HideInInspector]
    public SingleListPopup  SingleList_Popup;

    [HideInInspector]
    public Com.Selreria.Game.MessageSet.SingleStage stage;

    public void StageClick()
    {
        // The click sound plays on every press, including presses on locked stages.
        MasterAgent.Instance.ButtonSoundPlay();
        if (isChapterOpen)
        {
            // The selection is written into the shared select popup before it opens, so the popup
            // sees this stage's data when it appears.
            SingleList_Popup.selectPopup.selectStage = StageText.text;
            SingleList_Popup.selectPopup.chapterNum = chapterNum;
            SingleList_Popup.selectPopup.stage = stage;

            Popup.PopupOpen(SingleList_Popup.selectPopup.gameObject, false);
        }
        else
        {
            // isNotStar is checked before isNotLevel, so the star message wins when both are set.
            // The generic message is the fallback when neither is set.
            if(isNotStar)
            {
               Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("single.notStageOpenStar"), false);
            }
            else if(isNotLevel)
            {
                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("single.notStageOpenLevel"), false);
            }
            else
            {
                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("single.notStageOpen"), false);
            }
        }
    }
}
