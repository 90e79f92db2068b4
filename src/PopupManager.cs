/*
 * Opens and closes UI popups through a stack shared on MasterAgent (PopupStack), and keeps the
 * lobby tab buttons, the selection highlight and the background music in step with what is on top.
 * PopupOpen handles the special cases in order: the cached loading panel, switching away from the
 * character tab, reopening the popup already on top, and hiding the previous popup. It then pushes
 * and shows the new popup and logs an analytics event. The PopupClose variants take popups off the
 * stack and undo the lobby highlight; custom and setting clones are destroyed, and other popups
 * are only hidden. OpenCustomPopup builds a message box from a prefab and sends it through
 * PopupOpen. Awake must run before any other method, because each one reads Master.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Com.Selreria.Game.MessageSet;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Lazily filled singleton backing field, shared by every caller of Instance.
    /// </summary>
    static PopupManager instance = null;
    public static PopupManager Instance
    {
        get
        {
            // Outside play mode this returns null, so no GameObject is ever created from editor
            // code.
            if (!Application.isPlaying)
            {
                return null;
            }
            if (instance == null)
            {
                // Reuses a PopupManager already in the scene; only when none is found does it
                // create a new GameObject with the component, whose Awake then runs.
                instance = FindObjectOfType(typeof(PopupManager)) as PopupManager;

            }
            if (instance == null)
            {
                GameObject obj = new GameObject("PopupManager");
                instance = obj.AddComponent(typeof(PopupManager)) as PopupManager;
            }
            return instance;
        }
    }

    /// <summary>
    /// Set in Awake; every stack operation goes through Master.PopupStack and
    /// Master.TempPopupStack.
    /// </summary>
    private MasterAgent Master = null;
    private GameObject CanvasObject = null;
    /// <summary>
    /// The touch blocker is pushed onto the popup stack like a popup, so closing the top entry
    /// removes it as well.
    /// </summary>
    public GameObject TouchBlockObject = null;
    public GameObject SelectRect = null;
    /// <summary>
    /// Indices 0 to 3 are the Friend, Character, Shop and Menu tab buttons, so at least four
    /// entries are required. A Buttons[1] scale other than one is read elsewhere as meaning the
    /// character tab is open.
    /// </summary>
    public Transform[] Buttons = null;
    public LobbyManager Lobby;
    public SettingPopup settingPopup;
    public WebView Web_View = null;
    public GameObject Loading_Panel;
    [HideInInspector]
    public int questIndex = -1;
    /// <summary>
    /// One-shot flag: the next PopupOpen plays the warning sound instead of the normal popup sound
    /// and then resets it.
    /// </summary>
    [HideInInspector]
    public bool isWarning = false;

    /// <summary>
    /// Seconds for each DOTween tab-button scale animation.
    /// </summary>
    float ScaleDuration = 0.15f;

    //팝업 매니저 초기화
    void Awake()
    {
        Master = MasterAgent.Instance;
        // Emptying the shared stack here means the first popup this manager opens starts from an
        // empty stack.
        if (Master.PopupStack != null && Master.PopupStack.Count > 0)
        {
            Master.PopupStack.Clear();
        }
        CanvasObject = GameObject.Find("Canvas");
        // Reuses an existing Loading_Panel under the Canvas, or else instantiates the prefab
        // inactive, so the panel is hidden until it is opened.
        if (Loading_Panel == null)
        {
            if (SelreriaChain.FindChild(CanvasObject, "Loading_Panel") != null)
            {
                Loading_Panel = SelreriaChain.FindChild(CanvasObject, "Loading_Panel").gameObject;
            }
            else
            {
                Loading_Panel = Helper.PrefabLoad("Prefabs/Popup/Loading_Panel", CanvasObject, false);
                Loading_Panel.name = "Loading_Panel";
                Loading_Panel.SetActive(false);
            }
        }
    }


    //팝업을 실행하여 터치 블럭 활성화
    public void TouchBlockEnable()
    {
        // The activeSelf check keeps the blocker from being pushed twice.
        if (!TouchBlockObject.activeSelf)
        {
            TouchBlockObject.SetActive(true);
            Master.PopupStack.Push(TouchBlockObject);
        }
    }

    //파라미터로 받은 팝업을 실행, 스택에 팝업을 적재(같은 팝업이 호출되면 원래 팝업을 닫고 새로운 팝업을 호출)(팝업 호출 시 이전 팝업창 닫기)
    public void PopupOpen(GameObject Popup)
    {
        // In the lobby, with exactly two entries and RankList_Popup on top, Menu_Popup opens
        // without hiding the top popup, so the ranking list stays underneath. Every other case
        // hides the previous popup.
        if(SceneManager.GetActiveScene().name.Equals("Lobby"))
        {
            if(Master.PopupStack.Count.Equals(2))
            {
                if(Master.PopupStack.Peek().name.Equals("RankList_Popup"))
                {
                    if(Popup.name.Equals("Menu_Popup"))
                    {
                        PopupOpen(Popup, false);
                        return;
                    }
                }
            }
        }

        PopupOpen(Popup, true);
    }

    // 파라미터로 받은 팝업을 실행, 스택에 팝업을 적재(같은 팝업이 호출되면 원래 팝업을 닫고 새로운 팝업을 호출)
    public void PopupOpen(GameObject Popup, bool isClose = true)
    {
        // Any object named Loading_Panel is replaced by the cached panel, which is created on
        // demand the same way as in Awake.
        if (Popup.name.Equals("Loading_Panel"))
        {
            if (Loading_Panel == null)
            {
                if (SelreriaChain.FindChild(CanvasObject, "Loading_Panel") != null)
                {
                    Loading_Panel = SelreriaChain.FindChild(CanvasObject, "Loading_Panel").gameObject;
                }
                else
                {
                    Loading_Panel = Helper.PrefabLoad("Prefabs/Popup/Loading_Panel", CanvasObject, false);
                    Loading_Panel.name = "Loading_Panel";
                    Loading_Panel.SetActive(false);
                }
            }

            Popup = Loading_Panel;
        }

        // A loading panel on top is always closed before the new popup is shown. An entry whose
        // object was destroyed compares equal to null in Unity and is simply discarded.
        if (Master.PopupStack.Count > 0 && Master.PopupStack.Peek() != null && Master.PopupStack.Peek().name.StartsWith("Loading_Panel"))
        {
            PopupClose(Master.PopupStack.Peek());
        }
        else if (Master.PopupStack.Count > 0 && Master.PopupStack.Peek() == null)
        {
            Master.PopupStack.Pop();
        }

        bool isCharacterClosed = false;
        // Buttons[1] enlarged means the character tab is open. Opening a tab from there restores
        // the lobby music and pops everything down to Character_Popup, including Character_Popup
        // itself. Requesting Character_Popup again therefore acts as a toggle and returns. Friend
        // or Shop continue with isCharacterClosed set, which skips the two checks below.
        if (Popup.name.Equals("Character_Popup") || Popup.name.Equals("Friend_Popup") || Popup.name.Equals("Shop_Popup"))
        {
            if (!Buttons[1].localScale.Equals(Vector3.one))
            {
                if (UserInfo.isBGM)
                {
                    Master.audioAgent.stopAudio();
                    Master.audioAgent.PlayAudio("lobby_bgm", 1);
                }

                while (!Master.PopupStack.Peek().name.Equals("Character_Popup"))
                {
                    PopupClose();
                }
                PopupClose();

                if (Popup.name.Equals("Character_Popup"))
                {
                    return;
                }
                isCharacterClosed = true;
            }
        }

        // Reopening the popup already on top closes it as a toggle. Quest_Popup returns and stays
        // open instead. Custom popups are exempt because several can stack, and isClose false
        // skips this check entirely.
        if (!isCharacterClosed && isClose && Master.PopupStack.Count > 0 && Master.PopupStack.Peek().name.Equals(Popup.name) && !Popup.name.StartsWith("Custom_Popup"))
        {
            if (!Popup.name.Equals("Quest_Popup"))
            {
                PopupClose();
            }
            return;
        }

        // The previous popup is hidden and popped, unless it is one of the list-style popups that
        // stay underneath. A Character_Popup left directly beneath it is hidden too.
        if (!isCharacterClosed && isClose && Master.PopupStack.Count > 0 && !Master.PopupStack.Peek().name.Equals("SingleList_Popup") && !Master.PopupStack.Peek().name.Equals("Multi_Popup") && !Master.PopupStack.Peek().name.Equals("Ranking_Popup") && !Master.PopupStack.Peek().name.Equals("RunAwayLobbyPopup"))
        {
            Master.PopupStack.Pop().SetActive(false);
            if (Master.PopupStack.Count > 0 && Master.PopupStack.Peek().name.Equals("Character_Popup"))
            {
                Master.PopupStack.Pop().SetActive(false);
            }
        }

        if (isWarning)
        {
            Master.audioAgent.PlayAudio("warningPopup", 1);
        }
        //캐릭터 정보창과 회원 버튼 눌렀을 때 나오는 정보창이 아닐때만 팝업 나타나면 효과음 재생
        else if (Popup.name != "Loading_Panel" && Popup.name != "OtherCharacterInfo")
        {
            Master.audioAgent.PlayAudio("popup", 1);
        }

        // The flag is cleared whether or not it was used, so it affects only this one open.
        isWarning = false;

        if (SceneManager.GetActiveScene().name.Equals("Lobby"))
        {
            // Tab scales are reset unless Character_Popup is on top or the new popup is an overlay
            // (custom, block, level-up, profile or loading) that should leave the tab highlight
            // alone.
            if (Master.PopupStack.Count.Equals(0) || (Master.PopupStack.Count > 0 && Master.PopupStack.Peek().name != "Character_Popup" && Popup.name != "Custom_Popup(Clone)" && Popup.name != "Block_BG" && Popup.name != "Levelup_Panel" && Popup.name != "Profile_Popup" && Popup.name != "Loading_Panel"))
            {
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].localScale = Vector3.one;
                }
            }

            if (Popup.name.Equals("Friend_Popup"))
            {
                // Each tab moves SelectRect to a fixed x under its button (234, 387, 540, 693) and
                // grows that button to 1.3 times its size over ScaleDuration.
                SelectRect.SetActive(true);
                SelectRect.transform.localPosition = new Vector2(234, 65);
                Buttons[0].DOScale(Vector3.one * 1.3f, ScaleDuration);
            }
            else if (Popup.name.Equals("Character_Popup"))
            {
                if (UserInfo.isBGM)
                {
                    Master.audioAgent.stopAudio();
                    Master.audioAgent.PlayAudio("character_bgm", 1);
                    Master.audioAgent.PlayAudio("popup", 1);
                }
                SelectRect.SetActive(true);
                SelectRect.transform.localPosition = new Vector2(387, 65);
                Buttons[1].DOScale(Vector3.one * 1.3f, ScaleDuration);
            }
            else if (Popup.name.Equals("Shop_Popup"))
            {
                SelectRect.SetActive(true);
                SelectRect.transform.localPosition = new Vector2(540, 65);
                Buttons[2].DOScale(Vector3.one * 1.3f, ScaleDuration);
            }
            else if (Popup.name.Equals("Menu_Popup"))
            {
                SelectRect.SetActive(true);
                SelectRect.transform.localPosition = new Vector2(693, 65);
                Buttons[3].DOScale(Vector3.one * 1.3f, ScaleDuration);
            }
            else
            {
                // Any other popup hides the highlight and shrinks only the Menu button.
                SelectRect.SetActive(false);
                Buttons[3].DOScale(Vector3.one, ScaleDuration);
            }
        }

        // The push happens before activation. For Menu_Popup the popup is already the stack top
        // while it stays hidden, until the HTTP reply arrives.
        Master.PopupStack.Push(Popup);

        if (Popup.name.Equals("Menu_Popup"))
        {
            // For example, userId "u1" with language "en" gives "quizlab/u1/en".
            string url = "quizlab/" + UserInfo.userId + "/" + UserInfo.userLanguage;
            MasterAgent.Instance.HttpGetSend<RES_QuizLab>(url, (res, code) => {
                
                // Quiz lab button state changes only on a 200 reply for the current user, but the
                // popup is activated whatever the reply is.
                if (code == 200 && res.userId == UserInfo.userId)
                {
                    if (res.isOpenQuizLab)
                    {
                        Lobby.QuizLabButton_OFF.SetActive(false);
                    }
                    else
                    {
                        Lobby.QuizLabButton_OFF.SetActive(true);
                        Lobby.QuizLab_NotEnoughPointPrefab.Level_Prefab.SetLevel(res.userGrade, res.iconCount, false, true);
                    }
                }
                Popup.SetActive(true);
            }
            );
        }
        else
        {
            Popup.SetActive(true);
        }

        // Analytics events match exact GameObject names, so instantiated "(Clone)" popups log
        // nothing.
        switch (Popup.name)
        {
            case "Menu_Popup":
                Helper.FireBaseEvent("Menu_Join");
                break;
            case "Ranking_Popup":
                Helper.FireBaseEvent("Ranking_Join");
                break;
            case "TutorialList_Popup":
                Helper.FireBaseEvent("TutorialList_Join");
                break;
            case "Friend_Popup":
                Helper.FireBaseEvent("Friend_Join");
                break;
            case "Achievement_Popup":
                Helper.FireBaseEvent("Achievement_Join");
                break;
            case "Shop_Popup":
                Helper.FireBaseEvent("Shop_Join");
                break;
            case "SingleList_Popup":
                Helper.FireBaseEvent("SingleGame_Join");
                break;
            case "QuizLabNotice_Popup":
                Helper.FireBaseEvent("QuizLabNotice");
                break;
            default:
                break;
        }
    }

    //파라미터로 받은 팝업을 실행, 스택에 팝업을 적재(같은 팝업이 호출되면 원래 팝업을 닫고 새로운 팝업을 호출) 서브 팝업 창이므로 팝업을 쌓고 있던 이전 팝업을 닫지 X
    public void SubPopupOpen(GameObject Popup)
    {
        // Passes isClose false, so the popup is stacked above the current one without hiding it.
        PopupOpen(Popup, false);
    }

    //커스텀 팝업 생성
    public void OpenCustomPopup(string content, bool subPopup = true, POPUP_TYPE type = POPUP_TYPE.OK_ONLY, UnityAction action1 = null, UnityAction action2 = null)
    {
        // Re-finds the Canvas if the cached reference is gone. The prefab load below looks the
        // Canvas up again by name.
        if (CanvasObject == null)
        {
            CanvasObject = GameObject.Find("Canvas");
        }

        CustomPopup CustomPopup = Helper.PrefabLoad("Prefabs/Popup/Custom_Popup", GameObject.Find("Canvas"), false).GetComponent<CustomPopup>();
        SelreriaChain.SetParent(CustomPopup.gameObject, GameObject.Find("Canvas"), false);

        // Both button groups start hidden, and the switch below enables only the group for the
        // requested type.
        CustomPopup.OkCloseObject.SetActive(false);
        CustomPopup.YesNoObject.SetActive(false);

        switch (type)
        {
            // OK_ONLY and OK_CLOSE share the OK group, and the close button is shown only for
            // OK_CLOSE. RemoveAllListeners drops runtime listeners left on the prefab before the
            // close-and-sound handlers are added.
            case POPUP_TYPE.OK_ONLY:
            case POPUP_TYPE.OK_CLOSE:
                CustomPopup.OkCloseObject.SetActive(true);
                CustomPopup.CloseButton.gameObject.SetActive(type == POPUP_TYPE.OK_CLOSE);
                CustomPopup.OkButton.onClick.RemoveAllListeners();
                CustomPopup.OkButton.onClick.AddListener(() => { PopupClose(CustomPopup.gameObject); });
                CustomPopup.OkButton.onClick.AddListener(() => { Master.audioAgent.PlayAudio("button", 1); });
                CustomPopup.CloseButton.onClick.RemoveAllListeners();
                CustomPopup.CloseButton.onClick.AddListener(() => { PopupClose(CustomPopup.gameObject); });
                CustomPopup.CloseButton.onClick.AddListener(() => { Master.audioAgent.PlayAudio("button", 1); });
                break;
            case POPUP_TYPE.YES_NO:
                CustomPopup.YesNoObject.SetActive(true);
                CustomPopup.YesButton.onClick.RemoveAllListeners();
                CustomPopup.NoButton.onClick.RemoveAllListeners();
                CustomPopup.YesButton.onClick.AddListener(() => { PopupClose(CustomPopup.gameObject); });
                CustomPopup.YesButton.onClick.AddListener(() => { Master.audioAgent.PlayAudio("yesnoClick", 1); });
                // Pressing No also clears Master.isQuitPopup before closing.
                CustomPopup.NoButton.onClick.AddListener(() => { Master.isQuitPopup = false; });
                CustomPopup.NoButton.onClick.AddListener(() => { PopupClose(CustomPopup.gameObject); });
                CustomPopup.NoButton.onClick.AddListener(() => { Master.audioAgent.PlayAudio("yesnoClick", 1); });
                break;
        }

        CustomPopup.CustomText.text = content;
        // The box height follows the text. For example, a preferredHeight of 120 gives a size of
        // 630 by 350.
        CustomPopup.CustomRect.sizeDelta = new Vector2(630, 230 + CustomPopup.CustomText.preferredHeight);

        // Caller actions are added after the built-in listeners, so they run after the popup has
        // been closed. action1 goes to Yes or OK, and action2 is attached only for YES_NO.
        if (action1 != null)
        {
            if (type.Equals(POPUP_TYPE.YES_NO))
            {
                CustomPopup.YesButton.onClick.AddListener(action1);
            }
            else
            {
                CustomPopup.OkButton.onClick.AddListener(action1);
            }
        }
        if (type.Equals(POPUP_TYPE.YES_NO) && action2 != null)
        {
            CustomPopup.NoButton.onClick.AddListener(action2);
        }

        // subPopup is passed as isClose, so true hides the popup beneath unless that popup is one
        // of the list-style popups that PopupOpen leaves open.
        PopupOpen(CustomPopup.gameObject, subPopup);
    }
    /// <summary>
    /// These CustomPopupOpen overloads all forward to OpenCustomPopup. Only the two that set
    /// isWarning play the warning sound.
    /// </summary>
    public void CustomPopupOpen(string content, bool IsSubPopupClose, POPUP_TYPE type, UnityAction action1, UnityAction action2)
    {
        OpenCustomPopup(content, IsSubPopupClose, type, action1, action2);
    }

    public void CustomPopupOpen(string content, bool IsSubPopupClose, POPUP_TYPE type, UnityAction action1)
    {
        OpenCustomPopup(content, IsSubPopupClose, type, action1, null);
    }

    public void CustomPopupOpen(string content, int line, bool IsSubPopupClose, POPUP_TYPE type, UnityAction action1)
    {
        OpenCustomPopup(content, IsSubPopupClose, type, action1, null);
    }

    public void CustomPopupOpen(string content, bool IsSubPopupClose, POPUP_TYPE type)
    {
        OpenCustomPopup(content, IsSubPopupClose, type, null, null);
    }
    public void CustomPopupOpen(string content, bool subPopup)
    {
        isWarning = true;
        OpenCustomPopup(content, subPopup, POPUP_TYPE.OK_ONLY, null, null);
    }
    public void CustomPopupOpen(string content, int line)
    {
        isWarning = true;
        OpenCustomPopup(content, true, POPUP_TYPE.OK_ONLY, null, null);
    }

    /// <summary>
    /// Same as the OK_ONLY overloads above, but without setting isWarning, so the normal popup
    /// sound plays.
    /// </summary>
    public void CustomPopupOpenNone(string content, int line, bool subPopup)
    {
        OpenCustomPopup(content, subPopup, POPUP_TYPE.OK_ONLY, null, null);
    }

    public void CustomPopupOpenNone(string content, int line)
    {
        OpenCustomPopup(content, true, POPUP_TYPE.OK_ONLY, null, null);
    }

    //파라미터로 받은 팝업을 닫기(서브 팝업이 아닌 경우 이전 팝업도 같이 닫음)
    public void PopupClose(GameObject Popup)
    {
        // A destroyed entry on top is discarded, and the call returns without closing the
        // requested popup.
        if (Master.PopupStack.Count > 0 && Master.PopupStack.Peek() == null)
        {
            Master.PopupStack.Pop();
            return;
        }
        else if (Master.PopupStack.Count > 0)
        {
            // Removes the popup from anywhere in the stack while keeping the order of the others.
            // For stack A,B,C with C on top, closing B moves C to TempPopupStack, pops B and
            // pushes C back, leaving A,C. If the popup is not found, every entry is restored and
            // nothing is closed.
            if (Master.PopupStack.Peek().Equals(Popup))
            {
                Popup = Master.PopupStack.Pop();
            }
            else
            {
                while (Master.PopupStack.Count > 0 && !Master.PopupStack.Peek().Equals(Popup))
                {
                    Master.TempPopupStack.Push(Master.PopupStack.Pop());
                }
                if (Master.PopupStack.Count > 0 && Master.PopupStack.Peek().Equals(Popup))
                {
                    Popup = Master.PopupStack.Pop();
                }
                else
                {
                    Popup = null;
                }

                while (Master.TempPopupStack.Count > 0)
                {
                    Master.PopupStack.Push(Master.TempPopupStack.Pop());
                }
            }
        }
        // With an empty stack, Popup is unchanged at this point, so it is still hidden or
        // destroyed below.
        if (Popup == null)
        {
            return;
        }
        if (SceneManager.GetActiveScene().name.Equals("Lobby"))
        {
            if (Popup.name.Equals("Setting_Popup"))
            {
                // Setting_Popup gets its own Close before the tab cleanup.
                settingPopup.Close();
            }
            if (Popup.name.Equals("Friend_Popup"))
            {
                SelectRect.SetActive(false);
                Buttons[0].DOScale(Vector3.one, ScaleDuration);
            }
            else if (Popup.name.Equals("Character_Popup"))
            {
                if (UserInfo.isBGM)
                {
                    Master.audioAgent.stopAudio();
                    Master.audioAgent.PlayAudio("lobby_bgm", 1);
                }
                SelectRect.SetActive(false);
                Buttons[1].DOScale(Vector3.one, ScaleDuration);
            }
            else if (Popup.name.Equals("Shop_Popup"))
            {
                SelectRect.SetActive(false);
                Buttons[2].DOScale(Vector3.one, ScaleDuration);
            }
            else if (Master.PopupStack.Count.Equals(0) || Popup.name.Equals("Menu_Popup"))
            {
                SelectRect.SetActive(false);
                Buttons[3].DOScale(Vector3.one, ScaleDuration);
            }
        }
        // Custom and setting clones are created on each use and are destroyed; every other popup
        // is only deactivated so it can be reused.
        if (Popup.name.StartsWith("Custom_Popup") || Popup.name.StartsWith("Setting_Popup(Clone)"))
        {
            Destroy(Popup);
        }
        else
        {
            Popup.SetActive(false);
        }
    }

    //현재 창 닫기
    public void PopupClose()
    {
        // An empty stack makes this a no-op.
        if (Master.PopupStack.Count < 1)
        {
            return;
        }

        GameObject Popup = Master.PopupStack.Pop();

        // Notice_Popup is popped, but its closing is handed to the WebView, and the method returns
        // without deactivating it.
        if (Popup.name.Equals("Notice_Popup") && Web_View != null)
        {
            Web_View.ViewClose();
            return;
        }

        // Closing the friend search refreshes the friend list beneath it.
        if(Popup.name.StartsWith("FindFriend_Popup") && Master.PopupStack.Peek().name.Equals("Friend_Popup"))
        {
            Master.PopupStack.Peek().GetComponent<FriendPopup>().ListRefresh();
        }

        if (SceneManager.GetActiveScene().name.Equals("Lobby"))
        {
            if (Popup.name.Equals("Friend_Popup"))
            {
                SelectRect.SetActive(false);
                Buttons[0].DOScale(Vector3.one, ScaleDuration);
            }
            else if (Popup.name.Equals("Character_Popup"))
            {
                if (UserInfo.isBGM)
                {
                    Master.audioAgent.stopAudio();
                    Master.audioAgent.PlayAudio("lobby_bgm", 1);
                }
                SelectRect.SetActive(false);
                Buttons[1].DOScale(Vector3.one, ScaleDuration);
            }
            else if (Popup.name.Equals("Shop_Popup"))
            {
                SelectRect.SetActive(false);
                Buttons[2].DOScale(Vector3.one, ScaleDuration);
            }
            else if (Master.PopupStack.Count.Equals(0) || Popup.name.Equals("Menu_Popup"))
            {
                SelectRect.SetActive(false);
                Buttons[3].DOScale(Vector3.one, ScaleDuration);
            }
        }
        else if (Popup.name.Equals("Profile_Popup(Clone)"))
        {
            Destroy(Popup);
            return;
        }

        if (Popup.name.StartsWith("Custom_Popup") || Popup.name.StartsWith("Setting_Popup(Clone)"))
        {
            Destroy(Popup);
        }
        else
        {
            Popup.SetActive(false);
        }
    }

    //팝업 스택의 모든 팝업 닫기
    public void PopupClear()
    {
        // The loop count is fixed at the start, so each entry is popped exactly once. Only exact
        // custom clones are destroyed; the rest are hidden.
        for (int i = Master.PopupStack.Count; i > 0; i--)
        {
            if (Master.PopupStack.Peek().name.StartsWith("Custom_Popup(Clone)"))
            {
                Destroy(Master.PopupStack.Pop());
            }
            else
            {
                Master.PopupStack.Pop().SetActive(false);
            }
        }
    }

    //Home 버튼 클릭
    public void HomeButtonClick()
    {
        // Clears the stack, then restores the lobby music if the character tab was enlarged. The
        // scale check still works after PopupClear because that method leaves the button scales
        // untouched. It then refreshes the lobby user info and resets all four tab buttons.
        ButtonSoundPlay();
        PopupClear();
        if (SceneManager.GetActiveScene().name.Equals("Lobby"))
        {
            if (UserInfo.isBGM)
            {
                if (!Buttons[1].localScale.Equals(Vector3.one))
                {
                    Master.audioAgent.stopAudio();
                    Master.audioAgent.PlayAudio("lobby_bgm", 1);
                }
            }

            Lobby.GetUserInfoRefresh();

            SelectRect.SetActive(false);
            Buttons[0].DOScale(Vector3.one, ScaleDuration);
            Buttons[1].DOScale(Vector3.one, ScaleDuration);
            Buttons[2].DOScale(Vector3.one, ScaleDuration);
            Buttons[3].DOScale(Vector3.one, ScaleDuration);
        }
    }

    //종료 버튼 클릭, 어플리케이션 종료
    public void QuitButtonClick()
    {
        // A coroutine is used so the quit can wait 0.5 s after the "Quit" event is logged.
        StartCoroutine(ApplicationQuit());
    }

    //어플리케이션 종료
    IEnumerator ApplicationQuit()
    {
        Helper.FireBaseEvent("Quit");
        yield return new WaitForSeconds(0.5f);
        Application.Quit();
    }

    //버튼 클릭 효과음 재생
    public void ButtonSoundPlay()
    {
        // Forwards to MasterAgent, which plays the button click sound.
        Master.ButtonSoundPlay();
    }

    public void PlaySound(string sound)
    {
        // Forwards the sound name to MasterAgent.PlaySound.
        Master.PlaySound(sound);
    }
}
