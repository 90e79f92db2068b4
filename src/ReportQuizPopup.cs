/*
 * Lets the user rate a quiz in the evaluation mode with exactly one choice: like, dislike or one
 * problem category. The first choice enables the send button, and any later choice replaces the
 * earlier one through InitButton. SendReport posts that choice to "quizlab/report" and, on
 * success, asks the EvaluateGameAgent cached in Awake for the next quiz. OnEnable returns
 * everything to the unselected state each time the popup is shown.
 */
using System;
using Com.Selreria.Game.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;

public class ReportQuizPopup : MonoBehaviour
{
    private const int ON = 0, OFF = 1;
    /// <summary>
    /// NONE means nothing is chosen yet, and the send button stays disabled while it holds.
    /// </summary>
    private REPORT SelectReport = REPORT.NONE;

    private Color ON_Color = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Selected controls are drawn at half alpha and moved 3 units down; unselected controls use
    /// full alpha and their original position.
    /// </summary>
    private Color OFF_Color = new Color(1f, 1f, 1f, 0.5f);

    private Vector3 ON_Pos = Vector3.zero;
    private Vector3 OFF_Pos = new Vector3(0, -3f, 0);

    public Image Like_BG;
    public Image Like_Icon;
    public Text Like_Text;
    public Transform Like_Obj;
    /// <summary>
    /// Index 0 is the unselected background and index 1 the selected one; the send button's list
    /// uses 0 for enabled and 1 for disabled.
    /// </summary>
    public Sprite[] Like_BG_List;
    public GameObject Like_Button_OFF;

    public Image DontLike_BG;
    public Image DontLike_Icon;
    public Text DontLike_Text;
    public Transform DontLike_Obj;
    public Sprite[] DontLike_BG_List;
    public GameObject DontLike_Button_OFF;

    /// <summary>
    /// Indexed by listNum in ProblemButton, so it must hold six entries in the same order as that
    /// switch.
    /// </summary>
    public GameObject[] ProblemCheckList;
    /// <summary>
    /// Index 2 is the send button, enabled and disabled by the two send-button methods; every entry
    /// is locked while a report is being sent.
    /// </summary>
    public Button[] ButtonList;

    public Image SendReportButton_BG;
    public Text SendReportButton_Text;
    public Transform SendReportButton_Obj;
    public Sprite[] SendReportButton_BG_List;
    public GameObject Block_Image;

    private EvaluateGameAgent gameAgent;

    private void Awake()
    {
        gameAgent = EvaluateGameAgent.Instance;
    }

    private void OnEnable()
    {
        SelectReport = REPORT.NONE;

        InitButton();
        Block_Image.SetActive(false);
        foreach (var item in ButtonList)
            item.interactable = true;

        InActiveSendReportButton();
        Like_Button_OFF.SetActive(false);
        DontLike_Button_OFF.SetActive(false);
    }

    private void ActiveSendReportButton()
    {
        ButtonList[2].interactable = true;
        SendReportButton_BG.sprite = SendReportButton_BG_List[0];
        SendReportButton_Text.color = ON_Color;
        SendReportButton_Obj.localPosition = ON_Pos;
    }

    private void InActiveSendReportButton()
    {
        ButtonList[2].interactable = false;
        SendReportButton_BG.sprite = SendReportButton_BG_List[1];
        SendReportButton_Text.color = OFF_Color;
        SendReportButton_Obj.localPosition = OFF_Pos;
    }

    /// <summary>
    /// Returns like and dislike to their unselected look and hides every problem check; each
    /// selection handler calls this and then marks only its own choice.
    /// </summary>
    private void InitButton()
    {
        Like_BG.sprite = Like_BG_List[0];
        Like_Icon.color = ON_Color;
        Like_Text.color = ON_Color;

        Like_Obj.localPosition = ON_Pos;

        DontLike_BG.sprite = DontLike_BG_List[0];
        DontLike_Icon.color = ON_Color;
        DontLike_Text.color = ON_Color;
        DontLike_Obj.localPosition = ON_Pos;

        foreach (var item in ProblemCheckList)
        {
            item.SetActive(false);
        }
    }

