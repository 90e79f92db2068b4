/*
 * Shows a user's profile popup: entry points set TargetId, and Request_Profile clears the view and
 * sends a GET for "profile/{TargetId}". The callback fills in the level, the resource balances
 * (own profile only), the character animation and ability slots, a five-category graph, match
 * statistics and the friend controls, then slides the panel in. The friend button reads
 * FriendType, which the profile response sets. It sends a friend request (PUT) or asks to confirm
 * and then removes the friend (DELETE), and each reply updates FriendType again. Master and Popup
 * are filled from their singletons on first need, because any of several entry points may run
 * first. Closing runs a tween coroutine and pops the popup stack.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Spine.Unity;

public class ProfilePopup : MonoBehaviour
{
    private MasterAgent Master;
    public PopupManager Popup;
    public RectTransform EffectRect;
    public SkeletonGraphic Skeleton_Graphic;
    public RectTransform Skeleton_GraphicRect;
    public GameObject ResourceButton;
    public RectTransform ResourceInfo;
    public Text GemText;
    public Text GoldText;
    public Text VitaminText;
    public Text QuizPointText;

    public LevelPrefab MyLevelPrefab;
    public LevelPrefab LevelPrefab;

    public Text MyUserLevelText;
    public Text UserLevelText;
    public Text UserNameText;
    public Image UserImage;

    public Text CharacterLevelText;
    public Text CharacterNameText;
    public Text DefaultInfoText;
    public ProfileAbilityPrefab[] abilityPrefabs;

    public Image[] GraphImages;
    public Text[] GraphPerText;
    /// <summary>
    /// Category counts in the fixed order edu, ent, gnk, soc, spo; index i matches GraphImages[i]
    /// and GraphPerText[i].
    /// </summary>
    float[] UserGraph = new float[5];

    public Text VsTotal_Text;
    public Text VsWin_Text;
    public Text VsDraw_Text;
    public Text BingoTotal_Text;
    public Text BingoWin_Text;
    public Text BingoDraw_Text;

    public GameObject FriendObjects;
    public Image FriendStateImage;
    public ButtonPress FriendButton;
    public GameObject FriendRemoveObject;
    public Sprite RequestSprite;
    public Sprite RemoveSprite;
    public FriendPopup Friend_Popup;
    public MessageSendFindPopup messageSendFindPopup;

    /// <summary>
    /// The user whose profile is shown. Comparing it with UserInfo.userId chooses between the
    /// own-profile layout and the other-user layout, and it is the second id in the friend request
    /// and removal paths.
    /// </summary>
    long TargetId;
    int UserLevel;
    string UserGrade;
    int IconCount;
    float GraphTotal;
    string UserPictureImage;

    /// <summary>
    /// Holds "Friend", "Request" or "None" from the profile response and is assigned only when
    /// another user's profile is shown; FriendButtonClick and RemoveOk read and change it.
    /// </summary>
    string FriendType;

    UserCharacter userCharacter;
    /// <summary>
    /// Running sum of the category counts, used to give the stacked graph images cumulative fill
    /// amounts.
    /// </summary>
    float sumFloat;

    void Awake()
    {
        if (Master == null)
        {
            Master = MasterAgent.Instance;
        }

        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        if (Master == null)
        {
            Master = MasterAgent.Instance;
        }

        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }
        // The effect panel stays hidden until OpenEffect runs after a successful profile load, so
        // the popup does not show half-filled content.
        EffectRect.gameObject.SetActive(false);
    }

    public void MyProfileShow()
    {
        // Unlike the ProfileShow overloads, this does not call PopupOpen; the caller must open the
        // popup itself.
        TargetId = UserInfo.userId;
        Request_Profile();
    }

    public void ProfileShow(GameObject friend)
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        // The friend id is taken from the object's Text and converted with ToInt; empty text
        // closes the popup and sends no request.
        if (!string.IsNullOrEmpty(friend.GetComponent<Text>().text))
        {
            TargetId = friend.GetComponent<Text>().text.ToInt();
            Popup.PopupOpen(gameObject, false);
            Request_Profile();
        }
        else
        {
            Popup.PopupClose(gameObject);
        }
    }

    public void ProfileShow(long friendId)
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        TargetId = friendId;
        Popup.PopupOpen(gameObject, false);
        Request_Profile();
    }

    /// <summary>
    /// Resets every profile widget before sending the request, so data from the previously shown
    /// user is not visible while the reply is pending.
    /// </summary>
    public void Request_Profile()
    {
        if (Master == null)
        {
            Master = MasterAgent.Instance;
        }

        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        DefaultInfoText.text = I2.Loc.ScriptLocalization.Get("character.defaultCharacter");
        DefaultInfoText.enabled = false;

        // A zero duration snaps the panel to y = 150 at once, which is the start point for the
        // slide in OpenEffect.
        EffectRect.DOAnchorPosY(150f, 0f, false);
        UserImage.enabled = false;
        Skeleton_Graphic.Clear();
        Skeleton_Graphic.enabled = false;
        // A scale of exactly zero counts as closed for ResourceInfoClick, so the resource panel
        // always starts collapsed.
        ResourceInfo.localScale = Vector3.zero;
        // Hides every ability slot; only the first five indices exist in UserGraph, so that reset
        // is bounds-checked separately.
        for (int i = 0; i < abilityPrefabs.Length; i++)
        {
            if (i < UserGraph.Length)
            {
                UserGraph[i] = 0;
            }

            abilityPrefabs[i].gameObject.SetActive(false);
        }
        // The callback adds to GraphTotal with +=, so without this reset the previous profile's
        // counts would inflate every percentage.
        GraphTotal = 0f;

        // The callback gets the parsed response and the HTTP status; any status other than 200
        // only shows the generic error popup.
        Master.HttpGetSend<RES_Profile>("profile/" + TargetId,
        delegate (RES_Profile res, int code)
        {
            if (code.Equals(200))
            {
                // The tutorial runs only when the server reports isTutorial as false and the
                // PlayerPrefs key "Tutorial_Profile" is empty. In the Lobby scene the lobby
                // tutorial manager shows it; in other scenes a prefab is instantiated under the
                // "UI" object.
                if (!res.isTutorial && string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_Profile")))
                {
                    if (SceneManager.GetActiveScene().name.Equals("Lobby"))
                    {
                        Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.PROFILE);
                    }
                    else
                    {
                        Helper.PrefabLoad("Prefabs/Tutorial/TuTo_Profile", GameObject.Find("UI"));
                    }
                }

                this.gameObject.SetActive(true);

                // From here on the user id returned by the server replaces the requested id for
                // every own-or-other check and for later friend calls.
                TargetId = res.userId; //user id
                UserLevel = res.userLevel; //user level
                UserGrade = res.userGrade; //user grade
                IconCount = res.iconCount; //user icon count


                if (TargetId.Equals(UserInfo.userId))
                {
                    ResourceButton.SetActive(true);
                }
                else
                {
                    ResourceButton.SetActive(false);
                }

                ResourceInfo.localScale = Vector3.zero;
                // On the own profile the server balances are written back into the static
                // UserInfo. The quiz point text uses the value already stored in UserInfo, because
                // this response does not update it.
                if (TargetId.Equals(UserInfo.userId))
                {
                    UserInfo.userGem = res.userGem;
                    UserInfo.userGold = res.userGold;
                    UserInfo.userVitamin = res.userVitamin;
                    UserInfo.userVitaminMax = res.userVitaminMax;

                    GemText.text = Helper.FormatComma<long>(UserInfo.userGem, 0);
                    GoldText.text = Helper.FormatComma<long>(UserInfo.userGold, 0);
                    VitaminText.text = Helper.FormatComma<int>(UserInfo.userVitamin, 0) + " / " + Helper.FormatComma<int>(UserInfo.userVitaminMax, 0);
                    QuizPointText.text = Helper.FormatComma<long>(UserInfo.userQuizPoint, 0);
                }

                // Only one level widget stays visible: MyLevelPrefab for the own profile,
                // LevelPrefab for other users.
                if (TargetId.Equals(UserInfo.userId))
                {
                    MyLevelPrefab.SetLevel(res.userGrade, res.iconCount, true);
                    LevelPrefab.gameObject.SetActive(false);
                }
                else
                {
                    LevelPrefab.SetLevel(res.userGrade, res.iconCount, true);
                    MyLevelPrefab.gameObject.SetActive(false);
                }

                UserNameText.text = res.userNickname;

                // Cleared first so that a missing character, or a name the switch does not match,
                // leaves the name label blank.
                CharacterNameText.text = string.Empty;
                if (res.userCharacter != null)
                {
                    userCharacter = res.userCharacter;
                    if (!string.IsNullOrEmpty(userCharacter.characterName))
                    {
                        Skeleton_Graphic.SetAnimation("idle", true);
                        Helper.CharSkeletonGraphicLoad(Skeleton_Graphic, userCharacter.characterName);

                        // Default offset for a character name that matches no case; each matched
                        // case below replaces it with its own offset.
                        Skeleton_GraphicRect.anchoredPosition = new Vector2(0, -20f);
                        Skeleton_Graphic.enabled = true;
                        DefaultInfoText.enabled = false;

                        // Each character is matched by both its code and its name, for example
                        // "CI_001" or "Dino-Ryan", and both give the same label and offset. "male"
                        // and "female" show the name in upper case and turn the default-character
                        // note back on.
                        switch (userCharacter.characterName)
                        {
                            case "male":
                            case "female":
                                CharacterNameText.text = userCharacter.characterName.ToUpper();
                                Skeleton_GraphicRect.anchoredPosition = new Vector2(0, -76f);
                                DefaultInfoText.enabled = true;
                                break;
                            case "CI_001":
                            case "Dino-Ryan":
                                CharacterNameText.text = "Dino Ryan";
                                Skeleton_GraphicRect.anchoredPosition = new Vector2(-25f, -27f);
                                break;
                            case "CI_002":
                            case "Singer-Ryan":
                                CharacterNameText.text = "Singer Ryan";
                                Skeleton_GraphicRect.anchoredPosition = new Vector2(-2f, -10f);
                                break;
                            case "CI_003":
                            case "Ryan":
                                CharacterNameText.text = "Ryan";
                                Skeleton_GraphicRect.anchoredPosition = new Vector2(-2f, -6f);
                                break;
                            case "CI_004":
                            case "Doctor-Ryan":
                                CharacterNameText.text = "Doctor Ryan";
                                Skeleton_GraphicRect.anchoredPosition = new Vector2(11, -41f);
                                break;
                        }
                    }
                    // Set whenever a character object exists, even when its name is empty.
                    CharacterLevelText.text = userCharacter.characterLevel.ToString();
                    
                    // Any ability turns the default-character note off again, overriding the
                    // male/female case above.
                    if (userCharacter.abilityList != null && userCharacter.abilityList.Count > 0)
                    {
                        DefaultInfoText.enabled = false;

                        // Works on a copy so that removing matched entries leaves
                        // res.userCharacter.abilityList intact.
                        List<Ability> tempAbilityList = new List<Ability>();
                        for (int i = 0; i < userCharacter.abilityList.Count; i++)
                        {
                            tempAbilityList.Add(userCharacter.abilityList[i]);
                        }

                        int abilityIndex = -1;

                        //EXP_INC, GOLD_INC, VIT_DEC
                        //exp, gold, vitamin
                        abilityIndex = tempAbilityList.FindIndex(obj => obj.ability.Equals("EXP_INC"));
                        // Slots 0, 1 and 2 are reserved for EXP_INC, GOLD_INC and VIT_DEC, and
                        // only the first match of each is used. For example, [GOLD_INC, X,
                        // EXP_INC] fills slot 0 with EXP_INC and slot 1 with GOLD_INC, leaves slot
                        // 2 hidden, and puts X in slot 3.
                        if (abilityIndex > -1)
                        {
                            abilityPrefabs[0].gameObject.SetActive(true);
                            abilityPrefabs[0].characterAbility = tempAbilityList[abilityIndex];
                            abilityPrefabs[0].Init();
                            tempAbilityList.RemoveAt(abilityIndex);
                        }
                        abilityIndex = tempAbilityList.FindIndex(obj => obj.ability.Equals("GOLD_INC"));
                        if (abilityIndex > -1)
                        {
                            abilityPrefabs[1].gameObject.SetActive(true);
                            abilityPrefabs[1].characterAbility = tempAbilityList[abilityIndex];
                            abilityPrefabs[1].Init();
                            tempAbilityList.RemoveAt(abilityIndex);
                        }
                        abilityIndex = tempAbilityList.FindIndex(obj => obj.ability.Equals("VIT_DEC"));
                        if (abilityIndex > -1)
                        {
                            abilityPrefabs[2].gameObject.SetActive(true);
                            abilityPrefabs[2].characterAbility = tempAbilityList[abilityIndex];
                            abilityPrefabs[2].Init();
                            tempAbilityList.RemoveAt(abilityIndex);
                        }

                        // Leftover abilities fill slots 3, 4 and so on in list order, so
                        // abilityPrefabs must have at least 3 plus the leftover count entries.
                        for (int i = 0; i < tempAbilityList.Count; i++)
                        {
                            abilityPrefabs[3 + i].gameObject.SetActive(true);
                            abilityPrefabs[3 + i].characterAbility = tempAbilityList[i];
                            abilityPrefabs[3 + i].Init();
                        }
                    }
                    else
                    {
                        DefaultInfoText.enabled = true;
                    }
                }

                UserGraph[0] = res.eduCount;
                UserGraph[1] = res.entCount;
                UserGraph[2] = res.gnkCount;
                UserGraph[3] = res.socCount;
                UserGraph[4] = res.spoCount;

                // The total is computed first because it is the denominator for every fill amount
                // and percentage below.
                for (int i = 0; i < UserGraph.Length; i++)
                {
                    GraphTotal += UserGraph[i];
                }

                // Fill amounts are cumulative and percentages are per category. With counts 2, 3,
                // 0, 1 and 4 (total 10), the fills are 0.2, 0.5, 0.5, 0.6 and 1.0, and the labels
                // read 20.00%, 30.00%, 0.00%, 10.00% and 40.00%, as formatted by "P2".
                sumFloat = 0;
                for (int i = 0; i < UserGraph.Length; i++)
                {
                    sumFloat += UserGraph[i];

                    // Guards against dividing by zero when a user has no counts; every bar then
                    // shows empty and reads "(0%)".
                    if (GraphTotal > 0f)
                    {
                        GraphImages[i].fillAmount = sumFloat / GraphTotal;
                        GraphPerText[i].text = "(" + (UserGraph[i] / GraphTotal).ToString("P2") + ")";
                    }
                    else
                    {
                        GraphImages[i].fillAmount = 0f;
                        GraphPerText[i].text = "(0%)";
                    }
                }

                VsTotal_Text.text = Helper.FormatComma<int>(res.vsTotalCount, 0);
                VsWin_Text.text = Helper.FormatComma<int>(res.vsWinCount, 0);
                VsDraw_Text.text = Helper.FormatComma<int>(res.vsDrawCount, 0);
                BingoTotal_Text.text = Helper.FormatComma<int>(res.bingoTotalCount, 0);
                BingoWin_Text.text = Helper.FormatComma<int>(res.bingoWinCount, 0);
                BingoDraw_Text.text = Helper.FormatComma<int>(res.bingoDrawCount, 0);

                FriendObjects.SetActive(!TargetId.Equals(UserInfo.userId));

                if (!TargetId.Equals(UserInfo.userId))
                {
                    FriendType = res.friendType;

                    // The button is re-enabled on every load, then disabled for "Request" because
                    // a request is already pending.
                    FriendButton.gameObject.SetActive(true);
                    FriendButton.SetButton(true);
                    FriendRemoveObject.SetActive(FriendType == "Friend");

                    if (FriendType.Equals("Friend")) //친구
                    {
                        FriendStateImage.sprite = RemoveSprite;
                        FriendButton.buttonObject.anchoredPosition = Vector2.zero;
                    }
                    else if (FriendType.Equals("Request"))
                    {
                        FriendStateImage.sprite = RequestSprite;
                        FriendButton.SetButton(false);
                    }
                    else if (FriendType.Equals("None"))
                    {
                        FriendStateImage.sprite = RequestSprite;
                        FriendButton.buttonObject.anchoredPosition = Vector2.zero;
                    }
                }

                // Starts the slide-in coroutine by name; it runs only after all the fields above
                // are filled.
                StartCoroutine("OpenEffect");
            }
            else
            {
                Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"), 2);
            }

            res = null;
            return;
        });
    }

    public void CharacterClick()
    {
        // Plays the "hi" animation once on the profile character.
        Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.hi, false);
    }

    /// <summary>
    /// Waits the given number of seconds, then loops "idle" again on track 0.
    /// </summary>
    IEnumerator AnimationEnd(float duration)
    {
        yield return new WaitForSeconds(duration);
        Skeleton_Graphic.AnimationState.SetAnimation(0, "idle", true);
    }

    public void ResourceInfoClick()
    {
        Popup.ButtonSoundPlay();
        // Toggles on whether the scale is exactly zero. A click during the 0.15 s tween sees a
        // scale that is neither 0 nor 1, so it shrinks the panel.
        if (ResourceInfo.localScale == Vector3.zero)
        {
            ResourceInfo.DOScale(1f, 0.15f);
        }
        else
        {
            ResourceInfo.DOScale(0f, 0.15f);
        }
    }

    /// <summary>
    /// Always collapses the panel, whatever its current scale.
    /// </summary>
    public void ResourceInfoDisable()
    {
        ResourceInfo.DOScale(0f, 0.15f);
    }

    /// <summary>
    /// Slides down from 150 to -90 in 0.15 s, waits a little longer than the tween (0.175 s), then
    /// settles back up at -36.9.
    /// </summary>
    IEnumerator OpenEffect()
    {
        EffectRect.gameObject.SetActive(true);
        EffectRect.DOAnchorPosY(-90f, 0.15f);
        yield return new WaitForSeconds(0.175f);
        EffectRect.DOAnchorPosY(-36.9f, 0.1f);
    }

    public void ProfileClose()
    {
        StartCoroutine("CloseEffect");
    }

    /// <summary>
    /// Dips to -90, then slides off-screen to 1300. The 0.12 s wait ends before that 0.15 s tween
    /// completes, so closing starts while the panel is still moving.
    /// </summary>
    IEnumerator CloseEffect()
    {
        Popup.ButtonSoundPlay();

        EffectRect.DOAnchorPosY(-90f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        EffectRect.DOAnchorPosY(1300, 0.15f);
        yield return new WaitForSeconds(0.12f);

        // When the popup stack is empty outside the Lobby, the effect panel's parent is hidden.
        // Otherwise, popups are closed until this one is on top of the stack. The final PopupClose
        // then runs in both cases.
        if (Master.PopupStack.Count.Equals(0) && !SceneManager.GetActiveScene().name.Equals("Lobby"))
        {
            EffectRect.parent.gameObject.SetActive(false);
        }
        else
        {
            while (Master.PopupStack.Count > 0 && !Master.PopupStack.Peek().Equals(gameObject))
            {
                Popup.PopupClose();
            }
        }

        Popup.PopupClose();
    }

    public void FriendButtonClick()
    {
        // "None" sends PUT friend/{own id}/{TargetId}. The reply counts only if its status is 200
        // and it echoes the caller's id. The four listed result strings each show a message, and
        // any other result is treated as success, which switches the state to "Request".
        if (FriendType.Equals("None"))
        {
            Master.HttpPutSend<RES_RequestFriend>("friend/" + UserInfo.userId + "/" + TargetId,
            delegate (RES_RequestFriend res, int code)
            {
                if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
                {
                    if (res.result.Equals("FriendMax"))
                    {
                        Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.friendMax"), false);
                    }
                    else if (res.result.Equals("OtherFriendMax"))
                    {
                        Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.otherFriendMax"), false);
                    }
                    else if (res.result.Equals("AlreadyRequest"))
                    {
                        Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.alreadyRequested"), false);
                    }
                    else if (res.result.Equals("AlreadyFriend"))
                    {
                        Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.alreadyAFriend"), false);
                    }
                    else
                    {
                        FriendType = "Request";
                        FriendStateImage.sprite = RequestSprite;
                        FriendButton.SetButton(false);
                        // The friend popup's ListPanel[1] is cleared only while that popup and its
                        // FindFriendPage are both active.
                        if (Friend_Popup != null && Friend_Popup.gameObject.activeSelf && Friend_Popup.FindFriendPage.activeSelf)
                        {
                            Friend_Popup.ListPanel[1].Clear();
                        }
                        Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("friend.requestSuccess"), false);
                    }
                }
                else
                {
                    Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"), 2);
                }

                res = null;
                return;
            });
        }
        else if (FriendType.Equals("Friend"))
        {
            // The removal limit applies only while the friend popup is active. A removeCount of 11
            // or more shows an OK-only notice, while 10 or fewer still allows the YES_NO
            // confirmation. FriendType "Request" falls through both branches and does nothing.
            if (Friend_Popup != null && Friend_Popup.gameObject.activeSelf)
            {
                if (Friend_Popup.removeCount > 10)
                {
                    Popup.CustomPopupOpen(string.Format(I2.Loc.ScriptLocalization.Get("friend.friendRemoveCount"), UserNameText.text), false, POPUP_TYPE.OK_ONLY);
                }
                else
                {
                    Popup.CustomPopupOpen(string.Format(I2.Loc.ScriptLocalization.Get("friend.friendRemove"), UserNameText.text), false, POPUP_TYPE.YES_NO,
delegate
{
    RemoveOk();
}
);
                }

            }
            else
            {
                Popup.CustomPopupOpen(string.Format(I2.Loc.ScriptLocalization.Get("friend.friendRemove"), UserNameText.text), false, POPUP_TYPE.YES_NO,
delegate
{
    RemoveOk();
}
);
            }
        }
    }

    /// <summary>
    /// Sends DELETE to the same friend/{own id}/{TargetId} path. On 200 it resets the state to
    /// "None", so the next click sends a new request, and it hides the remove control.
    /// </summary>
    void RemoveOk()
    {
        Master.HttpDeleteSend<RES_FriendDelete>("friend/" + UserInfo.userId + "/" + TargetId,
delegate (RES_FriendDelete res, int code)
{
    if (code.Equals(200))
    {
        if (Friend_Popup != null && Friend_Popup.gameObject.activeSelf)
        {
            Friend_Popup.ListRefresh();
        }
        FriendType = "None";
        FriendButton.buttonObject.anchoredPosition = Vector2.zero;
        FriendStateImage.sprite = RequestSprite;
        // Visible only when the target is another user, so the button cannot address the caller's
        // own id.
        FriendButton.gameObject.SetActive(!TargetId.Equals(UserInfo.userId));
        FriendRemoveObject.SetActive(false);
    }
    else
    {
        Popup.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("common.errorMessage"), 2);
    }

    res = null;
    return;
});
    }

    public void MessageButtonClick()
    {
        // Builds the message recipient from the values cached by the last profile load, not from a
        // new request.
        Friend friend = new Friend();
        friend.userId = TargetId;
        friend.userNickname = UserNameText.text;
        friend.userLevel = UserLevel;
        friend.userGrade = UserGrade;
        friend.iconCount = IconCount;
        friend.userCharacter = userCharacter;

        // Outside the Lobby with no reference assigned, an existing "MessageSendFind_Popup(Clone)"
        // under "UI" is reused, or the prefab is instantiated there. In the Lobby the assigned
        // reference is used as is.
        if (!SceneManager.GetActiveScene().name.Equals("Lobby") && messageSendFindPopup == null)
        {
            if (SelreriaChain.FindChild(GameObject.Find("UI"), "MessageSendFind_Popup(Clone)") == null)
            {
                messageSendFindPopup = Helper.PrefabLoad("Prefabs/Popup/MessageSendFind_Popup", GameObject.Find("UI")).GetComponent<MessageSendFindPopup>();
            }
            else
            {
                messageSendFindPopup = SelreriaChain.FindChild(GameObject.Find("UI"), "MessageSendFind_Popup(Clone)").GetComponent<MessageSendFindPopup>();
            }
        }

        // The recipient is assigned while the popup is inactive, before PopupOpen shows it.
        messageSendFindPopup.gameObject.SetActive(false);
        messageSendFindPopup.friend = friend;
        Popup.PopupOpen(messageSendFindPopup.gameObject, false);
    }
}
