/*
 * Handles the server's join response for VS, multi-bingo and runaway rooms, logging every response
 * through LoggingAgent.WebLog. On success it settles the invite and join flags, stores the room id
 * and play time once at least two users are listed, and shuts down the waiting-room invite UI. It
 * then walks the user list: the entry with this user's id refreshes UserInfo and the left-hand
 * widgets, while every other entry overwrites PlayerInfo and, for VS and multi-bingo, the
 * right-hand widgets. On failure it clears both invite flags and then, by status, restarts
 * matchmaking, leaves the room with REQ_Out, or does nothing.
 */
using System;
using UnityEngine;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.game.Agent;
using I2.Loc;
using UnityEngine.Events;
using Com.Selreria.Game.Service;

namespace Com.Selreria.Game.Action
{
    public class JoinAction : BaseAction
    {
        public JoinAction() :
            base()
        {
        }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);
            
            // Started before the success check, so both successful and failed joins are logged
            // with their status code.
            MasterAgent.Instance.StartCoroutine(LoggingAgent.WebLog(msg.serverStatus));

            if(msg.isSuccess)
            {
                RES_Join vo = msg as RES_Join;

                
                Debug.Log("GameInfo.IS_InviteUser : " + GameInfo.IS_InviteUser);

                // 초대받은 유저중 거절
                if(vo.userList.Count == 1 && GameInfo.IS_InviteUser)
                {
                    // An invited user whose room lists only one entry is sent back to the lobby.
                    // IS_InviteUser is cleared first so that the next join takes the normal path.
                    GameInfo.IS_InviteUser = false;

                    masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby"));
                    return;
                }

                // 전투 신청 참가함
                GameInfo.IS_Join = true;

                // 초대 상태 해제
                GameInfo.IS_InviteUser = false;

                // A room listing fewer than two users is joined but not set up. For example, with
                // a count of 1 and IS_InviteUser false, IS_Join is set to true and the method
                // returns here, leaving roomId, playTime and the profiles untouched until a later
                // response lists two or more users.
                if(vo.userList.Count < 2)
                    return;


                // Room id and play time are stored only after the two-user check, for every game
                // type.
                GameInfo.roomId = vo.roomId;
                GameInfo.playTime = vo.playTime;

                // Json형식으로 1(code1)은 20(status20)을 통신으로 보내는것. VS
                if(vo.gameType== GAME_TYPE.VS)
                {
                    // Only VS advances its agent's game state here; multi-bingo and runaway get no
                    // state change in this handler.
                    oneVsOneGameAgent.GameStateChage(GAME_STATE.JOIN);
                }

                // This block runs for every game type, runaway included. On the profile returned
                // by GetWaitRoomProfile, it stops the inviting animation, closes and ends the
                // friend-invite popup, and turns all buttons off before the profiles are filled.
                WaitRoomProfile waitRoomProfile = GetWaitRoomProfile();
                waitRoomProfile.InvitingAnimation.SetActive(false);
                waitRoomProfile.FriendPopup.GetComponent<InviteFriendPopup>().ClosePopup(false);
                waitRoomProfile.FriendPopup.GetComponent<InviteFriendPopup>().EndInvite();
                waitRoomProfile.AllButtonOFF();
                

                // Join으로 받아온 유저들 중 서버에 보낸 아이디와 같은 아이디의 유저를 찾고 유저들의 정보를 입력
                // vo.gameType이 VS(10)과 같다면 
                if(vo.gameType == GAME_TYPE.VS)
                {
                    // The VS agent's own waiting-room and game profiles are filled below. Its
                    // delayed Invoke calls (ShowCancelButton, WaitForMatching,
                    // WaitRoomAllButtonON) are cancelled first so none fires after the opponent
                    // has arrived; each CancelInvoke is guarded by IsInvoking.
                    WaitRoomProfile waitRoomProfile_2 = oneVsOneGameAgent.waitRoomProfile;
                    OneVsOneProfile oneVsOneProfile = oneVsOneGameAgent.Profile;

                    // 대기방 초대취소 버튼 끄기
                    if (oneVsOneGameAgent.IsInvoking("ShowCancelButton"))
                        oneVsOneGameAgent.CancelInvoke("ShowCancelButton");

                    waitRoomProfile_2.CancelButton.SetActive(false);

                    if(oneVsOneGameAgent.IsInvoking("WaitForMatching"))
                        oneVsOneGameAgent.CancelInvoke("WaitForMatching");

                    if (oneVsOneGameAgent.IsInvoking("WaitRoomAllButtonON"))
                        oneVsOneGameAgent.CancelInvoke("WaitRoomAllButtonON");

                    // The list can hold this user and any number of others. Each non-matching
                    // entry overwrites PlayerInfo and the right-hand widgets, so when there are
                    // several others, the last one listed is what remains.
                    for (int i = 0; i < vo.userList.Count; i++)
                    {
                        if (UserInfo.userId == vo.userList[i].userId)
                        {
                            // 유저의 캐릭터, 닉네임, 금액을 받아온 캐릭터, 닉네임, 금액으로 입력
                            UserInfo.userCharacter = vo.userList[i].userCharacter;
                            UserInfo.userNickname = vo.userList[i].userNickname;
                            UserInfo.userGold = vo.userList[i].userGold;
                            UserInfo.userLevel = vo.userList[i].userLevel;

                            waitRoomProfile_2.UserIdText_L.text = UserInfo.userId.ToString();
                            waitRoomProfile_2.UserNickname_L.text = UserInfo.userNickname;

                            waitRoomProfile_2.UserLevelPrefab_L.SetLevel(false, true);

                            // Character visuals use separate helpers for the waiting room and the
                            // game room, each given the character name from the just-refreshed
                            // UserInfo.
                            Helper.WaitingRoomCharacterSetting(waitRoomProfile_2.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);

                            // Listeners are cleared before adding because joins can repeat on the
                            // same widgets; without this, each join would stack another
                            // ProfileShow handler.
                            waitRoomProfile_2.ProfileButton_L.onClick.RemoveAllListeners();
                            waitRoomProfile_2.ProfileButton_L.onClick.AddListener(() =>
                            {
                                // The lambda reads the static UserInfo.userId when clicked, not
                                // when added, so it shows whatever id is current at that moment;
                                // an id of 0 or less opens nothing.
                                if (UserInfo.userId > 0)
                                    Helper.ProfileShow(UserInfo.userId);
                            });

                            oneVsOneProfile.UserId_L.text = UserInfo.userId.ToString();
                            oneVsOneProfile.UserNickname_L.text = UserInfo.userNickname;
                            oneVsOneProfile.UserLevelPrefab_L.SetLevel(false, true);

                            Helper.GameRoomCharacterSetting(oneVsOneProfile.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);

                            oneVsOneProfile.ProfileCover_L.onClick.RemoveAllListeners();
                            oneVsOneProfile.ProfileCover_L.onClick.AddListener(() =>
                            {
                                if (UserInfo.userId > 0)
                                    Helper.ProfileShow(UserInfo.userId);
                            });
                        }
                        else
                        {
                            // vo의 유저아이디를 PlayerInfo의 유저아이디에 입력
                            // vo의 유저캐릭터를 PlayerInfo의 유저캐릭터에 입력
                            // vo의 유저닉네임을 PlayerInfo의 유저닉네임에 입력
                            // vo의 유저돈을 PlayerInfo의 유저돈에 입력
                            // vo의 유저레벨을 PlayerInfo의 유저레벨에 입력
                            PlayerInfo.userId = vo.userList[i].userId;
                            PlayerInfo.userCharacter = vo.userList[i].userCharacter;
                            PlayerInfo.userNickname = vo.userList[i].userNickname;
                            PlayerInfo.userGold = vo.userList[i].userGold;
                            PlayerInfo.userLevel = vo.userList[i].userLevel;

                            PlayerInfo.userGrade = vo.userList[i].userGrade;
                            PlayerInfo.iconCount = vo.userList[i].iconCount;

                            // 대기방에서 setting
                            waitRoomProfile_2.UserIdText_R.text = PlayerInfo.userId.ToString();
                            waitRoomProfile_2.UserNickname_R.text = PlayerInfo.userNickname;
                            // The opponent's level widget is given grade and icon count from the
                            // response, while the left-hand SetLevel calls receive only the two
                            // flags.
                            waitRoomProfile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount, false, true);

                            Helper.WaitingRoomCharacterSetting(waitRoomProfile_2.Skeleton_Graphic_R, PlayerInfo.userCharacter.characterName);

                            waitRoomProfile_2.ProfileButton_R.onClick.RemoveAllListeners();
                            waitRoomProfile_2.ProfileButton_R.onClick.AddListener(() =>
                            {
                                Helper.ProfileShow(PlayerInfo.userId);
                            });

                            // These two images are hidden only from an opponent entry; the self
                            // entry leaves them as they were.
                            waitRoomProfile_2.NoUserImage.SetActive(false);
                            waitRoomProfile_2.SearchingImage.SetActive(false);

                            // 게임방에서 setting
                            oneVsOneProfile.UserId_R.text = PlayerInfo.userId.ToString();
                            oneVsOneProfile.UserNickname_R.text = PlayerInfo.userNickname;
                            oneVsOneProfile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount, false, true);

                            Helper.GameRoomCharacterSetting(oneVsOneProfile.Skeleton_Graphic_R, PlayerInfo.userCharacter.characterName);

                            oneVsOneProfile.UserInfo_R.SetActive(true);
                            oneVsOneProfile.OUT_Icon.SetActive(false);

                            oneVsOneProfile.ProfileCover_R.onClick.RemoveAllListeners();
                            oneVsOneProfile.ProfileCover_R.onClick.AddListener(() =>
                            {
                                if (PlayerInfo.userId > 0)
                                    Helper.ProfileShow(PlayerInfo.userId);
                            });

                            // Played once per non-matching entry, so the sound repeats if the list
                            // holds more than one other user.
                            masterAgent.audioAgent.PlayAudio("enterUser");
                        }
                    }
                }
                else if(vo.gameType == GAME_TYPE.MultiBingo)
                {
                    

                    // Multi-bingo mirrors the VS path with its own agent and profile. It also
                    // shows gold through Helper.FormatComma, plays the hi animation on both
                    // waiting-room characters, resets PlayerInfo.bingoCount and shows the VS icon.
                    WaitRoomProfile waitRoomProfile_2 = multiBingoGameAgent.waitRoomProfile;
                    MultiBingoProfile multiBingoProfile = multiBingoGameAgent.Profile;

                    if (multiBingoGameAgent.IsInvoking("ShowCancelButton"))
                        multiBingoGameAgent.CancelInvoke("ShowCancelButton");

                    waitRoomProfile_2.CancelButton.SetActive(false);

                    if(multiBingoGameAgent.IsInvoking("WaitForMatching"))
                        multiBingoGameAgent.CancelInvoke("WaitForMatching");

                    if (multiBingoGameAgent.IsInvoking("WaitRoomAllButtonON"))
                        multiBingoGameAgent.CancelInvoke("WaitRoomAllButtonON");

                    for (int i = 0; i < vo.userList.Count; i++)
                    {
                        if (UserInfo.userId == vo.userList[i].userId)
                        {
                            UserInfo.userCharacter = vo.userList[i].userCharacter;
                            UserInfo.userNickname = vo.userList[i].userNickname;
                            UserInfo.userGold = vo.userList[i].userGold;
                            UserInfo.userLevel = vo.userList[i].userLevel;

                            waitRoomProfile_2.UserIdText_L.text = UserInfo.userId.ToString();
                            waitRoomProfile_2.UserNickname_L.text = UserInfo.userNickname;

                            waitRoomProfile_2.UserLevelPrefab_L.SetLevel(false, true);

                            Helper.WaitingRoomCharacterSetting(waitRoomProfile_2.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);

                            multiBingoProfile.UserId_L.text = UserInfo.userId.ToString();
                            multiBingoProfile.UserNickname_L.text = UserInfo.userNickname;
                            multiBingoProfile.UserLevelPrefab_L.SetLevel(false, true);

                            multiBingoProfile.UserGold_L.text = Helper.FormatComma<long>(UserInfo.userGold, 0);

                            Helper.GameRoomCharacterSetting(multiBingoProfile.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);

                            multiBingoProfile.UserInfo_R.SetActive(true);
                            multiBingoProfile.OUT_Icon.SetActive(false);

                            // The left character is animated with Helper.CharacterAnimation, while
                            // the right one uses Helper.PlayerCharacterAnimation; both target the
                            // agent's waiting-room skeletons.
                            Helper.CharacterAnimation(multiBingoGameAgent.waitRoomProfile.Skeleton_Graphic_L, CHARACTER_ANIMATION.hi, false);
                            multiBingoProfile.ProfileCover_L.onClick.RemoveAllListeners();
                            multiBingoProfile.ProfileCover_L.onClick.AddListener(() =>
                            {
                                if (UserInfo.userId > 0)
                                    Helper.ProfileShow(UserInfo.userId);
                            });
                        }
                        else
                        {
                            PlayerInfo.userId = vo.userList[i].userId;
                            PlayerInfo.userCharacter = vo.userList[i].userCharacter;
                            PlayerInfo.userNickname = vo.userList[i].userNickname;
                            PlayerInfo.userGold = vo.userList[i].userGold;
                            PlayerInfo.userLevel = vo.userList[i].userLevel;
                            // The opponent's bingo count restarts at 0 for each room joined.
                            PlayerInfo.bingoCount = 0;

                            PlayerInfo.userGrade = vo.userList[i].userGrade;
                            PlayerInfo.iconCount = vo.userList[i].iconCount;

                            // 대기방에서 setting
                            waitRoomProfile_2.UserIdText_R.text = PlayerInfo.userId.ToString();
                            waitRoomProfile_2.UserNickname_R.text = PlayerInfo.userNickname;
                            waitRoomProfile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount, false, true);

                            Helper.WaitingRoomCharacterSetting(waitRoomProfile_2.Skeleton_Graphic_R, PlayerInfo.userCharacter.characterName);

                            waitRoomProfile_2.NoUserImage.SetActive(false);
                            waitRoomProfile_2.SearchingImage.SetActive(false);

                            // 게임방에서 setting
                            multiBingoProfile.UserId_R.text = PlayerInfo.userId.ToString();
                            multiBingoProfile.UserNickname_R.text = PlayerInfo.userNickname;
                            multiBingoProfile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount, false, true);

                            multiBingoProfile.UserGold_R.text = Helper.FormatComma<long>(PlayerInfo.userGold, 0);

                            Helper.GameRoomCharacterSetting(multiBingoProfile.Skeleton_Graphic_R, PlayerInfo.userCharacter.characterName);

                            multiBingoGameAgent.waitRoomProfile.VS_Icon.SetActive(true);
                            
                            Helper.PlayerCharacterAnimation(multiBingoGameAgent.waitRoomProfile.Skeleton_Graphic_R, CHARACTER_ANIMATION.hi, false);

                            masterAgent.audioAgent.PlayAudio("enterUser");

                            multiBingoProfile.ProfileCover_R.onClick.RemoveAllListeners();
                            multiBingoProfile.ProfileCover_R.onClick.AddListener(() =>
                            {
                                if (PlayerInfo.userId > 0)
                                    Helper.ProfileShow(PlayerInfo.userId);
                            });
                        }
                    }
                    // Enabled after the loop, so the button panel is shown once for the whole
                    // list, whether or not an opponent entry was found.
                    waitRoomProfile_2.ButtonPanel.SetActive(true);
                }
                // vo.gameType이 Runaway(13)와 같다면 
                else if(vo.gameType == GAME_TYPE.Runaway)
                {
                    // 게임 프로필
                    RunAwayProfile runAwayProfile = runAwayGameAgent.Profile;

                    // Runaway fills a single profile, for this user only. Other entries update
                    // PlayerInfo and play the entry sound but change no widgets, and no Invoke
                    // timers are cancelled on this path.
                    for(int i = 0; i < vo.userList.Count; i++)
                    {
                        // 해당 리스트내에 유저의 아이디와 동일 한게 있는지 확인
                        if(UserInfo.userId == vo.userList[i].userId)
                        {
                            // 유저의 캐릭터, 닉네임, 금액을 받아온 캐릭터, 닉네임, 금액으로 입력
                            UserInfo.userCharacter = vo.userList[i].userCharacter;
                            UserInfo.userNickname = vo.userList[i].userNickname;
                            UserInfo.userGold = vo.userList[i].userGold;
                            UserInfo.userLevel = vo.userList[i].userLevel;

                            runAwayProfile.UserIdText.text = UserInfo.userId.ToString();
                            runAwayProfile.UserNicknameText.text = UserInfo.userNickname;
                            runAwayProfile.UserLevel_Prefab.SetLevel(false, true);
                            
                            Helper.GameRoomCharacterSetting(runAwayProfile.Skeleton_Graphic, UserInfo.userCharacter.characterName);

                            runAwayProfile.ProfileCoverButton.onClick.RemoveAllListeners();
                            runAwayProfile.ProfileCoverButton.onClick.AddListener(() =>
                            {
                                if (UserInfo.userId > 0)
                                    Helper.ProfileShow(UserInfo.userId);
                            });
                        }
                        // 다른 플레이어가 들어왔을 때
                        else
                        {
                            PlayerInfo.userId = vo.userList[i].userId;
                            PlayerInfo.userCharacter = vo.userList[i].userCharacter;
                            PlayerInfo.userNickname = vo.userList[i].userNickname;
                            PlayerInfo.userGold = vo.userList[i].userGold;
                            PlayerInfo.userLevel = vo.userList[i].userLevel;
                            PlayerInfo.bingoCount = 0;

                            PlayerInfo.userGrade = vo.userList[i].userGrade;
                            PlayerInfo.iconCount = vo.userList[i].iconCount;

                            // 입장 시 사운드 플레이
                            masterAgent.audioAgent.PlayAudio("enterUser");
                        }

                        
                    }
                }
            }
            
            // Success ends here; the rest handles failed joins.
            if(msg.isSuccess)
                return;

                // Both invite flags are cleared on any failure, so the next join is not treated as
                // an invite.
                GameInfo.IS_InviteGo = false;
                GameInfo.IS_InviteUser = false;
                // The response is cast to RES_Join again because the failure branches need its
                // gameType.
                RES_Join vo2 = msg as RES_Join;

            switch(msg.serverStatus)
            {
                // join.QJOS1=방입장에 성공하였습니다.
                case "QJOS1":
                    // A success status arriving on the failure path takes no action, and QJOS9
                    // likewise falls straight through to break.
                    break;

                // 방 생성 실패
                case "QJOS2":
                case "QJOS8":
                    // QJOS2 and QJOS8 share this branch. For VS or multi-bingo, the game socket is
                    // closed, the cancel-button and matching timers are stopped and matching is
                    // requested again; any other game type only has the socket closed.
                    masterAgent.GameSocketClose();
                    if(vo2.gameType == GAME_TYPE.VS)
                    {
                        if (oneVsOneGameAgent.IsInvoking("ShowCancelButton"))
                            oneVsOneGameAgent.CancelInvoke("ShowCancelButton");

                        oneVsOneGameAgent.waitRoomProfile.CancelButton.SetActive(false);

                        if(oneVsOneGameAgent.IsInvoking("WaitForMatching"))
                            oneVsOneGameAgent.CancelInvoke("WaitForMatching");

                        // Matching is restarted as a coroutine on masterAgent.
                        masterAgent.StartCoroutine(oneVsOneGameAgent.RequestMatching());

                    } 
                    else if(vo2.gameType == GAME_TYPE.MultiBingo)
                    {
                        if (multiBingoGameAgent.IsInvoking("ShowCancelButton"))
                            multiBingoGameAgent.CancelInvoke("ShowCancelButton");

                        multiBingoGameAgent.waitRoomProfile.CancelButton.SetActive(false);

                        if(multiBingoGameAgent.IsInvoking("WaitForMatching"))
                            multiBingoGameAgent.CancelInvoke("WaitForMatching");

                        masterAgent.StartCoroutine(multiBingoGameAgent.RequestMatching());
                    }
                    break;

                case "QJOS4":

                    // 1vs1 대기방으로 이동
                    if(vo2.gameType == GAME_TYPE.VS)
                    {
                        // Is_GotoWaitingRoom is set before REQ_Out is sent, so it is already in
                        // place when the Out reply reaches GameService.Instance.ProcessRun.
                        oneVsOneGameAgent.Is_GotoWaitingRoom = true;
                    } 
                    // 빙고 대기방으로 이동
                    else if(vo2.gameType == GAME_TYPE.MultiBingo)
                    {
                        multiBingoGameAgent.Is_GotoWaitingRoom = true;
                    }

                    // Sent over the game socket; the reply is passed whole to
                    // GameService.Instance.ProcessRun rather than handled here.
                    masterAgent.GameSocketSend(new REQ_Out(), (res2) => {
                        GameService.Instance.ProcessRun(res2);
                    });
                    break;

                case "QJOS9":
                    break;
            }
        }
    }
}
