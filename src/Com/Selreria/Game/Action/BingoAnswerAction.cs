/*
 * Shows the outcome of a bingo answer. For the local user it pops an O or X mark with a DOTween
 * scale tween and marks the category in the user's own list. For another user it only marks the
 * other user's list. When the tween completes, a coroutine on masterAgent waits briefly, then
 * hides the mark and the quiz panel.
 */
using System;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using I2.Loc;
using System.Collections;
using UnityEngine;

namespace Com.Selreria.Game.Action
{
    public class BingoAnswerAction : BaseAction
    {
        public BingoAnswerAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            // Failed replies and replies for another room are dropped without any UI change.
            if (!msg.isSuccess)
                return;

            RES_BingoAnswer resBingoAnswer = msg as RES_BingoAnswer;

            if (GameInfo.roomId != resBingoAnswer.roomId)
            {
                MasterAgent.Instance.Log("방 번호가 맞지 않음");
                return;
            }

            if (UserInfo.userId == resBingoAnswer.userId)
            {
                //ResultAnimation 
                if (resBingoAnswer.isRight)
                {
                    bingoGameAgent.O_Object.SetActive(true);

                    // A correct answer scales up over 0.2 s with InCubic and hides 0.3 s later. A
                    // wrong answer scales up over 0.3 s with OutElastic and hides 0.2 s later.
                    // Either way the mark is gone about 0.5 s after the tween starts.
                    SelreriaChain.rectTransform(bingoGameAgent.O_Object).DOScale(Vector3.one, 0.2f).SetEase(Ease.InCubic).OnComplete(() =>
                    {
                        masterAgent.StartCoroutine(InActiveO());
                    });

                    // The server's categoryIndex is passed minus one, so index 3 marks list slot
                    // 2.
                    bingoGameAgent.MyCategoryList.Show_OX("O", resBingoAnswer.categoryIndex - 1);
                }
                else
                {
                    bingoGameAgent.X_Object.SetActive(true);

                    SelreriaChain.rectTransform(bingoGameAgent.X_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(() =>
                    {
                        masterAgent.StartCoroutine(InActiveX());
                    });

                    bingoGameAgent.MyCategoryList.Show_OX("X", resBingoAnswer.categoryIndex - 1);
                }
            }
            else
            {
                if (resBingoAnswer.isRight)
                {
                    bingoGameAgent.UserCategoryList.Show_OX("O", resBingoAnswer.categoryIndex - 1);
                }
                else
                {
                    bingoGameAgent.UserCategoryList.Show_OX("X", resBingoAnswer.categoryIndex - 1);
                }
            }
        }

        IEnumerator InActiveO()
        {
            yield return new WaitForSeconds(.3f);

            bingoGameAgent.O_Object.SetActive(false);
            bingoGameAgent.QuizPanel.SetActive(false);
        }

        IEnumerator InActiveX()
        {
            yield return new WaitForSeconds(.2f);
            bingoGameAgent.X_Object.SetActive(false);
            bingoGameAgent.QuizPanel.SetActive(false);
        }
    }
}
