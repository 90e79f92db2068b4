/*
 * Handles a one-versus-one next-quiz message. Failed messages and those for a room other than
 * GameInfo.roomId are dropped; otherwise the quiz list is stored, and a coroutine on masterAgent
 * shows the quiz one second later and then sets PLAY state.
 */
using System.Collections;

using UnityEngine;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

namespace Com.Selreria.Game.Action
{
    public class OneVsOneNextQuizAction : BaseAction
    {
        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if(msg.isSuccess == false) return;

            RES_OneVsOneNextQuiz res = (RES_OneVsOneNextQuiz)msg;

            if (GameInfo.roomId != res.roomId)
            {
                MasterAgent.Instance.Log("방번호가 안 맞아요");

                return;
            }

            Helper.SetQuiz(res.quizList);

            masterAgent.StartCoroutine(ShowQuiz());
        }

        private IEnumerator ShowQuiz()
        {
            yield return new WaitForSeconds(1);
            oneVsOneGameAgent.ShowQuiz();
            oneVsOneGameAgent.GameState = GAME_STATE.PLAY;
        }
    }
}
