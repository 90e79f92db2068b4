/*
 * Handles the server's matching-success message for the current user. Messages whose userId
 * differs from UserInfo.userId are dropped. For gameType "Runaway", if the lobby's RunAway popup
 * is open, it waits a second and asks that popup to request the lobby again. Any other game type
 * stores the room id and socket URL in GameInfo, reconnects the game socket with the user's access
 * token, and, once connected, sends a join whose reply goes to GameService.ProcessRun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Support;

namespace Com.Selreria.Game.Action {
    /**
     * @discription S->C 상대매칭성공 	
     */

    public class MatchingAction : BaseAction {


        public MatchingAction() {
        }

        /// <summary>
        /// The success branch does the work; the status switch below is reached only when isSuccess
        /// is false, because of the early return after the if/else.
        /// </summary>
        public override void Action(RES_Socket_BaseMessage msg) {

                  base.Action(msg); 

                if(!(msg.isSuccess)) {
                } else {
                RES_Matching res = msg as RES_Matching;

                // Matching results for another user are ignored.
                if (UserInfo.userId != res.userId)
                {
                    return;
                }
                // The null check comes first so a missing gameType doesn't throw on Equals; null
                // and every other value take the game-socket branch.
                if (res.gameType!=null && res.gameType.Equals("Runaway"))
                {
                    
                    if (SceneManager.GetActiveScene().name.Equals("Lobby") && PopupManager.Instance.Lobby.RunAwayLobby_Popup.activeSelf)
                    {
                        
                        // Both checks must hold at the moment the message arrives, or nothing is
                        // scheduled.
                        masterAgent.StartCoroutine(RunAwayMatching());
                        
                    }
                }
                else
                {
                    // 게임 정보 저장 (방번호 등)
                    GameInfo.roomId = res.roomId;
                    // The URL is stored in GameInfo before connecting, and the connect call reads
                    // it back from there.
                    GameInfo.gameSocketUrl = res.gameSocketUrl;
                    masterAgent.GameSocketClose();
                    Debug.Log("게임 소켓 연결 시도");
                    masterAgent.GameSocketClose();
                    // This callback runs only after a successful connect, so the join is never
                    // sent on a closed socket; res.serverId is captured by the closure.
                    masterAgent.GameSocketConnect(GameInfo.gameSocketUrl, UserInfo.accessToken, () => {
                        Debug.Log("게임 소켓 연결 성공" );
                        // 연결이 성공하면 Join을 보낸다.
                        REQ_Join join = new REQ_Join(res.serverId);
                        join.gameType = Helper.GetGameType();
                        // The join reply is passed as a raw string to GameService.ProcessRun for
                        // dispatch.
                        masterAgent.GameSocketSend(join, (string response) => {
                            GameService.Instance.ProcessRun(response);
                        });
                    });
                }
                }

                if(msg.isSuccess) {
                    return;
                }

                string status = msg.serverStatus;

               // No case does anything yet, and unknown codes are ignored as well.
               switch (status) {
                    case "QMCS1":
                    break;
                    case "QMCS8":
                    break;
                    case "QMCS9":
                    break;
                }
               
        }
        private IEnumerator RunAwayMatching()
        {
            yield return new WaitForSeconds(1);
            // Both conditions are checked again after the one-second wait, because the scene or
            // the popup may have changed meanwhile; the request is sent only if the popup is still
            // open.
            if (SceneManager.GetActiveScene().name.Equals("Lobby") && PopupManager.Instance.Lobby.RunAwayLobby_Popup.activeSelf)
            {
                PopupManager.Instance.Lobby.RunAwayLobby_Popup.GetComponent<RunAwayLobbyPopup>().Request_RunAwayLobby();
            }         
        }

    }
}
