/*
 * Runs a settings popup that loads the user's toggles and language from the server, shows them as
 * ON/OFF switches, and posts them back when it closes. Opening the popup adjusts which sign-in
 * buttons are visible for the current platform and then requests the settings; the popup is shown
 * only after that request succeeds. The UserInfo values are the shared state: ButtonClick flips
 * one flag and redraws its switch, the language pickers write userLanguage, and Close saves all of
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;

public class SettingPopup : MonoBehaviour
{
    private MasterAgent Master;

    public PopupManager Popup;

    public RectTransform SettingRect;
    /// <summary>
    /// Anchored positions for a switch knob in its ON and OFF states; the Fb pair is used instead
    /// for slot 4 on desktop players.
    /// </summary>
    private Vector2 OnVector = new Vector2(-50f, 1f);
    private Vector2 OffVector = new Vector2(50f, 1f);
    private Vector2 FbOnVec = new Vector2(-60f, 1f);
    private Vector2 FbOffVec = new Vector2(60f, 1f);

    /// <summary>
    /// ButtonRect and ButtonText are indexed by ButtonClick's cases: 0 FX, 1 BGM, 2 push, 3 invite;
    /// on Windows and macOS players the invite switch is drawn at slot 4.
    /// </summary>
    public RectTransform[] ButtonRect;
    public Text[] ButtonText;
    public Text FacebookText, GoogleText, IosText;
    public Button FacebookButton, GoogleButton, IosButton;

    public GameObject NotificationObject;
    public GameObject FBInviteObject;

    // Language
    public Dropdown LanguageDrop;
    public GameObject LanguageListObject;
    public Text[] LanguageListTexts;
    public Image[] LanguageListImages;
    public RectTransform LanguageArrowRect;
    public Text LanguageText;
    public Image LanguageImage;

    /// <summary>
    /// Tracks whether this popup has lobby music marked as playing, so that BGM toggles start or
    /// stop audio only when that state changes.
    /// </summary>
    private bool isBGMPlaying;
    /// <summary>
    /// Holds the flag value just toggled; for an index outside 0 to 3 the switch leaves it
    /// unchanged, so the previous value decides how that slot is drawn.
    /// </summary>
    private bool selectState;

    void Awake()
    {
        Master = MasterAgent.Instance;

        // Desktop players get a resized panel with no sign-in buttons or notification row, and the
        // invite object is shown; every other platform hides the invite object.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            SettingRect.sizeDelta = new Vector2(664f, 742f);
            SelreriaChain.SetActive(FacebookButton, false);
            SelreriaChain.SetActive(GoogleButton, false);
            SelreriaChain.SetActive(IosButton, false);
            NotificationObject.SetActive(false);
            FBInviteObject.SetActive(true);
        }
        else
        {
            FBInviteObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Falls back to the singleton when no PopupManager was assigned in the inspector.
        if (Popup == null) { Popup = PopupManager.Instance; }
    }

    public void SettingPopupOpen()
    {
        // Covers a call that arrives before Awake has set Master.
        if (Master == null) { Master = MasterAgent.Instance; }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The label reads "SIGN OUT" while the game service reports a connection, otherwise
            // "SIGN IN".
            IosText.text = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED ? "SIGN OUT" : "SIGN IN";
            SelreriaChain.SetActive(GoogleButton, false);
            SelreriaChain.SetActive(IosButton, true);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            GoogleText.text = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ConnectionSate == UM_ConnectionState.CONNECTED ? "SIGN OUT" : "SIGN IN";
            SelreriaChain.SetActive(GoogleButton, true);
            SelreriaChain.SetActive(IosButton, false);
        }

        // Repeats Awake's desktop layout on every open, after the mobile branches have toggled the
        // sign-in buttons.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            SettingRect.sizeDelta = new Vector2(664f, 742f);
            SelreriaChain.SetActive(FacebookButton, false);
            SelreriaChain.SetActive(GoogleButton, false);
            SelreriaChain.SetActive(IosButton, false);
            NotificationObject.SetActive(false);
            FBInviteObject.SetActive(true);
        }
        else
        {
            FBInviteObject.SetActive(false);
        }
        FacebookText.text = SA.Common.Pattern.Singleton<SPFacebook>.Instance.IsLoggedIn ? "SIGN OUT" : "SIGN IN";
        // The popup itself is opened inside Request_Setting's callback, so nothing is shown if the
        // request fails.
        Request_Setting();
        Helper.FireBaseEvent("SettingPopup_Join");
    }

    private void Request_Setting()
    {
        Master.HttpGetSend<RES_SettingLoad>("setting/" + UserInfo.userId,
            (res, code) =>
            {
                if (code == 200)
                {
                    // Snapshots the BGM flag before it is overwritten, so ButtonClick(1) can
                    // compare against the music state from before the load.
                    isBGMPlaying = UserInfo.isBGM;

                    // Server values are stored inverted because the loop below calls ButtonClick
                    // once per slot, and each call flips its flag back. For example, server isFX
                    // true is stored as false, then ButtonClick(0) makes it true and draws the
                    // switch ON.
                    UserInfo.isFX = !res.isFX;
                    UserInfo.isBGM = !res.isBGM;
                    UserInfo.isPush = !res.isPush;
                    UserInfo.isInvite = !res.isInvite;
                    UserInfo.userLanguage = res.userLanguage;

                    for (int i=0; i<ButtonRect.Length; i++)
                    {
                        ButtonClick(i);
                    }

                    // "English" selects list entry 0, and any other value, null included, selects
                    // entry 1. DropSelect then replaces userLanguage with that entry's text.
                    switch (UserInfo.userLanguage)
                    {
                        case "English":
                            DropSelect(0);
                            break;
                        case "Tagalog":
                        default:
                            DropSelect(1);
                            break;
                    }
                    Popup.PopupOpen(this.gameObject, true);
                }
                else
                {
                    // On a non-200 response the popup stays closed, an error popup is shown and
                    // the dropdown resets to its first option.
                    Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"), 2);
                    LanguageDrop.value = 0;
                }
            }
        );
    }

    public void Close()
    {
        // Sends the current UserInfo values, copies the server's echoed values back only on 200,
        // and closes the popup whatever the response code.
        REQ_SettingSave req = new REQ_SettingSave();

        req.isBGM = UserInfo.isBGM;
        req.isFX = UserInfo.isFX;
        req.isPush = UserInfo.isPush;
        req.isInvite = UserInfo.isInvite;
        req.userLanguage = UserInfo.userLanguage;

        Master.HttpPostSend<RES_SettingSave>
            (
                "setting", req,
                (res, code) =>
                {
                    if (code == 200)
                    {
                        UserInfo.isBGM = res.isBGM;
                        UserInfo.isFX = res.isFX;
                        UserInfo.isPush = res.isPush;
                        UserInfo.isInvite = res.isInvite;
                        UserInfo.userLanguage = res.userLanguage;
                    }
                    Popup.PopupClose();
                }
            );
    }

    /// <summary>
    /// Flips the flag for the given slot, records analytics for push and invite changes, then moves
    /// that slot's knob and sets its ON/OFF text from the new value.
    /// </summary>
    public void ButtonClick(int index)
    {
        switch (index)
        {
            case 0:
                UserInfo.isFX = !UserInfo.isFX;
                selectState = UserInfo.isFX;
                break;
            case 1:
                UserInfo.isBGM = !UserInfo.isBGM;
                selectState = UserInfo.isBGM;
                break;
            case 2:
                UserInfo.isPush = !UserInfo.isPush;
                selectState = UserInfo.isPush;
                if (selectState)
                {
                    Helper.FireBaseEvent("Push_ON");
                }
                else
                {
                    Helper.FireBaseEvent("Push_OFF");
                }
                break;
            case 3:
                UserInfo.isInvite = !UserInfo.isInvite;
                selectState = UserInfo.isInvite;

                // On desktop the index is redirected to slot 4, so the invite switch is drawn
                // there with the wider Fb offsets.
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    index = 4;
                }
                if (selectState)
                {
                    Helper.FireBaseEvent("Invite_ON");
                }
                else
                {
                    Helper.FireBaseEvent("Invite_OFF");
                }
                break;
        }
        if (selectState)
        {
            ButtonRect[index].anchoredPosition = OnVector;
            ButtonText[index].text = "ON";

            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                if (index == 4) { ButtonRect[index].anchoredPosition = FbOnVec; }
            }

            // Lobby music starts only when the BGM switch (index 1) turns on, the active scene is
            // "Lobby", and music is not already marked as playing.
            if (!isBGMPlaying)
            {
                if (SceneManager.GetActiveScene().name == "Lobby")
                {
                    if (index == 1)
                    {
                        isBGMPlaying = true;
                        Master.audioAgent.PlayAudio("lobby_bgm", 1.0f);
                    }
                }
            }
        }
        else
        {
            ButtonRect[index].anchoredPosition = OffVector;
            ButtonText[index].text = "OFF";

            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                if (index == 4) { ButtonRect[index].anchoredPosition = FbOffVec; }
            }

            // Turning BGM off stops audio in any scene, but only if music was marked as playing.
            if (isBGMPlaying)
            {
                if (index == 1)
                {
                    isBGMPlaying = false;
                    Master.audioAgent.stopAudio();
                }
            }
        }
    }

    public void DropdownClick()
    {
        // Toggles the language list; the arrow is rotated 180 degrees while the list is open and
        // reset when it closes.
        LanguageListObject.SetActive(!LanguageListObject.activeSelf);
        if (LanguageListObject.activeSelf)
        {
            LanguageArrowRect.localRotation = Quaternion.Euler(0f, 0f, 180f);
        }
        else
        {
            LanguageArrowRect.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
    }

    /// <summary>
    /// Closes the list, shows the chosen entry's text and sprite, and stores that text as the
    /// user's language, which Close later saves.
    /// </summary>
    public void DropSelect(int index)
    {
        LanguageArrowRect.localRotation = Quaternion.Euler(0f, 0f, 0f);
        LanguageListObject.SetActive(false);
        LanguageText.text = LanguageListTexts[index].text;
        LanguageImage.sprite = LanguageListImages[index].sprite;
        UserInfo.userLanguage = LanguageListTexts[index].text;
    }

    public void LanguageDropSelect()
    {
        // Alternative path through the standard Dropdown: stores the selected option's text as the
        // language.
        UserInfo.userLanguage = LanguageDrop.options[LanguageDrop.value].text;
    }
}
