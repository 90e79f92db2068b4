/*
 * Fills the ranking-mode result from a server response, showing used time, gold totals and retry
 * count, then starts a spinning back light, shows the popup and counts the quiz score up.
 * SetResultPopup is the entry point and starts StartPointUp itself.
 */
using System.Collections;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class RankingResultPopup : MonoBehaviour
{
    public GameObject BackLight;

    public Text QuizPointText;
    public Text TimerText;
    public Text GoldText;
    public Text CharacterText;
    public Text RetryCount;

    public Button ExitBtn;
    public Button RetryBtn;

    private void InitResultPopup()
    {
        QuizPointText.text = string.Empty;
        TimerText.text = string.Empty;
        GoldText.text = string.Empty;
        CharacterText.text = string.Empty;
        RetryCount.text = string.Empty;
    }

    public void SetResultPopup(RES_RankingResult res)
    {
        // A null response is logged, and the popup is neither filled nor shown.
        if (res == null)
        {
            MasterAgent.Instance.Log("RES_RankingResult is NULL");
            return;
        }

        // Clears all texts first so values from an earlier showing are not left on screen.
        InitResultPopup();

        MasterAgent.Instance.audioAgent.PlayAudio("gameResult", 1f);

        TimerText.text = $"{GameInfo.totalUsedTime}<color=#00F6FFFF><size=30> sec</size></color>";
        GoldText.text = $"{Helper.FormatComma(res.goldTotal)}";
        CharacterText.text = $"{Helper.FormatComma(res.goldCharacter)}";
        RetryCount.text = res.retryCount.ToString();

        // One full turn every 7 s at a constant speed; a loop count of -1 makes it spin with no
        // end.
        SelreriaChain.rectTransform(BackLight).DORotate(new Vector3(0f, 0f, 360f), 7f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        // Activated before StartCoroutine, because Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        StartCoroutine(StartPointUp(res.scoreCount));
    }

    /// <summary>
    /// Writes the value before checking it, so score 0 shows "0" with no wait and score 3 shows 0,
    /// 1, 2, 3, about 0.01 s apart.
    /// </summary>
    public IEnumerator StartPointUp(int score)
    {
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; ; i++)
        {
            QuizPointText.text = $"{Helper.FormatComma(i)}<color=#00F6FFFF><size=60> QUIZ</size></color>";

            if (i >= score) break;
            yield return new WaitForSeconds(0.01f);
        }
    }
}
