/*
 * Handles the server's reply to an invite send, routing it by the current game type from
 * Helper.GetGameType. In the lobby, a response addressed to this user opens a fresh invite popup.
 * In VS and multi-bingo, the same response is passed to that game's agent through InviteRequest
 * while the user is waiting. Failed responses get no handling beyond base.Action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Newtonsoft.Json;

namespace Com.Selreria.Game.Action
{
    public class InviteSendAction : BaseAction
    {
        public InviteSendAction() :
            base()
        {
        }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);
            
            //초대하기
            if(msg.isSuccess)
            {
                RES_InviteSend vo = msg as RES_InviteSend;

                // 로비에서 초대 보내기
                if (Helper.GetGameType() == GAME_TYPE.Lobby)
                {
                    //초대받은 사람일때만 팝업생성
                    if (vo.userId == UserInfo.userId)
                    {
                        //만약에 팝업이 열려있으면 닫아준다.
                        if(GameObject.Find("Invite_Popup") != null){
                            // Any existing popup is destroyed first, which keeps only one object
                            // named Invite_Popup; InviteGoAction looks that object up by name.
                            UnityEngine.GameObject.Destroy(GameObject.Find("Invite_Popup"));
                        }
                        //초대 팝업 생성
                        GameObject inviteFriendPopup = Helper.PrefabLoad("Prefabs/Popup/Invite_Popup", GameObject.Find("UI"), false);
                        // Renamed so that lookups by the exact name Invite_Popup find it.
                        inviteFriendPopup.name = "Invite_Popup";
                        inviteFriendPopup.GetComponent<InvitePopup>().InitInvitePopup(vo);
                    }
                }
                // 게임중 초대 보내기
                else if( Helper.GetGameType() == GAME_TYPE.VS)
                {
                    MasterAgent.Instance.Log("masterAgent.IS_GameSocket : " + masterAgent.IS_GameSocket());

                    // Only a waiting player acts on the invite; responses that arrive while not
                    // waiting, or that are addressed to another user, are ignored.
                    if(vo.userId == UserInfo.userId && GameInfo.IS_Waiting)
                    {
                        oneVsOneGameAgent.InviteRequest(vo);
                    }

                }
                // 멀티빙고 초대 보내기
                else if(Helper.GetGameType() == GAME_TYPE.MultiBingo)
                {

                    if(vo.userId == UserInfo.userId && GameInfo.IS_Waiting)
                    {
                        multiBingoGameAgent.InviteRequest(vo);
                    }
                }
            }

            if(msg.isSuccess)
                return;

                        

            // Each listed status only breaks, so a failed send changes no state here.
            switch(msg.serverStatus)
            {
                case "QISS1":   // 초대 메세지 전송
                    break;

                case "QISS8":
                    break;

                case "QISS9":
                    break;
            }
        }
    }
}
