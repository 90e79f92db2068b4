/*
 * Handles a message that a user left the room. If the local user left, every room field in
 * GameInfo is reset and the game socket closes. The client then either reinitialises the current
 * game type's waiting room, when its Is_GotoWaitingRoom flag is set, or plays the leave sound and
 * moves to the Lobby scene. If the other user left, only the right-hand slot of the waiting room
 * and the game profile is emptied, for VS or MultiBingo. A failed message re-enables the exit
 * buttons.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using UnityEngine.UI;
using UnityEngine;

namespace Com.Selreria.Game.Action
{
    public class OutAction : BaseAction
    {
        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (msg.isSuccess == true)
            {
                RES_Out res = (RES_Out)msg;
                if (GameInfo.roomId != res.roomId) return;

                // PlayerInfo is cleared whichever user left, before the check for the local user.
                PlayerInfo.Clear();
                GameInfo.IS_CurtainAnimationTime = false;
                // When the local user leaves, the room id, socket URL, server id and chosen
                // categories are emptied and IS_Waiting is set. Later messages carrying the old
                // room id therefore fail the room checks in the other actions.
                if (UserInfo.userId == res.userId)
                {
                    GameInfo.roomId = string.Empty;
                    GameInfo.gameSocketUrl = string.Empty;
                    GameInfo.serverId = 0;
                    GameInfo.IS_CurtainAnimationTime = false;
                    GameInfo.IS_Playing = false;
                    GameInfo.IS_Waiting = true;
                    GameInfo.myChoiceCategory = string.Empty;
                    GameInfo.userChoiceCategory = string.Empty;
                    masterAgent.GameSocketClose();
                    if (Helper.GetGameType() == GAME_TYPE.VS)
                    {

                        // The flag is reset to false when used, so this path runs once. The early
                        // return skips the leave sound and the Lobby move below.
                        if(oneVsOneGameAgent.Is_GotoWaitingRoom)
                        {
                            oneVsOneGameAgent.Is_GotoWaitingRoom = false;
                            oneVsOneGameAgent.InitWaitingRoom();
                            oneVsOneGameAgent.VsGameStop(true);

                            oneVsOneGameAgent.StartMoveToLoginScene();
                            return;
                        }
                    }
                    else if(Helper.GetGameType() == GAME_TYPE.MultiBingo)
                    {
                        if (multiBingoGameAgent.Is_GotoWaitingRoom)
                        {
                            multiBingoGameAgent.Is_GotoWaitingRoom = false;
                            multiBingoGameAgent.InitWaitingRoom();
                            multiBingoGameAgent.StartMoveToLoginScene();
                            return;
                        }
                    }
                    // Reached for other game types, or when the current game type's
                    // Is_GotoWaitingRoom flag is not set.
                    MasterAgent.Instance.audioAgent.PlayAudio("outRoom", 1);
                    masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby",true));
                    return;
                }
                else
                {
                    // Another user left: only the right-hand opponent slot is reset, and the local
                    // user stays in the room.
                    switch(Helper.GetGameType())
                    {
                        case GAME_TYPE.VS:
                            GameInfo.IS_CurtainAnimationTime = false;
                            WaitRoomProfile waitRoomProfile = oneVsOneGameAgent.waitRoomProfile;
                            waitRoomProfile.WaitRoomCategory.StopCategoryAnimation();
                            // Before play (NONE, JOIN or CATEGORY), the waiting-room buttons are
                            // turned back on. In any later state, the running match is stopped
                            // with VsGameStop(false).
                            if(GameInfo.GameState == GAME_STATE.NONE|| GameInfo.GameState == GAME_STATE.JOIN || GameInfo.GameState == GAME_STATE.CATEGORY)
                                waitRoomProfile.AllButtonON();
                            else
                                oneVsOneGameAgent.VsGameStop(false);
                            
                            // The opponent slot is shown as empty: "?" as the nickname, no
                            // character asset, no click handlers, the no-user image and question
                            // mark shown, and any open invite popup closed.
                            waitRoomProfile.UserLevelPrefab_R.gameObject.SetActive(false);
                            waitRoomProfile.UserNickname_R.text = "?";
                            waitRoomProfile.Skeleton_Graphic_R.skeletonDataAsset = null;
                            waitRoomProfile.Skeleton_Graphic_R.enabled = false;
                            waitRoomProfile.ProfileButton_R.onClick.RemoveAllListeners();
                            waitRoomProfile.SearchingImage.SetActive(false);
                            waitRoomProfile.NoUserImage.SetActive(true);
                            waitRoomProfile.Question.SetActive(true);
                            waitRoomProfile.FriendPopup.GetComponent<InviteFriendPopup>().ClosePopup(false);
                            waitRoomProfile.WaitRoomCategory.InitCateGory(false);                        
                            waitRoomProfile.NoticeObject.SetActive(false);
                            waitRoomProfile.ProfileButton_R.onClick.RemoveAllListeners();
                            oneVsOneGameAgent.CountPopup.SetActive(false);
                            
                            // The in-game profile's right side is cleared as well, with the point
                            // label reset to "0" and OUT_Icon shown in place of the user info.
                            OneVsOneProfile profile = oneVsOneGameAgent.Profile;
                            profile.UserId_R.text = string.Empty;
                            profile.UserLevelPrefab_R.gameObject.SetActive(false);
                            profile.UserNickname_R.text = string.Empty;
                            profile.UserPoint_R.text = "0";

                            profile.Skeleton_Graphic_R.skeletonDataAsset = null;
                            profile.Skeleton_Graphic_R.enabled = false;
                            
                            profile.ProfileCover_R.onClick.RemoveAllListeners();
                            profile.UserInfo_R.SetActive(false);
                            profile.OUT_Icon.SetActive(true);
                            break;
                        case GAME_TYPE.MultiBingo:
                            // Stopping by name only affects a coroutine that was started on this
                            // agent with StartCoroutine using the same string "StartGame".
                            multiBingoGameAgent.StopCoroutine("StartGame");

                            WaitRoomProfile waitRoomProfile1 = multiBingoGameAgent.waitRoomProfile;

                            waitRoomProfile1.UserLevelPrefab_R.gameObject.SetActive(false);
                            waitRoomProfile1.UserNickname_R.text = "?";
                            waitRoomProfile1.Skeleton_Graphic_R.skeletonDataAsset = null;
                            waitRoomProfile1.Skeleton_Graphic_R.enabled = false;
                            waitRoomProfile1.ProfileButton_R.onClick.RemoveAllListeners();
                            waitRoomProfile1.SearchingImage.SetActive(false);
                            waitRoomProfile1.NoUserImage.SetActive(true);
                            waitRoomProfile1.Question.SetActive(true);
                            waitRoomProfile1.FriendPopup.GetComponent<InviteFriendPopup>().ClosePopup(false);    
                            waitRoomProfile1.AllButtonON();

                            // The bingo profile's right side is reset, with an empty gold label
                            // and "0 BINGO".
                            MultiBingoProfile profile1 = multiBingoGameAgent.Profile;
                            profile1.UserId_R.text = string.Empty;
                            profile1.UserLevelPrefab_R.gameObject.SetActive(false);
                            profile1.UserNickname_R.text = string.Empty;
                            profile1.UserGold_R.text = string.Empty;
                            profile1.BingoText_R.text = "0 BINGO";

                            profile1.Skeleton_Graphic_R.skeletonDataAsset = null;
                            profile1.Skeleton_Graphic_R.enabled = false;

                            profile1.ProfileCover_R.onClick.RemoveAllListeners();
                            profile1.UserInfo_R.SetActive(false);
                            profile1.OUT_Icon.SetActive(true);

                            break;
                    }
                }
            }

            // A failed out request leaves the room unchanged, and the exit buttons of the current
            // game type are made interactable again.
            if (msg.isSuccess == false)
            {
                switch(Helper.GetGameType())
                {
                    case GAME_TYPE.VS:
                        oneVsOneGameAgent.ResultPopup.GetComponent<OneVsOneResultPopup>().EXITButton.interactable = true;
                        oneVsOneGameAgent.Out_Button.interactable = true;
                        break;
                    case GAME_TYPE.MultiBingo:
                        multiBingoGameAgent.ResultPopup.GetComponent<MultiBingoResultPopup>().EXITButton.interactable = true;
                        break;
                }

                // Of these codes only "QOTS2" does anything, and that is a debug log. The other
                // listed codes and any unlisted code have no effect.
                switch (msg.serverStatus)
                {
                    case "QOTS1":
                        break;
                    case "QOTS2":
                        Debug.Log("조인이 안돼서 OUT 할 수 없다");
                        break;
                    case "QOTS8":
                        break;
                    case "QOTS9":
                        break;
                }
            }
        }
    }
}
