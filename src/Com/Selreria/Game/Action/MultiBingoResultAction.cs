/*
 * Handles the server's multi-bingo quiz result message and turns it into the end-of-game screen.
 * Every message first sets the game state to END. A successful result is dropped if it is for
 * another room or the game is no longer playing. Otherwise it draws the bingo lines and fills the
 * result popup: the left side shows the local user and the right side shows any other entry. It
 * also writes gold, grade and icon count back into UserInfo or PlayerInfo and the profile widgets.
 * Finally it starts a delayed coroutine that shows the popup and starts the move to the login
 * scene.
 */
using DG.Tweening;
using UnityEngine;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Common;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Com.Selreria.Game.Action {
    /**
     * @discription S->C 멀티빙고 퀴즈 결과
     */
    public class MultiBingoResultAction : BaseAction {

        public MultiBingoResultAction() {
        }

        public override void Action(RES_Socket_BaseMessage msg) {
            base.Action(msg);

            // This runs before the success check, so even a failed message leaves the agent in
            // END; a successful result later moves it on to RESULT.
            multiBingoGameAgent.GameStateChage(GAME_STATE.END);
            if(!msg.isSuccess) {
            } else {
                RES_MultiBingoResult res = msg as RES_MultiBingoResult;
                // A result for another room returns here with the state already set to END and
                // nothing else changed.
                if(GameInfo.roomId != res.roomId) {
                    return;
                }
                // IS_Playing is cleared straight after this check, so a second result message for
                // the same room returns here and the popup is not filled twice.
                if(!GameInfo.IS_Playing) {
                    return;
                }
                GameInfo.IS_Playing = false;
                multiBingoGameAgent.ClockAndTimeBarAnimationOFF();
                multiBingoGameAgent.GameState = GAME_STATE.RESULT;

                MultiBingoResultPopup rPopup = multiBingoGameAgent.ResultPopup.GetComponent<MultiBingoResultPopup>();
                CategoryItem ci = multiBingoGameAgent.GetCategoryItem(res.categoryIndex);
                ci.CoverPanel.SetActive(false);

                // Each result entry is copied into a BingoInfo carrying only userId, bingoStatus
                // and bingoList. The list is passed with true to draw the lines before any popup
                // text is set.
                List<BingoInfo> bingoInfoList = new List<BingoInfo>();
                for (int i = 0; i < res.resultList.Count; i++) {
                    ResultList data = res.resultList[i];
                    BingoInfo bi = new BingoInfo();
                    bi.userId = data.userId;
                    bi.bingoStatus = data.bingoStatus;
                    bi.bingoList = data.bingoList;
                    bingoInfoList.Add(bi);
                }
                multiBingoGameAgent.SetBingoLineAndShowBingoCountPop(bingoInfoList, true);
                for (int i = 0; i < res.resultList.Count; i++) {
                    // Entries whose userId matches the local user fill the left side. Every other
                    // entry writes the right side, so with more than one opponent entry the last
                    // one wins.
                    ResultList data = res.resultList[i];
                    //나
                    if(res.resultList[i].userId == UserInfo.userId) {
                        // The left skeleton is cleared and disabled first. If the character name
                        // is empty it stays that way instead of keeping an earlier character.
                        rPopup.Skeleton_Graphic_L.Clear();
                        rPopup.Skeleton_Graphic_L.enabled = false;
                        if(!string.IsNullOrEmpty(UserInfo.userCharacter.characterName)) {


                            Helper.ResultCharacterSetting(rPopup.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);


                        }
                        rPopup.UserNickname_L.text = data.userNickname;
                        // The count is followed by rich-text markup. A count of 3 shows "3" with a
                        // smaller black " BINGO" after it.
                        rPopup.BingoCount_L.text = data.bingoCount.ToString() + "<size=40><color=#000000> BINGO</color></size>";
                        rPopup.Point_L.text = Helper.FormatComma(data.point);
                        rPopup.Score_L.text = Helper.FormatComma(data.score);
                        // The grade and icon count are stored in UserInfo before both the
                        // waiting-room and in-game level prefabs are refreshed from them.
                        UserInfo.userGrade = data.userGrade;
                        UserInfo.iconCount = data.iconCount;

                        multiBingoGameAgent.waitRoomProfile.UserLevelPrefab_L.SetLevel(UserInfo.userGrade, UserInfo.iconCount, false, true);
                        multiBingoGameAgent.Profile.UserLevelPrefab_L.SetLevel(UserInfo.userGrade, UserInfo.iconCount, false, true);
                        // Only this branch sets rPopup.game_result. A result outside WIN, LOSE and
                        // DRAW leaves the backgrounds, panels and game_result untouched.
                        switch (res.resultList[i].result) {
                            case GAME_RESULT.WIN:
                                rPopup.UserResultBG_L.sprite = rPopup.Yellow_BG;
                                rPopup.MainResultBG.sprite = rPopup.Yellow_BG;
                                rPopup.WinEffect_L.SetActive(true);
                                // Spins the win effect a full 360 degrees every 5 seconds at
                                // constant speed. SetLoops(-1) repeats it with no end, and
                                // FastBeyond360 makes it turn a whole circle rather than snapping
                                // to zero.
                                SelreriaChain.rectTransform(rPopup.WinEffect_L).DORotate(new Vector3(0, 0, 360), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                                rPopup.WinStarPaticle_L.SetActive(true);
                                rPopup.WinPanel_L.SetActive(true);
                                rPopup.game_result = GAME_RESULT.WIN;
                                break;
                            case GAME_RESULT.LOSE:
                                rPopup.UserResultBG_L.sprite = rPopup.Gray_BG;
                                rPopup.MainResultBG.sprite = rPopup.Gray_BG;
                                rPopup.LosePanel_L.SetActive(true);
                                rPopup.game_result = GAME_RESULT.LOSE;
                               
                                break;
                            case GAME_RESULT.DRAW:
                                rPopup.UserResultBG_L.sprite = rPopup.Beige_BG;
                                rPopup.MainResultBG.sprite = rPopup.Gray_BG;
                                rPopup.DrawPanel.SetActive(true);
                                rPopup.game_result = GAME_RESULT.DRAW;
                                break;
                        }
                        // These totals are read from fields already held by the popup, not from
                        // the result entry. They show whatever the popup holds before
                        // SetLevelInfo(data) runs below.
                        rPopup.TotalExp.text = Helper.FormatComma(rPopup.totalExp);
                        rPopup.TotalGold.text = Helper.FormatComma(rPopup.totalGold);
                        rPopup.ExpCharacter.text = Helper.FormatComma(rPopup.characterExp);
                        rPopup.GoldCharacter.text = Helper.FormatComma(rPopup.characterGold);
                        // The stored gold is overwritten with the server's value and the left
                        // profile label is refreshed from it.
                        UserInfo.userGold = data.userGold;
                        multiBingoGameAgent.Profile.UserGold_L.text = Helper.FormatComma(UserInfo.userGold);
                        rPopup.ExpWin.text = Helper.FormatComma(rPopup.winExp);
                        rPopup.ExpBingo.text = Helper.FormatComma(rPopup.bingoExp);
                        rPopup.GoldWin.text = Helper.FormatComma(rPopup.winGold);
                        rPopup.GoldBingo.text = Helper.FormatComma(rPopup.bingoGold);

                        rPopup.SetLevelInfo(data);

                    } else {
                        // Unlike the left side, the right skeleton is not cleared first, and
                        // PlayerInfo's character name is used without an empty check.
                        Helper.ResultCharacterSetting(rPopup.Skeleton_Graphic_R, PlayerInfo.userCharacter.characterName);
                        rPopup.UserNickname_R.text = data.userNickname;
                        rPopup.BingoCount_R.text = data.bingoCount.ToString() + "<size=40><color=#000000> BINGO</color></size>";
                        rPopup.Point_R.text = Helper.FormatComma(data.point);
                        rPopup.Score_R.text = Helper.FormatComma(data.score);
                        PlayerInfo.userGold = data.userGold;
                        multiBingoGameAgent.Profile.UserGold_R.text = Helper.FormatComma(PlayerInfo.userGold);
                        PlayerInfo.userGrade = data.userGrade;
                        PlayerInfo.iconCount = data.iconCount;
                        multiBingoGameAgent.waitRoomProfile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount, false, true);
                        multiBingoGameAgent.Profile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount, false, true);
                        // An opponent LOSE leaves MainResultBG alone, but WIN and DRAW overwrite
                        // it. So if the local user loses (gray) and the opponent entry comes later
                        // with WIN, the main background ends up yellow.
                        switch (res.resultList[i].result) {
                            case GAME_RESULT.WIN:
                                rPopup.UserResultBG_R.sprite = rPopup.Yellow_BG;
                                rPopup.MainResultBG.sprite = rPopup.Yellow_BG;
                                rPopup.WinEffect_R.SetActive(true);
                                SelreriaChain.rectTransform(rPopup.WinEffect_R).DORotate(new Vector3(0, 0, 360), 5, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                                rPopup.WinStarPaticle_R.SetActive(true);
                                rPopup.WinPanel_R.SetActive(true);
                                break;
                            case GAME_RESULT.LOSE:
                                rPopup.UserResultBG_R.sprite = rPopup.Gray_BG;
                                rPopup.LosePanel_R.SetActive(true);
                                break;
                            case GAME_RESULT.DRAW:
                                rPopup.UserResultBG_R.sprite = rPopup.Beige_BG;
                                rPopup.MainResultBG.sprite = rPopup.Gray_BG;
                                rPopup.DrawPanel.SetActive(true);
                                break;
                        }

                    }
                }
                // The retry cost is stored and shown with a minus sign; for example 2 shows as
                // "-2".
                GameInfo.retryVitamin = res.retryVitamin;
                rPopup.RetryVitamin.text = "-" + res.retryVitamin.ToString();
                multiBingoGameAgent.SetPopupBingo();
                masterAgent.audioAgent.stopAudio();
                // StartCoroutine returns at once, so StartMoveToLoginScene below runs immediately,
                // not after the popup appears.
                masterAgent.StartCoroutine(ShowResultPopup());
                   

                

                multiBingoGameAgent.StartMoveToLoginScene();
            }
           
                // A handled success ends here. A success that returned early above never reaches
                // this point, so only failures go on to the status switch.
                if(msg.isSuccess) {
                    return;
            }

                string status = msg.serverStatus;
                // Every listed status has an empty case, so a failed message has no effect beyond
                // the END state set at the start.
                switch (status) {
                    case "QMRS1":
                    break;
                    case "QMRS8":
                    break;
                    case "QMRS9":
                    break;
                }

        }

        /// <summary>
        /// Waits one second and then yields on the game-set animation run as a nested coroutine, so
        /// the result popup is activated only after that animation completes.
        /// </summary>
        public IEnumerator ShowResultPopup()
        {
            yield return new WaitForSeconds(1);
            yield return masterAgent.StartCoroutine(multiBingoGameAgent.GameSetPanel.GetComponent<GameSetPanel>().GameSetAnimation());
            multiBingoGameAgent.ResultPopup.SetActive(true);
        }

    }
}
