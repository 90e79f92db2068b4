/*
 * Starts a one-versus-one round from a start message. After the success and room checks, it checks
 * vitamins, switches to PLAY, ends category time, stores the received quizzes and shows the quiz
 * before calling StartOneVsOne.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;

using DG.Tweening;

namespace Com.Selreria.Game.Action
{
    public class OneVsOneStartAction : BaseAction
    {
        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (msg.isSuccess == false) return;
            RES_OneVsOneStart res = (RES_OneVsOneStart)msg;
            if (GameInfo.roomId != res.roomId) return;

            masterAgent.VitaminCheck();
            oneVsOneGameAgent.GameStateChage(GAME_STATE.PLAY);
            GameInfo.IS_CategoryTime = false;
            Helper.SetQuiz(res.quizList);
            oneVsOneGameAgent.ShowQuiz();
            oneVsOneGameAgent.StartOneVsOne();
        }
    }
}
