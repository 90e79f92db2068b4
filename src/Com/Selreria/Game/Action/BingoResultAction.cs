/*
 * Applies the bingo game's final result. After the room check it sets the agent state to RESULT
 * and passes each entry of resultList to the result popup. The local user's entry goes through
 * SetMyResult and every other entry through SetUserResult.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

namespace Com.Selreria.Game.Action
{
    public class BingoResultAction : BaseAction
    {
        public BingoResultAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (!msg.isSuccess)
                return;

            RES_BingoResult resBingoResult = (msg as RES_BingoResult);

            if (GameInfo.roomId != resBingoResult.roomId)
            {
                MasterAgent.Instance.Log("방 번호가 맞지 않음");
                return;
            }

            // Succeed Result
            bingoGameAgent.GameState = GAME_STATE.RESULT;

            // With several other players, SetUserResult is called once for each of them in list
            // order. An empty list changes only the state.
            for (int i = 0; i < resBingoResult.resultList.Count; i++)
            {
                if (UserInfo.userId == resBingoResult.resultList[i].userId)
                {
                    bingoGameAgent.ResultPopup.GetComponent<BingoResultPopup>().SetMyResult(resBingoResult.resultList[i]);
                }
                else
                {
                    bingoGameAgent.ResultPopup.GetComponent<BingoResultPopup>().SetUserResult(resBingoResult.resultList[i]);
                }
            }
        }
    }
}
