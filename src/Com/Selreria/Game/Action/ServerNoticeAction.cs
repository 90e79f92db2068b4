/*
 * Routes notification messages in any scene except Login. SERVERNOTICE messages are queued on
 * MasterAgent, and a ServerNotice prefab is created only when no such object exists and this
 * notice is the only one queued. In the Lobby, MESSAGE, FRIEND_REQUEST and GIFT light the matching
 * new-item marker, and they refresh or flag the related popup when it is on top of the popup
 * stack. Other notification types are ignored.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.Action
{
    public class ServerNoticeAction : BaseAction
    {
        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);
            if (msg.isSuccess == false) return;
            RES_ServerNotice res = (RES_ServerNotice)msg;

            if (SceneManager.GetActiveScene().name.Equals("Login") == false)
            {
                if (res.notificationType.Equals("SERVERNOTICE"))//서버점검 공지
                {
                    MasterAgent.Instance.ServerNoticeQueue.Enqueue(res);
                    // For example, a notice arriving while another is still queued makes Count 2,
                    // so no second ServerNotice object is created for it.
                    if (GameObject.Find("ServerNotice") == null && MasterAgent.Instance.ServerNoticeQueue.Count == 1)
                    {
                        GameObject server = Helper.PrefabLoad("Prefabs/ServerNotice", GameObject.Find("UI"));
                        server.name = "ServerNotice";
                    }
                } else
                {
                    if (SceneManager.GetActiveScene().name.Equals("Lobby"))
                    {
                        if (res.notificationType.Equals("MESSAGE"))
                        {
                            //New 표시
                            PopupManager.Instance.Lobby.NewObject[(int)MenuUI.NewMessage].SetActive(true);
                            // When the message popup is on top of the stack, tab 0 reloads its
                            // list with ListTap(0). Any higher tab only shows the first alarm
                            // marker.
                            if (MasterAgent.Instance.PopupStack.Count > 0)//팝업이 스택에 1개 이상 쌓여있을 경우
                            {
                                if (MasterAgent.Instance.PopupStack.Peek().name == "Message_Popup")
                                {
                                    if (MasterAgent.Instance.PopupStack.Peek().GetComponent<MessagePopup>().TapPage == 0)
                                    {
                                        MasterAgent.Instance.PopupStack.Peek().GetComponent<MessagePopup>().ListTap(0);
                                    }
                                    else if (MasterAgent.Instance.PopupStack.Peek().GetComponent<MessagePopup>().TapPage > 0)
                                    {
                                        MasterAgent.Instance.PopupStack.Peek().GetComponent<MessagePopup>().AlramObject[0].SetActive(true);
                                    }
                                }
                            }
                        }
                        else if (res.notificationType.Equals("FRIEND_REQUEST"))
                        {
                            //New 표시
                            PopupManager.Instance.Lobby.NewObject[(int)MenuUI.NewFriend].SetActive(true);
                            // With the friend popup on top, tab 0 shows the second alarm marker
                            // and tab 1 reloads its list. When the friend popup is not on top,
                            // both markers are set.
                            if (MasterAgent.Instance.PopupStack.Count > 0 && MasterAgent.Instance.PopupStack.Peek().name == "Friend_Popup")
                            {
                                if (PopupManager.Instance.Lobby.Friend_Popup.GetTapPage() == 0)
                                {
                                    PopupManager.Instance.Lobby.Friend_Popup.AlramObject[1].SetActive(true);
                                }
                                else if (PopupManager.Instance.Lobby.Friend_Popup.GetTapPage() == 1)
                                {
                                    PopupManager.Instance.Lobby.Friend_Popup.ListTap(1);
                                }
                            }
                            else
                            {
                                PopupManager.Instance.Lobby.Friend_Popup.AlramObject[0].SetActive(true);
                                PopupManager.Instance.Lobby.Friend_Popup.AlramObject[1].SetActive(true);
                            }
                        }
                        else if (res.notificationType.Equals("GIFT"))
                        {
                            //New 표시
                            PopupManager.Instance.Lobby.NewObject[(int)MenuUI.NewGift].SetActive(true);
                            // The gift list is requested again only when the gift popup is on top
                            // of the stack; otherwise only the marker is set.
                            if (MasterAgent.Instance.PopupStack.Count > 0)//팝업이 스택에 1개 이상 쌓여있을 경우
                            {
                                if(MasterAgent.Instance.PopupStack.Peek().name == "Gift_Popup")
                                {
                                    MasterAgent.Instance.PopupStack.Peek().GetComponent<GiftPopup>().Request_GiftList();
                                }
                            }
                        }
                    }
                }   
            }
        }
    }
}
