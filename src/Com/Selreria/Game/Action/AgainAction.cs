/*
 * Handles the server's rematch reply for the 1:1 and multi-bingo games. It first re-enables the
 * result popup's again button. On failure it opens a popup chosen by server status. On success,
 * once the room matches and no game is running, it either shows the opponent's rematch request or
 * resets the agent into its waiting room. LeaveGame sends an out request when the game socket is
 * open, and otherwise clears player data and loads the Lobby scene. VS_Icon_Animaition plays the
 * multi-bingo versus intro after a one-second wait.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Support;
using I2.Loc;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Com.Selreria.Game.Action
{
    public class AgainAction : BaseAction
    {
        public AgainAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            // The again button is re-enabled before the success check, so the user can press it
            // again whether the request succeeded or failed.
            switch (Helper.GetGameType())
            {
                case GAME_TYPE.VS:
                    oneVsOneGameAgent.ResultPopup.GetComponent<OneVsOneResultPopup>().AgainButton.interactable = true;
                    break;
                case GAME_TYPE.MultiBingo:
                    multiBingoGameAgent.ResultPopup.GetComponent<MultiBingoResultPopup>().AgainButton.interactable = true;
                    break;

            }

            if (!msg.isSuccess)
            {
                // The failed message is still cast to RES_Again because the branches below read
                // its gameType and endDate.
                RES_Again resFail = msg as RES_Again;

                switch (msg.serverStatus)
                {
                    // This branch closes the game socket after opening the popup, and also stops
                    // the game when the failed reply was for a VS game.
                    case "QOGS2":
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("retry.notFoundUser"), 2);
                        masterAgent.GameSocketClose();

                        if (resFail.gameType == GAME_TYPE.VS)
                        {
                            oneVsOneGameAgent.VsGameStop(true);
                        }
                        break;
                    case "QOGS3":
                        // Both the YES and NO callbacks leave the game. YES first sets
                        // isGoVitaminShop, so the flag is already true when LeaveGame runs.
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO,
                            new UnityAction(() =>
                            {
                                masterAgent.isGoVitaminShop = true;
                                LeaveGame();
                            }),
                            new UnityAction(() =>
                            {
                                LeaveGame();
                            }));
                        break;
                    case "QOGS9":
                        // The popup text embeds resFail.endDate. Its OK callback quits the
                        // application through a coroutine started on masterAgent.
                        PopupManager.Instance.CustomPopupOpen(string.Format("<size=35>Sorry for the inconvenience.\n QuizTayo is currently maintenance.\nPlease try back in <color=#FFDD00FF>{0}</color>\n Thank you for your understanding.</size>", resFail.endDate), 4, true, POPUP_TYPE.OK_ONLY,
                            new UnityAction(() =>
                            {
                                masterAgent.StartCoroutine(masterAgent.ApplicationQuit());
                            }));
                        break;
                }

                // Failure statuses not listed above open no popup; only the again button was
                // re-enabled.
                return;
            }

            RES_Again resAgain = msg as RES_Again;

            // Replies for another room are ignored, and so are replies that arrive while a game is
            // being played.
            if (GameInfo.roomId != resAgain.roomId)
                return;

            if (GameInfo.IS_Playing)
                return;

            // VitaminCheck runs for every accepted reply, before the branch on retry type.
            masterAgent.VitaminCheck();

            switch (resAgain.gameType)
            {
                case GAME_TYPE.VS:

                    // An ASK from the other user shows the incoming rematch prompt. The user's own
                    // ASK matches neither branch and changes nothing. An OK from either side
                    // restarts the game.
                    if (UserInfo.userId != resAgain.userId && resAgain.retryType == RETRY_TYPE.ASK)
                    {
                        oneVsOneGameAgent.Response_Rematch();
                    }
                    else if (resAgain.retryType == RETRY_TYPE.OK)
                    {
                        // The pending NumberAnimation invoke is cancelled before the reset, so it
                        // does not fire into the reinitialized game.
                        oneVsOneGameAgent.CancelInvoke("NumberAnimation");

                        // The state is set to PLAY, then the game is reinitialized, then the
                        // waiting room is shown. VS then calls VsGameStop(false), while
                        // multi-bingo starts the versus intro instead.
                        oneVsOneGameAgent.GameStateChage(GAME_STATE.PLAY);
                        oneVsOneGameAgent.InitGame();
                        oneVsOneGameAgent.Show_WaitingRoom();
                        oneVsOneGameAgent.VsGameStop(false);
                    }
                    break;
                case GAME_TYPE.MultiBingo:

                    if (UserInfo.userId != resAgain.userId && resAgain.retryType == RETRY_TYPE.ASK)
                    {
                        multiBingoGameAgent.Response_Rematch();
                    }
                    else if (resAgain.retryType == RETRY_TYPE.OK)
                    {
                        multiBingoGameAgent.CancelInvoke("NumberAnimation");
                        multiBingoGameAgent.GameStateChage(GAME_STATE.PLAY);
                        multiBingoGameAgent.InitGame();
                        multiBingoGameAgent.Show_WaitingRoom();
                        // The coroutine runs on masterAgent because this action is a plain class,
                        // not a MonoBehaviour, and cannot start coroutines itself.
                        masterAgent.StartCoroutine(VS_Icon_Animaition());
                    }
                    break;
            }
        }

        void LeaveGame()
        {
            // With an open socket the leave goes through the server, and its reply is routed to
            // GameService.ProcessRun. Without one, local state is cleaned up here.
            if (masterAgent.IS_GameSocket())
            {
                masterAgent.GameSocketSend(new REQ_Out(), res =>
                {
                    GameService.Instance.ProcessRun(res);
                });
            }
            else
            {
                PlayerInfo.Clear();

                if (Helper.GetGameType() == GAME_TYPE.VS)
                {
                    oneVsOneGameAgent.VsGameStop(true);
                }

                masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
            }
        }

        IEnumerator VS_Icon_Animaition()
        {
            // After one second the VS icon appears and both skeletons play the hi animation. The
            // left skeleton uses CharacterAnimation and the right one uses
            // PlayerCharacterAnimation.
            yield return new WaitForSeconds(1f);
            //vs 등장 연출
            multiBingoGameAgent.waitRoomProfile.VS_Icon.SetActive(true);

            Helper.CharacterAnimation(multiBingoGameAgent.waitRoomProfile.Skeleton_Graphic_L, CHARACTER_ANIMATION.hi, false);
            Helper.PlayerCharacterAnimation(multiBingoGameAgent.waitRoomProfile.Skeleton_Graphic_R, CHARACTER_ANIMATION.hi, false);
        }
    }
}
