/*
 * Handles the server's reply to accepting a game invite. On success for this user, with a room id,
 * a game socket URL and a positive server id already in GameInfo, it reopens the game socket and,
 * once connected, loads the scene for GameInfo.gameType. On failure it removes the loading panel,
 * re-enables the invite popup's cancel button, clears the invite-go flag and tears down the
 * pending VS game or the room connection data. Then, depending on the status code, it either
 * closes the invite popup at once or shows a localized OK popup whose button closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using Newtonsoft.Json;
using I2.Loc;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;

namespace Com.Selreria.Game.Action
{
    public class InviteGoAction : BaseAction
    {
        private static Dictionary<string, int> msgTableMap = null;
        

        public InviteGoAction() :
            base()
        {
        }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if(msg.isSuccess)
            {
                RES_InviteGo vo = msg as RES_InviteGo;

                // All four checks must pass, so nothing connects in two cases: a success for
                // another user, or one arriving after the failure path below has cleared the room
                // data.
                if(vo.userId == UserInfo.userId && !string.IsNullOrEmpty(GameInfo.roomId) && !string.IsNullOrEmpty(GameInfo.gameSocketUrl) && GameInfo.serverId > 0)
                {
                    // The existing game socket is closed first, so the new connection replaces it.
                    masterAgent.GameSocketClose();

                    Debug.Log("초대로 들어온 유저 : 게임 소켓 연결 시도");
                    // Scene loading runs inside the connect callback, so it waits for the socket;
                    // any GAME_TYPE other than VS, MultiBingo and Runaway loads no scene.
                    masterAgent.GameSocketConnect(GameInfo.gameSocketUrl, UserInfo.accessToken, () =>
                    {
                        Debug.Log("초대로 들어온 유저 : 게임 소켓 연결 완료");
                        

                        // 점수 비교 후 게임 씬 로드
                        switch(GameInfo.gameType)
                        {
                            case GAME_TYPE.VS:
                                masterAgent.StartCoroutine(Helper.GoToMoveScene("1vs1Game"));
                                break;

                            case GAME_TYPE.MultiBingo:
                                masterAgent.StartCoroutine(Helper.GoToMoveScene("MultiBingoGame"));
                                break;

                            case GAME_TYPE.Runaway:
                                masterAgent.StartCoroutine(Helper.GoToMoveScene("RunAwayGame"));
                                break;
                        }
                    });
                }
            }

            // Success handling ends here; everything below is the failure path.
            if (msg.isSuccess)
                return;

            // 로딩중 팝업 제거
            if(GameObject.Find("LoadingPanel") != null)
                UnityEngine.GameObject.Destroy(GameObject.Find("LoadingPanel"));

            // The cancel button is made interactable again, so the user can leave the popup after
            // the failed attempt.
            if(GameObject.Find("Invite_Popup") != null) {
                // 버튼 차단 풀기
                GameObject invitePopup = GameObject.Find("Invite_Popup");
                InvitePopup script = invitePopup.GetComponent<InvitePopup>();
                script.InviteCancelButton.interactable = true;
            }


            // 로컬 변수 초기화
            GameInfo.IS_InviteGo = false;
            // Branches on the current game type. VS stops the VS game through its agent.
            // MultiBingo and Runaway clear the room id, socket URL and server id, which also makes
            // the success-path guard above fail until they are set again.
            if(Helper.GetGameType() == GAME_TYPE.VS)
            {
                oneVsOneGameAgent.VsGameStop(true);
            }
            else if(Helper.GetGameType() == GAME_TYPE.MultiBingo || Helper.GetGameType() == GAME_TYPE.Runaway) {
                GameInfo.roomId = string.Empty;
                GameInfo.gameSocketUrl = string.Empty;
                GameInfo.serverId = 0;
            }


            // QIGS1, QIGS8, QIGS9 and QIGS5 close the invite popup immediately. QIGS2, QIGS3,
            // QIGS4 and QIGS6 show a localized OK-only popup and close the invite popup only when
            // OK is pressed. Any other status leaves the invite popup open.
            switch (msg.serverStatus)
            {
                // invite.QIGS1=전투 성공
                case "QIGS1":
                // invite.QIGS8=서버에 전투가 진행중입니다.
                case "QIGS8":
                // invite.QIGS9=로비에 상주중입니다.
                case "QIGS9":
                    //팝업 닫기
                    GameObject inviteFriendPopup = GameObject.Find("Invite_Popup");
                    if(inviteFriendPopup != null) {
                        InvitePopup script = inviteFriendPopup.GetComponent<InvitePopup>();
                        script.ClosePopup();
                    }
                    break;

                // invite.QIGS2=이미 게임이 시작되었습니다.
                case "QIGS2":
                    PopupManager.Instance.CustomPopupOpen(
                        ScriptLocalization.Get("invite.alreadyStartRoom"),
                        false, POPUP_TYPE.OK_ONLY, new UnityAction(() =>
                    {
                        //팝업 닫기
                        GameObject inviteFriendPopup2 = GameObject.Find("Invite_Popup");
                        // The popup is looked up again when OK is pressed, and it may already be
                        // gone by then; the null check covers that case.
                        if(inviteFriendPopup2 != null) {
                            InvitePopup script2 = inviteFriendPopup2.GetComponent<InvitePopup>();
                            script2.ClosePopup();
                        }

                    }));
                    break;

                // invite.QIGS3=비타민이 부족합니다.
                case "QIGS3":
                    PopupManager.Instance.CustomPopupOpen(
                        ScriptLocalization.Get("common.notEnoughVitamin"),
                        false, POPUP_TYPE.OK_ONLY, new UnityAction(() =>
                        {
                            //팝업 닫기
                            GameObject inviteFriendPopup3 = GameObject.Find("Invite_Popup");
                            if(inviteFriendPopup3 != null) {
                                InvitePopup script3 = inviteFriendPopup3.GetComponent<InvitePopup>();
                                script3.ClosePopup();
                            }

                        }));
                    break;

                // invite.QIGS4=이미 게임이 시작되었습니다.
                case "QIGS4":
                    PopupManager.Instance.CustomPopupOpen(
                        ScriptLocalization.Get("invite.alreadyStartRoom"),
                        false, POPUP_TYPE.OK_ONLY, new UnityAction(() =>
                        {
                            //팝업 닫기
                            GameObject inviteFriendPopup4 = GameObject.Find("Invite_Popup");
                            if(inviteFriendPopup4 != null) {
                                InvitePopup script4 = inviteFriendPopup4.GetComponent<InvitePopup>();
                                script4.ClosePopup();
                            }

                        }));
                    break;

                // invite.QIGS5=잘못된 요청입니다.
                case "QIGS5":
                    //팝업 닫기
                    GameObject inviteFriendPopup5 = GameObject.Find("Invite_Popup");
                    if(inviteFriendPopup5 != null) {
                        InvitePopup script5 = inviteFriendPopup5.GetComponent<InvitePopup>();
                        script5.ClosePopup();
                    }
                    break;

                // invite.QIGS6=도주 제한(참가 방 3방 초과)
                case "QIGS6":
                    PopupManager.Instance.CustomPopupOpen(
                        ScriptLocalization.Get("runaway.Max_Room"),
                        false, POPUP_TYPE.OK_ONLY, new UnityAction(() =>
                        {
                            //팝업 닫기
                            GameObject inviteFriendPopup6 = GameObject.Find("Invite_Popup");
                            if(inviteFriendPopup6 != null) {
                                InvitePopup script6 = inviteFriendPopup6.GetComponent<InvitePopup>();
                                script6.ClosePopup();
                            }

                        }));
                    break;
            }
        }
    }
}
