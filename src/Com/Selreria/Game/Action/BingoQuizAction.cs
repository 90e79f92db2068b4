/*
 * Receives a bingo quiz, stores its id, text, answer choices and retry count in GameInfo, then
 * updates the retry label and shows the quiz through the bingo agent.
 */
using System;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
namespace Com.Selreria.Game.Action
{
    public class BingoQuizAction : BaseAction
    {
        public BingoQuizAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (!msg.isSuccess)
            {
                // Every failure resets selectCategoryIndex to -1, clearing the pending category
                // selection. One status also opens an OK-only popup.
                GameInfo.selectCategoryIndex = -1;

                switch (msg.serverStatus)
                {
                    case "QBQS3":
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGold"), true, POPUP_TYPE.OK_ONLY);
                        break;
                }

                return;
            }

            RES_BingoQuiz resBingoQuiz = msg as RES_BingoQuiz;

            if (GameInfo.roomId != resBingoQuiz.roomId)
            {
                MasterAgent.Instance.Log("방 번호가 맞지 않음");
                return;
            }

            // GameInfo is filled before ShowQuiz is called, so the quiz display can read the new
            // values.
            GameInfo.quizId = resBingoQuiz.quizId;
            GameInfo.quiz = resBingoQuiz.quiz;
            GameInfo.exampleList = resBingoQuiz.exampleList;
            GameInfo.retryCount = resBingoQuiz.retryCount;

            bingoGameAgent.RetryText.text = resBingoQuiz.retryCount.ToString();
            bingoGameAgent.ShowQuiz();

        }
    }
}
