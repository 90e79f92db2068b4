/*
 * Manages the friend invite popup by loading invitable friends from the server into a pooled list
 * of FriendItem rows. It tracks the friends with a pending invite in
 * GameInfo.InvitingFriendIdList. The popup is not hidden by deactivation; ShowPopup and ClosePopup
 * move it between x 0 and x 1300, so its state survives while it is off screen. AddInviteUserCount
 * and MinusInviteUserCount keep that id set and the VS or MultiBingo agent's start button in step,
 * and removing the last pending invite leaves the game room.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Support;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 친구 초대 팝업을 처리하는 스크립트 입니다.
/// </summary>
public class InviteFriendPopup : MonoBehaviour
{
    #region Variable

    /// <summary>
    /// 팝업 오브젝트
    /// </summary>
    public GameObject PopupObject;

    /// <summary>
    /// 친구 목록이 없을 때 표시되는 텍스트
    /// </summary>
    public Text NoFriendText;

    /// <summary>
    /// 친구 목록을 스크롤할 수 있는 스크롤 영역
    /// </summary>
    public ScrollRect Scroll;

    /// <summary>
    /// 스크롤바
    /// </summary>
    public Scrollbar ScrollBar;

    /// <summary>
    /// 그림자 오브젝트
    /// </summary>
    public GameObject ShadowObject;

    /// <summary>
    /// 친구 목록을 표시할 때 사용되는 Transform
    /// </summary>
    public Transform ListTransform;

    /// <summary>
    /// 초대할 친구 목록
    /// </summary>
    public GameObject[] FriendItemList;

    /// <summary>
    /// 친구 목록에 표시될 각각의 친구 아이템
    /// </summary>
    public GameObject FriendItem;

    /// <summary>
    /// Normalized scroll position below which the shadow hides, set to 1 / (friend count - 1), so 5
    /// friends give 0.25. It is zero until a list has loaded, which keeps Update from changing the
    /// shadow.
    /// </summary>
    private float ListHeight;
    #endregion

    /// <summary>
    /// 초기화 및 텍스트 설정
    /// </summary>
    private void Start()
    {
        NoFriendText.text = ScriptLocalization.Get("friend.notFirendList");
        NoFriendText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 리스트 높이에 따라 그림자 표시 여부 처리
    /// </summary>
    private void Update()
    {
        // The shadow follows the scroll only once a list is loaded and the scrollbar is shown;
        // otherwise the state set in InitInviteList stays.
        if (ListHeight > 0 && ScrollBar.gameObject.activeSelf)
        {
            // verticalNormalizedPosition is 1 at the top and 0 at the bottom, so with 0.25 the
            // shadow shows until the view is scrolled into the last quarter.
            ShadowObject.SetActive(Scroll.verticalNormalizedPosition > ListHeight);
        }
    }

    /// <summary>
    /// 친구 목록을 초기화하는 함수
    /// </summary>
    public void InitInviteList(bool isShow = false)
    {
        string url = string.Format("invite/list/{0}", UserInfo.userId);

        MasterAgent.Instance.HttpGetSend<RES_InviteList>(url, (res, code) =>
        {
            if (code == 200 && res.userId == UserInfo.userId)
            {
                switch (res.result)
                {
                    case "OK":
                        MasterAgent.Instance.VitaminCheck();

                        // 초기화
                        NoFriendText.gameObject.SetActive(false);
                        // Every pooled row is hidden first, so rows left over from a longer
                        // earlier list do not stay visible.
                        foreach (GameObject obj in FriendItemList)
                        {
                            obj.SetActive(false);
                        }

                        // An empty list shows only the no-friend text and returns early, still
                        // moving the popup into view when isShow is set.
                        if (res.inviteList.Count <= 0)
                        {
                            NoFriendText.gameObject.SetActive(true);
                            ShadowObject.SetActive(false);

                            if (isShow)
                                ShowPopup();

                            return;
                        }
                        else if (res.inviteList.Count > 6)
                        {
                            ShadowObject.SetActive(true);
                        }
                        else
                        {
                            ShadowObject.SetActive(false);
                        }

                        // 리스트 표시
                        for (int i = 0; i < res.inviteList.Count; i++)
                        {
                            // The pool grows one slot at a time. Each entry beyond the existing
                            // rows gets a new FriendItem instance, which is parented under
                            // ListTransform and appended to FriendItemList so that later calls
                            // reuse it.
                            if (i >= FriendItemList.Length)
                            {
                                GameObject item = Instantiate(FriendItem);
                                item.localScale(Vector3.one);
                                item.SetParent(ListTransform);
                                System.Array.Resize(ref FriendItemList, i + 1);
                                FriendItemList[i] = item;
                                item.GetComponent<FriendItem>().SetFriendItem(res.inviteList[i]);
                            }
                            else
                            {
                                FriendItemList[i].GetComponent<FriendItem>().SetFriendItem(res.inviteList[i]);
                            }
                        }

                        // This is float division, so a single friend gives 1 / 0, which is
                        // positive infinity, and the shadow check in Update is then never true.
                        ListHeight = 1 / (float)(res.inviteList.Count - 1);

                        if (isShow)
                            ShowPopup();
                            
                        break;

                    case "NOT_ENOUGH_VITAMIN":

                        // Asks whether to go to the shop. Yes sets isGoVitaminShop and leaves the
                        // room, either through a REQ_Out socket message when a game socket is
                        // open, or else by clearing PlayerInfo, stopping a VS game and loading the
                        // Lobby. No takes the same offline path without setting the shop flag.
                        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO, () =>
                        {
                            MasterAgent.Instance.isGoVitaminShop = true;

                            if (MasterAgent.Instance.IS_GameSocket() == true)
                            {
                                MasterAgent.Instance.GameSocketSend(new REQ_Out(), (socketRes) =>
                                {
                                    GameService.Instance.ProcessRun(socketRes);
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

                        }, () =>
                        {
                            PlayerInfo.Clear();

                            if (Helper.GetGameType() == GAME_TYPE.VS)
                            {
                                OneVsOneGameAgent.Instance.VsGameStop(true);
                            }

                            MasterAgent.Instance.StartCoroutine(Helper.GoToMoveScene("Lobby", true));
                        });

                        break;

                    default:

                        break;
                }
            }
        });
    }

    /// <summary>
    /// 친구 초대를 종료하는 함수
    /// </summary>
    public void EndInvite()
    {
        // Clears every pending invite and tells each pooled row, shown or hidden, to end its
        // invite state.
        GameInfo.InvitingFriendIdList.Clear();
        foreach (GameObject obj in FriendItemList)
        {
            obj.GetComponent<FriendItem>().EndSendInvite(true);
        }
    }

    /// <summary>
    /// 친구 초대 팝업을 여는 함수
    /// </summary>
    public void OpenPopup()
    {
        // On first opening, the popup is activated off screen at x 1300 with an empty invite set,
        // and InitInviteList(true) moves it into view once the list arrives.
        if (gameObject.activeInHierarchy == false)
        {
            GameInfo.InvitingFriendIdList.Clear();
            NoFriendText.gameObject.SetActive(false);
            gameObject.rectTransform().anchoredPosition = new Vector2(1300, 0);
            gameObject.SetActive(true);
            InitInviteList(true);
        }
        else
        {
            // If the popup is already active and no invites are pending, the list is reloaded
            // before showing. With invites pending, the rows are kept as they are and the popup
            // just moves back into view.
            if (GameInfo.InvitingFriendIdList.Count <= 0)
            {
                InitInviteList(true);
            }
            else
            {
                ShowPopup();
            }
        }
    }

    /// <summary>
    /// 팝업 창을 보여주는 함수
    /// </summary>
    public void ShowPopup()
    {
        gameObject.rectTransform().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// 팝업 창을 닫는 함수
    /// </summary>
    public void ClosePopup(bool isPressCloseButton = false)
    {
        // Only the close button with no pending invites calls StartMoveToLoginScene on the current
        // game type's agent. Closing while invites are pending just moves the popup off screen.
        if (isPressCloseButton && GameInfo.InvitingFriendIdList.Count <= 0)
        {
            switch (Helper.GetGameType())
            {
                case GAME_TYPE.VS:
                    OneVsOneGameAgent.Instance.StartMoveToLoginScene();
                    break;

                case GAME_TYPE.MultiBingo:
                    MultiBingoGameAgent.Instance.StartMoveToLoginScene();
                    break;
                    
                default:

                    break;
            }
        }
            

        MasterAgent.Instance.audioAgent.PlayAudio("popup");

        // Moving off screen instead of deactivating keeps the object active, so a later OpenPopup
        // takes its already-active branch.
        gameObject.rectTransform().anchoredPosition = new Vector2(1300, 0);
    }

    /// <summary>
    /// 초대한 사용자 수를 증가시키는 함수
    /// </summary>
    public void AddInviteUserCount(long friendId)
    {
        // Contains keeps the id set free of duplicates. The agent's InvitingStartButton is still
        // called on every add, repeated ids included.
        if (GameInfo.InvitingFriendIdList.Contains(friendId) == false)
            GameInfo.InvitingFriendIdList.Add(friendId);

        switch (Helper.GetGameType())
        {
            case GAME_TYPE.VS:
                OneVsOneGameAgent.Instance.InvitingStartButton();
                break;

            case GAME_TYPE.MultiBingo:
                MultiBingoGameAgent.Instance.InvitingStartButton();
                break;

            default:

                break;
        }
    }

    /// <summary>
    /// 초대한 사용자 수를 감소시키는 함수
    /// </summary>
    public void MinusInviteUserCount(long friendId)
    {
        if (GameInfo.InvitingFriendIdList.Contains(friendId))
            GameInfo.InvitingFriendIdList.Remove(friendId);

        // When no invites remain, the agent's start button is reset and Is_GotoWaitingRoom is set.
        // The room is then left by a REQ_Out socket message whose reply GameService processes, or,
        // without a socket, by stopping a VS game.
        if (GameInfo.InvitingFriendIdList.Count <= 0)
        {
            GameInfo.InvitingFriendIdList.Clear();

            switch (Helper.GetGameType())
            {
                case GAME_TYPE.VS:
                    OneVsOneGameAgent.Instance.InvitingEndStartButton();
                    OneVsOneGameAgent.Instance.Is_GotoWaitingRoom = true;
                    break;

                case GAME_TYPE.MultiBingo:
                    MultiBingoGameAgent.Instance.InvitingEndStartButton();
                    MultiBingoGameAgent.Instance.Is_GotoWaitingRoom = true;
                    break;

                default:
                    break;
            }

            if (MasterAgent.Instance.IS_GameSocket() == true)
            {
                MasterAgent.Instance.GameSocketSend(new REQ_Out(), (res) =>
                {
                    GameService.Instance.ProcessRun(res);
                });
            }
            else
            {
                if (Helper.GetGameType() == GAME_TYPE.VS)
                {
                    OneVsOneGameAgent.Instance.VsGameStop(true);
                }
            }
        }
    }
}
