/*
 * Applies a one-on-one quiz round's answer results to the score board and both player profiles. A
 * success message for the current room, or a QOAS2 failure, is handed to ShowResult. ShowResult
 * walks userList: the entry for UserInfo.userId updates this round's score-board slot and plays
 * the left-side point, O/X, character and combo effects. Every other entry is treated as the
 * opponent and plays the right-side effects through ShowOX_Animaition.
 */
using UnityEngine;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;

namespace Com.Selreria.Game.Action {
    /**
     * @discription S->C 일대일 퀴즈 답변
     */
     

    public class OneVsOneAnswerAction : BaseAction {

        public OneVsOneAnswerAction() {
        }

        /// <summary>
        /// Success and QOAS2 both lead to ShowResult; other failure codes do nothing.
        /// </summary>
        public override void Action(RES_Socket_BaseMessage msg) {
            base.Action(msg);

            if(!(msg.isSuccess)) {
            } else {
                RES_OneVsOneAnswer res = msg as RES_OneVsOneAnswer;
                if(GameInfo.roomId != res.roomId) {
                    // A result for another room is logged and dropped.
                    Debug.Log("방번호가 안 맞아요");
                    return;
                }
                ShowResult(res);
            }

         
                if(msg.isSuccess) {
                    return;
                }

                string status = msg.serverStatus;

                switch (status) {
                    case "QOAS1":
                    break;
                    case "QOAS2":
                    // A QOAS2 failure still carries the round's results and is shown, without the
                    // room check made on success.
                    RES_OneVsOneAnswer res2 = msg as RES_OneVsOneAnswer;
                    ShowResult(res2);
                    break;
                    case "QOAS4":
                    break;
                    case "QOAS8":
                    break;
                    case "QOAS9":
                    break;
                }
            
        }


        private void ShowResult(RES_OneVsOneAnswer res)
        {
            // Each entry whose userId differs from the local user is treated as the opponent, so a
            // list with more players would draw them all on the right side.
            for (int i = 0; i < res.userList.Count; i++)
            {
                if (UserInfo.userId == res.userList[i].userId)
                {
                    // The round's slot is chosen by GameInfo.currentQuizCount and marked right or
                    // wrong.
                    oneVsOneGameAgent.ScoreBoard.ResultScoreBoard(GameInfo.currentQuizCount, res.userList[i].isRight);

                    if (res.userList[i].isRight)
                    {
                        oneVsOneGameAgent.StartSignboardPointUp_L(res.userList[i].getPoint);
                        oneVsOneGameAgent.Profile.SignBoard_L.StartSignBoardAnimation();
                        oneVsOneGameAgent.O_Animation();
                        Helper.CharacterAnimation(oneVsOneGameAgent.Profile.Skeleton_Graphic_L, CHARACTER_ANIMATION.win, false);
                        // A combo badge appears only from 2 in a row. It is switched off before
                        // being switched on so Unity re-runs its enable handling with the new
                        // count even when already visible.
                        if (res.userList[i].combo > 1)
                        {
                            oneVsOneGameAgent.Profile.Combo_L.SetActive(false);
                            oneVsOneGameAgent.Profile.Combo_L.GetComponent<Combo>().ComboCount = res.userList[i].combo;
                            oneVsOneGameAgent.Profile.Combo_L.SetActive(true);
                        }
                    }
                    else
                    {
                        oneVsOneGameAgent.X_Animation();
                        Helper.CharacterAnimation(oneVsOneGameAgent.Profile.Skeleton_Graphic_L, CHARACTER_ANIMATION.lost, false);
                    }
                        
                }
                else
                {
                    if (res.userList[i].isRight)
                    {
                        // This flag is set only when the opponent answers right and is not cleared
                        // in this code.
                        PlayerInfo.Is_AnswerQuiz = true;
                        oneVsOneGameAgent.StartSignboardPointUp_R(res.userList[i].getPoint);
                        oneVsOneGameAgent.Profile.SignBoard_R.StartSignBoardAnimation();

                        Helper.PlayerCharacterAnimation(oneVsOneGameAgent.Profile.Skeleton_Graphic_R, CHARACTER_ANIMATION.win, false);

                        if (res.userList[i].combo > 1)
                        {
                            oneVsOneGameAgent.Profile.Combo_R.SetActive(false);
                            oneVsOneGameAgent.Profile.Combo_R.GetComponent<Combo>().ComboCount = res.userList[i].combo;
                            oneVsOneGameAgent.Profile.Combo_R.SetActive(true);
                        }
                        // The opponent's O/X uses the local helper below, while the local user's
                        // uses the agent's O_Animation and X_Animation.
                        ShowOX_Animaition(oneVsOneGameAgent.Profile.O_Object_R);
                    }
                    else
                    {
                        Helper.PlayerCharacterAnimation(oneVsOneGameAgent.Profile.Skeleton_Graphic_R, CHARACTER_ANIMATION.lost, false);
                        ShowOX_Animaition(oneVsOneGameAgent.Profile.X_Object_R);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the object to zero scale, shows it, and grows it to 0.6 over 0.3 s with an
        /// elastic ease. It is hidden as soon as the tween completes.
        /// </summary>
        public void ShowOX_Animaition(GameObject obj)
        {
            SelreriaChain.localScale(obj, Vector3.zero);
            obj.SetActive(true);
   
            SelreriaChain.rectTransform(obj).DOScale(new Vector3(0.6f,0.6f,0.6f), 0.3f).SetEase(Ease.OutElastic).OnComplete(() => {
                obj.SetActive(false);
            });
        }
    }
}
