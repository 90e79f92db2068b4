/*
 * Drives one friend row in a scrolling invite list. SetFriendItem fills the row from an InviteInfo
 * and wires its buttons: online friends get the invite request at once, while offline friends see
 * a confirmation popup first. A successful request puts the row into inviting mode, registers the
 * user with InviteFriendPop, and runs a 60 s countdown plus an animated label. EndSendInvite
 * reverts the row and, unless it is called from OnDisable, removes the user from the popup's
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Support;



public class FriendItem : OneP.InfinityScrollView.InfinityBaseItem
{
    public InviteFriendPopup InviteFriendPop;

    public Button ProfileAreaButton;

    public Image CharacterImage;

    public Text UserIdText;
    public LevelPrefab UserLevelPrefab;
    public Text UserNickname;
    public Text OnlineText;

    public Button InviteButton_ON;
    public GameObject InviteButton_OFF;
    public Text InviteButton_OFF_Text;
    public Text InviteButton_OFF_Count;

    public Sprite OnlineBG_Sprite;
    public Sprite OfflineBG_Sprite;

    public Color LevelColor;
    public Color NicknameColor;
    public Color OnlineColor;
    public Color OfflineColor;

    [HideInInspector]
    public long UserId;

    /// <summary>
    /// Handle from SetInvitingMode; EndSendInvite stops the countdown through it.
    /// </summary>
    private Coroutine countAnimaition;

    private Coroutine textAnimation;

    /// <summary>
    /// Countdown length in seconds, which is also the number shown on the reset label.
    /// </summary>
    private int WaitingTime = 60;

    private void OnDisable()
    {
        // Passing true reverts the row without calling MinusInviteUserCount, so disabling a row
        // leaves the popup's invite count as it is.
        EndSendInvite(true);
    }

    public void SetFriendItem(InviteInfo data)
    {
        UserIdText.text = data.userId.ToString();
        UserId = data.userId;

        UserLevelPrefab.SetLevel(data.userGrade, data.iconCount, false, true);
        UserNickname.text = data.userNickname;

        Helper.CharacterLoad(CharacterImage, data.userCharacter.characterName);
        Helper.CharacterImageRePosition(CharacterImage, data.userCharacter.characterName);

        // Clearing listeners first keeps repeated fills of the same row from stacking handlers;
        // the delegate captures data, so the button opens this fill's user.
        ProfileAreaButton.onClick.RemoveAllListeners();
        ProfileAreaButton.onClick.AddListener(
            delegate ()
            {
                Helper.ProfileShow(data.userId);
            });

        // The online flag picks the colours and background, and also which handler the invite
        // button gets: SendInviteButton directly, or SendPush with its confirmation.
        if (data.isOnline)
        {
            OnlineText.text = "Online";
            OnlineText.color = OnlineColor;
            UserNickname.color = NicknameColor;

            GetComponent<Image>().sprite = OnlineBG_Sprite;

            InviteButton_ON.onClick.RemoveAllListeners();
            InviteButton_ON.onClick.AddListener(delegate () { SendInviteButton(); });            
        }
        else
        {
            OnlineText.text = "Offline";
            OnlineText.color = OfflineColor;
            UserNickname.color = OfflineColor;
            UserLevelPrefab.SetGray();

            GetComponent<Image>().sprite = OfflineBG_Sprite;

            InviteButton_ON.onClick.RemoveAllListeners();
            InviteButton_ON.onClick.AddListener(delegate () { SendPush(); });
        }

        // Every fill starts in the idle state, with the invite button live, the inviting panel
        // hidden, and the label and count at their initial values.
        InviteButton_ON.interactable = true;
        InviteButton_ON.gameObject.SetActive(true);
        InviteButton_OFF.SetActive(false);

        InviteButton_OFF_Text.text = "Inviting";
        InviteButton_OFF_Count.text = WaitingTime.ToString();

        gameObject.SetActive(true);
    }

    private void SendInviteButton()
    {
        // Blocks repeat taps while the request is in flight.
        InviteButton_ON.interactable = false;

        REQ_InviteFriend tReq = new REQ_InviteFriend();
        tReq.friendId = UserId;

        // The path carries the local user id, the friend's id and the request's gameType.
        string tUrl = string.Format("invite/{0}/{1}/{2}", UserInfo.userId, UserId, tReq.gameType);
        MasterAgent.Instance.HttpPutSend<RES_InviteFriend>(tUrl, delegate (RES_InviteFriend res, int code)
        {
            // Only status 200 is handled, and the result string then picks the branch.
            if (code == 200)
            {
                if (res.result == "OK")
                {
                    MasterAgent.Instance.VitaminCheck();

                    // With no game socket open, the response's room and socket address are stored
                    // in GameInfo and a connection is made. Once connected, a join request for the
                    // response's serverId is sent, tagged VS or MultiBingo from the current game
                    // type, and replies go to GameService.ProcessRun.
                    if (MasterAgent.Instance.IS_GameSocket() == false)
                    {
                        GameInfo.roomId = res.roomId;
                        GameInfo.gameSocketUrl = res.gameSocketUrl;
                        MasterAgent.Instance.GameSocketConnect(GameInfo.gameSocketUrl, UserInfo.accessToken, delegate ()
                        {
                            MasterAgent.Instance.Log("게임 소켓 연결 성공");
                            REQ_Join reuqest = new REQ_Join(res.serverId);
                            if (Helper.GetGameType() == GAME_TYPE.VS)
                            {
                                reuqest.gameType = GAME_TYPE.VS;
                            }
                            else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
                            {
                                reuqest.gameType = GAME_TYPE.MultiBingo;
                            }
                            MasterAgent.Instance.GameSocketSend(reuqest, delegate (string response)
                            {
                                GameService.Instance.ProcessRun(response);
                            });
                        });
                    }
                    // Runs right after the connect call is issued, without waiting for the
                    // connection, and also when a socket was already open.
                    SetInvitingMode();
                }
                else if (res.result == "NOT_FOUND_USER")
                {
                    PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.nicknameCheck"), false);
                }
                else if (res.result == "NOT_ENOUGH_VITAMIN")
                {
                    // Yes marks the vitamin shop as the destination and either leaves the room
                    // over the open socket or, with no socket, clears PlayerInfo, stops a VS game
                    // and loads Lobby. No does the same clearing and Lobby load without the shop
                    // flag.
                    PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO, delegate ()
                    {
                        MasterAgent.Instance.isGoVitaminShop = true;

                        if (MasterAgent.Instance.IS_GameSocket())
                        {
                            MasterAgent.Instance.GameSocketSend(new REQ_Out(), delegate (string res2)
                            {
                                GameService.Instance.ProcessRun(res2);
                            });
                        }
                        else
                        {
                            PlayerInfo.Clear();
                            if (Helper.GetGameType() == GAME_TYPE.VS)
                            {
                                OneVsOneGameAgent.Instance.VsGameStop(true);
                            }

                            MasterAgent.Instance.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
                        }
                    }, delegate ()
                    {
                        PlayerInfo.Clear();
                        if (Helper.GetGameType() == GAME_TYPE.VS)
                        {
                            OneVsOneGameAgent.Instance.VsGameStop(true);
                        }

                        MasterAgent.Instance.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
                    });
                }
                else
                {
                    // Any other result re-enables the button so the user can retry.
                    InviteButton_ON.interactable = true;
                }
            }
        });
    }

    private void SendPush()
    {
        // The button stays disabled while the popup is open; Yes hands over to SendInviteButton,
        // and No re-enables the button.
        InviteButton_ON.interactable = false;
        PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("invite.push"), false, POPUP_TYPE.YES_NO, delegate ()
        {
            SendInviteButton();
        }, delegate ()
        {
            InviteButton_ON.interactable = true;
        });
    }

    private void SetInvitingMode()
    {
        // The popup counts this user here; EndSendInvite undoes it with MinusInviteUserCount.
        InviteFriendPop.AddInviteUserCount(UserId);

        InviteButton_ON.gameObject.SetActive(false);
        InviteButton_OFF.SetActive(true);

        countAnimaition = StartCoroutine(CountAnimation());
        textAnimation = StartCoroutine(TextAnimation());
    }

    private IEnumerator CountAnimation()
    {
        int count = WaitingTime;

        // Shows 60, 59, and so on down to 1, one second apart. On the pass where count is 0, 60 s
        // after start, it calls EndSendInvite, which restores the idle button.
        while (count >= 0)
        {
            if (count == 0)
            {
                EndSendInvite();
                yield return null;
            }

            InviteButton_OFF_Count.text = count.ToString();
            count--;

            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator TextAnimation()
    {
        // Adds one dot every 0.5 s up to three, then starts over, a 2 s cycle.
        while (true)
        {
            InviteButton_OFF_Text.text = "Inviting";
            yield return new WaitForSeconds(0.5f);
            InviteButton_OFF_Text.text = "Inviting.";
            yield return new WaitForSeconds(0.5f);
            InviteButton_OFF_Text.text = "Inviting..";
            yield return new WaitForSeconds(0.5f);
            InviteButton_OFF_Text.text = "Inviting...";
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// inviting 시간이 다 되었거나, 상대방이 거절했을 때
    /// </summary>
    public void EndSendInvite(bool isOnDisable = false)
    {
        // Stopping both coroutines first keeps a running countdown or label loop from overwriting
        // the reset text below.
        if (countAnimaition != null)
        {
            StopCoroutine(countAnimaition);
        }

        if (textAnimation != null)
        {
            StopCoroutine(textAnimation);
            textAnimation = null;
        }

        InviteButton_OFF.SetActive(false);

        InviteButton_OFF_Text.text = "Inviting";
        InviteButton_OFF_Count.text = WaitingTime.ToString();

        InviteButton_ON.gameObject.SetActive(true);
        InviteButton_ON.interactable = true;

        // This decrement pairs with AddInviteUserCount in SetInvitingMode.
        if(isOnDisable == false)
        {
            InviteFriendPop.MinusInviteUserCount(UserId);
        }
    }
}
