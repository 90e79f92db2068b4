/*
 * Shows the end-of-round summary for the event game and handles the retry and exit buttons.
 * SetResultPopup fills the labels from a RES_EventResult, starts the spinning back light,
 * activates the popup and then counts the quiz score up on screen through StartPointUp.
 * RequestRetry asks the server for another round and, when it is accepted, restarts the game on
 * the EventGameAgent, while ExitButton loads the Lobby scene.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using I2.Loc;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EventResultPopup : MonoBehaviour
{
    /// <summary>
    /// Both agents are cached in Awake, and RequestRetry and its callback use these fields.
    /// </summary>
    private MasterAgent masterAgent;
    private EventGameAgent eventGameAgent;

    public GameObject BackLight;
    public Text QuizPointText;
    public Text TimerText;
    public Text GoldText;
    public Text CharacterText;
    public Text RetryCount;

    public Button ExitBtn;
    public Button RetryBtn;

    #region Unity Function

    private void Awake()
    {
        masterAgent = MasterAgent.Instance;
        eventGameAgent = EventGameAgent.Instance;
    }

    #endregion

    private void InitResultPopup()
    {
        QuizPointText.text = string.Empty;
        TimerText.text = string.Empty;
        GoldText.text = string.Empty;
        CharacterText.text = string.Empty;
        RetryCount.text = string.Empty;
    }

    public void SetResultPopup(RES_EventResult res)
    {
        // A null result is only logged, and the popup is neither filled nor shown.
        if (res == null)
        {
            MasterAgent.Instance.Log("RES_EventResult is NULL");
            return;
        }

        InitResultPopup();

        MasterAgent.Instance.audioAgent.PlayAudio("gameResult");

        TimerText.text = GameInfo.totalUsedTime + "<color=#00F6FFFF><size=30> sec</size></color>";
        GoldText.text = Helper.FormatComma((long)res.goldTotal);
        CharacterText.text = Helper.FormatComma((long)res.goldCharacter);
        RetryCount.text = res.retryCount.ToString();

        // Rotates the back light one full turn every 7 seconds at constant speed, and SetLoops(-1)
        // repeats it without end.
        BackLight.rectTransform().DORotate(new Vector3(0, 0, 360f), 7f,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);

        // The popup is activated before the coroutine starts because Unity cannot start a
        // coroutine on an inactive object.
        gameObject.SetActive(true);

        StartCoroutine(StartPointUp(res.scoreCount));
    }

    #region Custom Function

    public void RequestRetry()
    {
        // The button stays disabled until the server answers, so repeated taps send no extra
        // requests. It is enabled again only for the OK and NotEnoughCount results.
        RetryBtn.interactable = false;

        string url = string.Format("event/retry/{0}", UserInfo.userId);

        masterAgent.HttpGetSend<RES_EventRetry>(url, (res, code) =>
        {
            if (code == 200 && res.userId == UserInfo.userId)
            {
                if (res.result == "OK")
                {
                    eventGameAgent.StartCoroutine("GameStart");
                    eventGameAgent.GameSetPanel.SetActive(false);
                    RetryBtn.interactable = true;
                }
                else if (res.result== "NotEnoughCount")
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("ranking.notEnough"), 2);
                    RetryBtn.interactable = true;
                }
            }
            else
            {
                MasterAgent.Instance.Log(" === EventRetry 실패 === ");
            }
        });
    }

    public IEnumerator StartPointUp(int score)
    {
        yield return new WaitForSeconds(0.1f);

        // Counts from 0 up to score, one step every 0.01 s. For example, a score of 3 shows 0, 1,
        // 2 and 3, then stops, and a score of 0 or less shows 0 once.
        for (int i = 0; true; i++)
        {
            QuizPointText.text = Helper.FormatComma((long)i) + "<color=#00F6FFFF><size=60> QUIZ</size></color>";

            if (i >= score)
                break;

            yield return new WaitForSeconds(0.01f);
        }
    }

    public void ExitButton()
    {
        // 중복입력 방지
        ExitBtn.interactable = false;

        MasterAgent.Instance.audioAgent.PlayAudio("outRoom");

        StartCoroutine(Helper.GoToMoveScene("Lobby", true));
    }

    #endregion
}
