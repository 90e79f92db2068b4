/*
 * Handles the reply to a matching cancel. On success for the local user it closes the game socket
 * and puts the active agent's waiting room into its failed-matching state. A failure only logs,
 * and only for one status.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

using UnityEngine;

namespace Com.Selreria.Game.Action
{
    public class CancelMatchingAction : BaseAction
    {
        public CancelMatchingAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (!msg.isSuccess)
            {
                switch (msg.serverStatus)
                {
                    case "QCMS1":
                        MasterAgent.Instance.Log("이미 게임 시작됨 : QCMS1");
                        break;
                }

                return;
            }

            RES_CancelMatching resCancelMatching = msg as RES_CancelMatching;
            // Cancels made by other users are ignored.
            if (UserInfo.userId != resCancelMatching.userId)
                return;

            // The socket is closed before the waiting room is updated.
            masterAgent.GameSocketClose();

            if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
            {
                multiBingoGameAgent.Fail_Matching_WaitingRoom();
            }
            else if (Helper.GetGameType() == GAME_TYPE.VS)
            {
                oneVsOneGameAgent.Fail_Matching_WaitingRoom();
            }
        }
    }
}
