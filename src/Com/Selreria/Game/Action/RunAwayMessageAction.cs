/*
 * Shows a run-away notice, but only when the message's userId is the local user. In the Lobby, the
 * popup prefab is loaded under the "View" object unless the lobby's own run-away popup is already
 * active. In VS or MultiBingo, the game agent shows it only while GameInfo.IS_Waiting is true.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using UnityEngine;

namespace Com.Selreria.Game.Action
{
    public class RunAwayMessageAction : BaseAction
    {
        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);
            if (msg.isSuccess == false) return;
            RES_RunAwayPopup res = (RES_RunAwayPopup)msg;

            // Any other game type drops the message with no effect.
            if(Helper.GetGameType() == GAME_TYPE.Lobby)
            {
                if (res.userId == UserInfo.userId && PopupManager.Instance.Lobby.RunAwayLobby_Popup.activeSelf == false)
                {
                    GameObject runAwayMessagePopup = Helper.PrefabLoad("Prefabs/Popup/RunAwayMessagePopup", GameObject.Find("View"));
                    runAwayMessagePopup.name = "RunAwayMessagePopup";

                    // The loaded popup is filled from the same message that passed the userId
                    // check.
                    runAwayMessagePopup.GetComponent<RunAwayTurnPopup>().RunAwayTurn_Popup(res);
                }
            }
            else if(Helper.GetGameType() == GAME_TYPE.VS)
            {
                if (res.userId == UserInfo.userId && GameInfo.IS_Waiting == true)
                {
                    oneVsOneGameAgent.RunAwayPopup(res);
                }
            }
            else if(Helper.GetGameType() == GAME_TYPE.MultiBingo)
            {
                if (res.userId == UserInfo.userId && GameInfo.IS_Waiting == true)
                {   
                    multiBingoGameAgent.RunAwayPopup(res);
                }
            }            
        }
    }
}
