/*
 * Handles the server's one-vs-one result message. It sets the game agent to END, ignores failed
 * messages and messages for another room, and then takes one of two paths. If the client is
 * already marked ready, it tears the match down. Otherwise it fills the result popup by walking
 * the result list: the entry whose userId matches the local user goes on the left side, and every
 * other entry goes on the right, with grade and icon levels refreshed on both profile views. It
 * then stops audio, starts the delayed popup coroutine and begins the move to the login scene.
 */
using System.Collections;

using UnityEngine;
using DG.Tweening;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

namespace Com.Selreria.Game.Action
{
    public class OneVsOneResultAction : BaseAction
    {
        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            // The state changes to END before the success and room checks, so even a failed or
            // foreign-room message ends the running game state.
            oneVsOneGameAgent.GameStateChage(GAME_STATE.END);

            if (msg.isSuccess == false) return;

            RES_OneVsOneResult res = (RES_OneVsOneResult)msg;

            // A result for a room other than GameInfo.roomId is dropped here, after the END state
            // change has already been made.
            if (GameInfo.roomId != res.roomId) return;

            // When IS_Ready is already true, no popup is built: the room music plays, the vs game
            // stops and the game socket closes.
            if (GameInfo.IS_Ready == true)
            {
                masterAgent.audioAgent.PlayAudio("gameRoom_bgm",1);
                oneVsOneGameAgent.VsGameStop(true);
                masterAgent.GameSocketClose();
            }
            else
            {
                GameInfo.IS_Playing = false;
                // Setting IS_Ready here means a later result message for the same room takes the
                // teardown branch above instead of filling the popup again.
                GameInfo.IS_Ready = true;
                GameInfo.retryVitamin = res.retryVitamin;

                oneVsOneGameAgent.ClockAndTimeBarAnimationOFF();
                oneVsOneGameAgent.GameState = GAME_STATE.RESULT;

                // With zero or one entries, the socket closes and the room id and socket url are
                // cleared. With two entries the connection and room id stay as they are.
                if( res.resultList.Count <= 1)
                {
                    masterAgent.GameSocketClose();
                    GameInfo.roomId = string.Empty;
                    GameInfo.gameSocketUrl = string.Empty;

                    oneVsOneGameAgent.StopCurtainAnimation();
                }
                OneVsOneResultPopup popup = oneVsOneGameAgent.ResultPopup.GetComponent<OneVsOneResultPopup>();
                // Every entry that is not the local user writes to the right side, so with more
                // than two entries the last one wins.
                for (int i=0;i< res.resultList.Count; i++)
                {
                    UserTotalResult total = res.resultList[i];

                    if (res.resultList[i].userId == UserInfo.userId)
                    {
                        Helper.ResultCharacterSetting(popup.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);
                        popup.UserNickname_L.text = total.userNickname;
                        popup.myScore = total.score;
                        popup.Time_L.text = string.Format("{0}<color=#00F6FFFF> sec</color>",Helper.FormatComma(total.usedTime));
                        popup.Point_L.text = string.Format("{0}",Helper.FormatComma(total.totalPoint));

                        
                        UserInfo.userGrade = total.userGrade;
                        UserInfo.iconCount = total.iconCount;
                        oneVsOneGameAgent.waitRoomProfile.UserLevelPrefab_L.SetLevel(UserInfo.userGrade,UserInfo.iconCount);
                        oneVsOneGameAgent.Profile.UserLevelPrefab_L.SetLevel(UserInfo.userGrade,UserInfo.iconCount);
                        // The combo badge appears only for a combo above one; a combo of 1 leaves
                        // it hidden.
                        if ( res.resultList[i].combo >1)
                        {
                            popup.Combo_L.GetComponent<ComboResult>().ComboCount = res.resultList[i].combo;
                            popup.Combo_L.SetActive(true);
                        }

                        switch(res.resultList[i].result)
                        {
                            case GAME_RESULT.WIN:
                                popup.UserResultBG_L.sprite = popup.Yellow_BG;
                                popup.MainResultBG.sprite = popup.Yellow_BG;
                                popup.WinEffect_L.SetActive(true);
                                // Spins the win effect a full 360 degrees every 5 seconds at
                                // constant speed, and the loop count of -1 repeats it without end.
                                popup.WinEffect_L.rectTransform().DORotate(new Vector3(0, 0, 360f), 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                                popup.WinStarPaticle_L.SetActive(true);
                                popup.WinPanel_L.SetActive(true);
                                popup.game_result = GAME_RESULT.WIN;
                                break;
                            case GAME_RESULT.LOSE:
                                popup.UserResultBG_L.sprite = popup.Gray_BG;
                                popup.MainResultBG.sprite = popup.Gray_BG;
                                popup.LosePanel_L.SetActive(true);
                                popup.game_result = GAME_RESULT.LOSE;
                                break;

                            case GAME_RESULT.DRAW:
                                popup.UserResultBG_L.sprite = popup.Beige_BG;
                                // On a draw, the left panel turns beige while the main background
                                // turns gray.
                                popup.MainResultBG.sprite = popup.Gray_BG;
                                popup.DrawPanel.SetActive(true);
                                popup.game_result = GAME_RESULT.DRAW;
                                break;
                        }

                        // These exp and gold texts are read from the popup's own fields, not from
                        // the message, so they show whatever values the popup holds at this point;
                        // SetLevelInfo then receives the entry itself.
                        popup.TotalExp.text = string.Format("{0}",Helper.FormatComma(popup.totalExp));
                        popup.ExpCharacter.text = string.Format("{0}",Helper.FormatComma(popup.characterExp));
                        popup.ExpWin.text = string.Format("{0}",Helper.FormatComma(popup.winExp));
                        popup.TotalGold.text = string.Format("{0}",Helper.FormatComma(popup.totalGold));
                        popup.GoldCharacter.text = string.Format("{0}",Helper.FormatComma(popup.characterGold));
                        popup.GoldWin.text = string.Format("{0}",Helper.FormatComma(popup.winGold));

                        popup.SetLevelInfo(total);
                    }
                    else
                    {
                        // The right character comes from PlayerInfo's stored character, not from
                        // the result entry.
                        Helper.ResultCharacterSetting(popup.Skeleton_Graphic_R, PlayerInfo.userCharacter.characterName);

                        PlayerInfo.userGrade = total.userGrade;
                        PlayerInfo.iconCount = total.iconCount;
                        oneVsOneGameAgent.waitRoomProfile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount);
                        oneVsOneGameAgent.Profile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount);

                        popup.UserNickname_R.text = total.userNickname;
                        popup.playerScore = total.score;
                        popup.Time_R.text = string.Format("{0}<color=#00F6FFFF> sec</color>",Helper.FormatComma(total.usedTime));
                        popup.Point_R.text = string.Format("{0}",Helper.FormatComma(total.totalPoint));

                        if (res.resultList[i].combo > 1)
                        {
                            popup.Combo_R.GetComponent<ComboResult>().ComboCount = res.resultList[i].combo;
                            popup.Combo_R.SetActive(true);
                        }
                        // Unlike the left side, this switch does not set popup.game_result, so
                        // that field reflects only the local user's result.
                        switch(res.resultList[i].result)
                        {
                            case GAME_RESULT.WIN:
                                popup.UserResultBG_R.sprite = popup.Yellow_BG;
                                popup.WinEffect_R.SetActive(true);
                                popup.WinEffect_R.rectTransform().DORotate(new Vector3(0, 0, 360f), 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                                popup.WinStarPaticle_R.SetActive(true);
                                popup.WinPanel_R.SetActive(true);
                                break;
                            case GAME_RESULT.LOSE:
                                popup.UserResultBG_R.sprite = popup.Gray_BG;
                                popup.LosePanel_R.SetActive(true);
                                break;

                            case GAME_RESULT.DRAW:
                                popup.UserResultBG_R.sprite = popup.Beige_BG;
                                popup.DrawPanel.SetActive(true);
                                break;
                        }
                    }
                }

                GameInfo.retryVitamin = res.retryVitamin;
                // The retry cost is shown with a leading minus; for example, 3 becomes "-3".
                popup.RetryVitamin.text = string.Format("-{0}",res.retryVitamin);

                masterAgent.audioAgent.stopAudio();
                // The coroutine runs on masterAgent, and the move to the login scene starts right
                // away without waiting for the popup to appear.
                masterAgent.StartCoroutine(ShowResultPopup());
                oneVsOneGameAgent.StartMoveToLoginScene();
            }
        }
        /// <summary>
        /// Waits one second, then yields on the game-set animation, so the result popup is
        /// activated only after that animation finishes.
        /// </summary>
        public IEnumerator ShowResultPopup()
        {
            yield return new WaitForSeconds(1f);
            yield return masterAgent.StartCoroutine(oneVsOneGameAgent.GameSetPanel.GetComponent<GameSetPanel>().GameSetAnimation());
            oneVsOneGameAgent.ResultPopup.SetActive(true);
        }
    }
}
