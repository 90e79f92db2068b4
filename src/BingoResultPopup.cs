/*
 * Fills the end-of-game bingo result popup. SetMyResult copies the local player's marks from the
 * game agent's category onto this popup's grid, writes score, experience, gold and level, then
 * shows the agent's result popup. SetUserResult copies the opponent's marks and shows the
 * opponent's score. The two retry buttons send REQ_Again over the game socket, one asking for a
 * retry and one agreeing to it, and pass the reply to GameService.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;

public class BingoResultPopup : MonoBehaviour {
    public Text MyScoreText;
    public Text UserScoreText;

    // 카테고리 결과
    public BingoCategory MyBingoCategory;
    public BingoCategory UserBingoCategory;

    // Bottom
    public Text TotalExp;
    public Text ExpWin;
    public Text ExpCharacter;

    public Text TotalGold;
    public Text GoldWin;
    public Text GoldCharacter;

    public Text Level;
    public Slider LevelSlider;
    public Text LevelValue;

    public Text RetryVitamin;

    public Text MyResultText;
    public Text UserResultText;

	public void SetMyResult (BingoResult res) {
        SetMyBingoPanel ();

        MyResultText.text = res.result;
        MyScoreText.text = res.getPoint.ToString();
        TotalExp.text = Helper.FormatComma (res.totalExp);
        ExpWin.text = Helper.FormatComma (res.expWin);
        ExpCharacter.text = Helper.FormatComma (res.expCharacter);
        TotalGold.text = Helper.FormatComma (res.totalGold);
        GoldWin.text = Helper.FormatComma (res.goldWin);
        GoldCharacter.text = Helper.FormatComma (res.goldCharacter);
        Level.text = "Lv." + res.userLevel;
        // Set before the value, because a Unity Slider clamps value to its current range and would
        // otherwise cut userExp down to the old maximum.
        LevelSlider.maxValue = res.maxUserExp;
        LevelSlider.value = res.userExp;
        // Shows current and maximum experience as a pair, for example userExp 1200 and maxUserExp
        // 5000 give the two formatted numbers joined by a slash.
        LevelValue.text = $"{Helper.FormatComma (res.userExp)}/{Helper.FormatComma (res.maxUserExp)}";

		BingoGameAgent.Instance.ResultPopup.SetActive (true);
	}

	public void SetUserResult (BingoResult res) {
		SetUserBingoPanel ();

        UserResultText.text = res.result;
		UserScoreText.text = res.getPoint.ToString();
	}

    /// <summary>
    /// Only switches marks on and skips empty slots, so it relies on this popup's grid having been
    /// cleared beforehand. It loops over the source's nine slots, so MyBingoCategory needs at least
    /// nine O and X objects.
    /// </summary>
    void SetMyBingoPanel () {
        // 본인 결과
        for (int i = 0; i < BingoGameAgent.Instance.MyCategoryList.OX_Result.Length; i++) {
            if (string.IsNullOrEmpty (BingoGameAgent.Instance.MyCategoryList.OX_Result[i])) {
                continue;
            }

            switch (BingoGameAgent.Instance.MyCategoryList.OX_Result[i]) {
                case "O":
                MyBingoCategory.O_List[i].SetActive (true);
                break;
                case "X":
                MyBingoCategory.X_List[i].SetActive (true);
                break;
            }
        }
    }

    /// <summary>
    /// Mirrors SetMyBingoPanel for the opponent's category, with the same reliance on a cleared
    /// grid and nine slots.
    /// </summary>
    void SetUserBingoPanel () {
        // 상대방 결과
        for (int i = 0; i < BingoGameAgent.Instance.UserCategoryList.OX_Result.Length; i++) {
            if (string.IsNullOrEmpty (BingoGameAgent.Instance.UserCategoryList.OX_Result[i])) {
                continue;
            }

            switch (BingoGameAgent.Instance.UserCategoryList.OX_Result[i]) {
                case "O":
                UserBingoCategory.O_List[i].SetActive (true);
                break;
                case "X":
                UserBingoCategory.X_List[i].SetActive (true);
                break;
            }
        }
    }

    /// <summary>
    /// RETRY_TYPE.REQ asks for a rematch, while ConsentToRetryButton below sends RETRY_TYPE.OK to
    /// accept one. Both send the current game type.
    /// </summary>
    public void RetryButton () {
		REQ_Again req = new REQ_Again ();
		req.retryType = RETRY_TYPE.REQ;
		req.gameType = Helper.GetGameType ();

		MasterAgent.Instance.GameSocketSend (req, res => {
			GameService.Instance.ProcessRun (res);
		});
    }

	public void ConsentToRetryButton () {
		REQ_Again req = new REQ_Again ();
		req.retryType = RETRY_TYPE.OK;
		req.gameType = Helper.GetGameType ();

		MasterAgent.Instance.GameSocketSend (req, res => {
			GameService.Instance.ProcessRun (res);
		});
	}
}