    public void LikeButton()
    {
        // Choosing the same option again returns early, so a choice cannot be toggled off.
        if (SelectReport == REPORT.LIKE) return;

        Like_Button_OFF.SetActive(true);
        DontLike_Button_OFF.SetActive(false);

        // Only the first choice enables sending; switching choices later leaves the button
        // enabled.
        if (SelectReport == REPORT.NONE)
        {
            ActiveSendReportButton();
        }

        SelectReport = REPORT.LIKE;
        Debug.Log($"SelectReport : {SelectReport}");

        InitButton();

        Like_BG.sprite = Like_BG_List[1];
        Like_Icon.color = OFF_Color;
        Like_Text.color = OFF_Color;

        Like_Obj.localPosition = OFF_Pos;
    }

    public void DontLikeButton()
    {
        if (SelectReport == REPORT.DONTLIKE) return;

        Like_Button_OFF.SetActive(false);
        DontLike_Button_OFF.SetActive(true);

        if (SelectReport == REPORT.NONE)
        {
            ActiveSendReportButton();
        }

        SelectReport = REPORT.DONTLIKE;
        Debug.Log($"SelectReport : {SelectReport}");

        InitButton();

        DontLike_BG.sprite = DontLike_BG_List[1];
        DontLike_Icon.color = OFF_Color;
        DontLike_Text.color = OFF_Color;

        DontLike_Obj.localPosition = OFF_Pos;
    }

    /// <summary>
    /// The string from the button event must match a REPORT member name exactly, or Enum.Parse
    /// throws. A REPORT value outside the six cases leaves listNum at 0.
    /// </summary>
    public void ProblemButton(string report)
    {
        REPORT reportType = (REPORT)Enum.Parse(typeof(REPORT), report);
        if (SelectReport == reportType) return;

        Like_Button_OFF.SetActive(false);
        DontLike_Button_OFF.SetActive(false);

        if (SelectReport == REPORT.NONE)
        {
            ActiveSendReportButton();
        }

        SelectReport = reportType;
        Debug.Log($"SelectReport : {SelectReport}");

        int listNum = 0;
        switch (reportType)
        {
            case REPORT.OFFENSIVE: listNum = 0; break;
            case REPORT.WRONG_QUIZ: listNum = 1; break;
            case REPORT.WRONG_ANSWER: listNum = 2; break;
            case REPORT.NOT_CLEAR: listNum = 3; break;
            case REPORT.WRONG_LANGUAGE: listNum = 4; break;
            case REPORT.REPEATED: listNum = 5; break;
        }

        InitButton();
        ProblemCheckList[listNum].SetActive(true);
    }

    public void BackToQuiz()
    {
        gameAgent.ReSolvedQuiz();
    }

    public void StopEvaluate()
    {
        gameAgent.StopEvaluateQuiz();
    }

    /// <summary>
    /// Locks every button behind Block_Image until the response arrives, and the callback unlocks
    /// them on every path, including after the next quiz is requested.
    /// </summary>
    public void SendReport()
    {
        Block_Image.SetActive(true);
        foreach (var item in ButtonList)
            item.interactable = false;

        var reqData = new REQ_QuizLabReport();
        reqData.quizId = GameInfo.quizId;
        reqData.report = SelectReport;

        MasterAgent.Instance.HttpPostSend<RES_QuizLabReport>("quizlab/report", reqData, (res, code) =>
        {
            // Result handling runs only for HTTP 200 with a response for the current user; any
            // other code, user or result just unlocks the buttons.
            if (code == 200 && res.userId == UserInfo.userId)
            {
                if (res.result == "OK")
                {
                    gameAgent.RequestNextQuiz();
                }
                else if (res.result == "ALREADY_EVALUATE")
                {
                    // An already-rated quiz shows a notice, and the next quiz is requested only
                    // after the user presses OK.
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quizlab.alreadyEvaluate"), false, POPUP_TYPE.OK_ONLY, () =>
                    {
                        gameAgent.RequestNextQuiz();
                    });
                }
            }

            Block_Image.SetActive(false);
            foreach (var item in ButtonList)
                item.interactable = true;
        });
    }
}
