/*
 * Runs the character draw popup: a Get button sends a free or gem purchase request, the response
 * fills the character preview and ability panels, and a touch then plays the curtain-open reveal.
 * GetButtonClick checks slots and gems, calls Init to reset the view, and on an OK result stores
 * the again-offer state that GetAgainSet and CurtainOpen later read. Buttons are disabled while a
 * request is pending and re-enabled on each response path. Init runs on every enable and every
 * draw, so each reveal starts with closed curtains and empty ability panels.
 */
using System.Collections;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CharacterGetPopup : MonoBehaviour
{
    public LobbyManager Lobby_Manager;
    public CharacterPopup Character_Popup;

    public RectTransform SpotlightRect;
    public CanvasGroup SpotlightGroup;
    public GameObject NewCharacterObject, NewFreeCharacterObject;
    public GameObject TopImagesObject, NoneButtonsObject, TouchObject, ResultObject;
    public ButtonPress GetFreeButton;
    public GameObject GetFreeObject, TimeCheckObject;
    public Text TimeCheckText;
    public GameObject TimeColonObject;
    public ButtonPress GetButton;
    public Image BuyTypeImage;
    public Text BuyValueText;
    /// <summary>
    /// Indexed by currency: GetAgainSet shows entry 0 for Gem and entry 1 for Gold.
    /// </summary>
    public Sprite[] BuyTypeSprite;

    [HideInInspector]
    public bool isGetFree;
    /// <summary>
    /// Gem price compared with UserInfo.userGem before a paid draw and subtracted locally by
    /// ResourceDelay.
    /// </summary>
    [HideInInspector]
    public int GetValue;

    public ParticleSystem TouchParticle, ResultParticle;
    public RectTransform LightRect;
    public RectTransform BGLeftImage, BGRightImage;
    public Text CharacterNameText;
    public SkeletonGraphic CharacterImage;
    public RectTransform CharacterRect;
    public RectTransform AbilityRect;
    public GameObject AbilityCenterPanel;
    public GameObject AbilityLeftPanel, AbilityRightPanel;

    public ButtonPress AgainButton;
    public GameObject AgainObject;
    public Image AgainBuyImage;
    public Text AgainBuyText;

    /// <summary>
    /// Whether the result screen offers a repeat draw; set from the response and read by
    /// CurtainOpen.
    /// </summary>
    private bool isAgain;
    /// <summary>
    /// Running weight of the abilities placed in the current draw; ENT_PT and GNK_PT count 2,
    /// others 1, and past 6 the layout switches to two columns.
    /// </summary>
    private int AbilityLine;
    /// <summary>
    /// Price and currency of the repeat draw from the last OK response; an empty type or a negative
    /// value hides the again button.
    /// </summary>
    private int AgainValue;
    private string AgainType;

    void Awake()
    {
        // Spins the light one full turn every 6 seconds at constant speed, forever; Init pauses it
        // and CurtainOpen resumes it.
        LightRect.DORotate(new Vector3(0.0f, 0.0f, 360.0f), 6.0f, RotateMode.FastBeyond360).SetEase(Ease.Linear)
               .SetLoops(-1);
    }

    void OnEnable()
    {
        // Zero-duration tweens snap the curtain halves shut at 0 and 615 and collapse the
        // spotlight, which then grows to 2.8 wide and fades in over 0.5 seconds.
        BGLeftImage.DOAnchorPosX(0.0f, 0.0f);
        BGRightImage.DOAnchorPosX(615.0f, 0.0f);
        NoneButtonsObject.SetActive(true);
        TouchObject.SetActive(false);
        SpotlightRect.DOScaleX(0.0f, 0.0f);
        SpotlightGroup.DOFade(0.0f, 0.0f);
        SpotlightRect.DOScaleX(2.8f, 0.5f);
        SpotlightGroup.DOFade(1.0f, 0.5f);
        Init();
    }
    void OnDisable()
    {
        // The string form matches the StartCoroutine("CurtainOpen") call, so a reveal in progress
        // halts when the popup closes.
        StopCoroutine("CurtainOpen");
    }

    private void Init()
    {
        // Called on enable and before each draw, so a reveal from a previous draw is cut off and
        // the curtains return to their closed positions.
        StopCoroutine("CurtainOpen");
        TouchParticle.Stop();
        TopImagesObject.SetActive(true);
        ResultObject.SetActive(false);
        BGLeftImage.SetActive(true);
        BGRightImage.SetActive(true);
        BGLeftImage.DOAnchorPosX(0.0f, 0.0f);
        BGRightImage.DOAnchorPosX(615.0f, 0.0f);
        // Removes any tweens still running on the curtain halves, such as the opening slide.
        BGLeftImage.DOKill();
        BGRightImage.DOKill();
        LightRect.DOPause();
        // The counter is reset together with the panels so the next ability list is laid out from
        // zero.
        AbilityLine = 0;
        AbilityCenterPanel.Clear();
        AbilityLeftPanel.Clear();
        AbilityRightPanel.Clear();
    }
    /// <summary>
    /// Starts a draw; isFree picks the Free or Gem endpoint. The slot check and the local gem check
    /// come first and return without sending a request.
    /// </summary>
    public void GetButtonClick(bool isFree)
    {
        // 캐릭터 슬롯이 보유수보다 같거나 작을시
        if (Character_Popup.CharacterSlotNum >= Character_Popup.CharacterSlotMax)
        {
            Character_Popup.Popup.CustomPopupOpen(ScriptLocalization.Get("character.CHARACTERSLOT_MAX"), false);
            // Both draw buttons are disabled while the slots are full.
            GetFreeButton.SetButton(false);
            GetButton.SetButton(false);
            return;
        }
        Character_Popup.Popup.ButtonSoundPlay();

        if (isFree)
        {
            NewCharacterObject.SetActive(false);
            NewFreeCharacterObject.SetActive(false);
        }
        else
        {
            // usergem 보유수치가 가격보다 낮을시
            if (UserInfo.userGem < GetValue)
            {
                // The free button comes back only if TimeCheckObject is inactive; YES on the popup
                // opens the gem shop.
                GetFreeButton.SetButton(!TimeCheckObject.activeSelf);
                GetButton.SetButton(true);
                Character_Popup.Popup.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGem"), false, POPUP_TYPE.YES_NO, () =>
                {
                    Character_Popup.Popup.Lobby.ResourceShopClick("Gem");
                });
                return;
            }
        }
        // From here until a response arrives, all three buttons stay disabled so the request
        // cannot be sent twice.
        Init();
        LightRect.DOPause();
        AgainButton.gameObject.SetActive(false);
        AbilityRect.DOAnchorPosY(-136.0f, 0.0f);
        GetFreeButton.SetButton(false);
        GetButton.SetButton(false);
        AgainButton.SetButton(false);
        ResultObject.SetActive(false);
        // The path ends in the user id and Free or Gem, e.g. character/buy/42/Gem.
        MasterAgent.Instance.HttpGetSend<RES_CharacterBuy>
            ("character/buy/" + UserInfo.userId + "/" + (isFree ? "Free" : "Gem"),
            (RES_CharacterBuy res, int code) =>
            {
                // The image stays hidden unless a character name is loaded below; the again button
                // is enabled on every response.
                CharacterImage.enabled = false;
                AgainButton.SetButton(true);
                if (code.Equals(200))
                {
                    if (res.result.Equals("OK"))
                    {
                        // Local balances take the server's values.
                        UserInfo.userGem = res.userGem;
                        UserInfo.userGold = res.userGold;
                        UserInfo.userVitamin = res.userVitamin;
                        // A paid draw always requests the again offer; a free one only when the
                        // server sets again. GetAgainSet can still cancel it.
                        isAgain = res.again || (!isFree);
                        AgainType = res.againType;
                        AgainValue = res.againValue;
                        // Scrolls the owned list to the top before asking for a refreshed list.
                        Character_Popup.verticleScroll.scrollRect.verticalNormalizedPosition = 1f;
                        Character_Popup.Request_CharacterList();
                        NoneButtonsObject.SetActive(false);
                        TouchParticle.Play();
                        TouchObject.SetActive(true);
                        if (!string.IsNullOrEmpty(res.userCharacter.characterName))
                        {
                            CharacterImage.SetAnimation("idle", true);
                            Helper.CharSkeletonGraphicLoad(CharacterImage, res.userCharacter.characterName);
                            CharacterImage.enabled = true;
                            CharacterRect.localScale = Vector3.one * 0.3f;
                            // Each name sets a display name and a preview offset; names not listed
                            // keep the text and position from the previous draw.
                            switch (res.userCharacter.characterName)
                            {
                                case "male":
                                case "female":
                                    CharacterNameText.text = res.userCharacter.characterName.ToUpper();
                                    CharacterRect.anchoredPosition = new Vector2(4.0f, 158.0f);
                                    break;
                                case "CI_001":
                                case "Dino-Ryan":
                                    CharacterNameText.text = "Dino Ryan";
                                    CharacterRect.anchoredPosition = new Vector2(-13.0f, 202.0f);
                                    break;
                                case "CI_002":
                                case "Singer-Ryan":
                                    CharacterNameText.text = "Singer Ryan";
                                    CharacterRect.anchoredPosition = new Vector2(-18.0f, 202.0f);
                                    break;
                                case "CI_003":
                                case "Ryan":
                                    CharacterNameText.text = "Ryan";
                                    CharacterRect.anchoredPosition = new Vector2(15.0f, 225.0f);
                                    break;
                                case "CI_004":
                                case "Doctor-Ryan":
                                    CharacterNameText.text = "Doctor Ryan";
                                    CharacterRect.anchoredPosition = new Vector2(10.0f, 202.0f);
                                    break;
                            }
                        }
                        {
                            ProfileAbilityPrefab newCharAbilityPrefab;
                            for (int i = 0; i < res.userCharacter.abilityList.Count; i++)
                            {
                                // Example: weights 2,2,2,1 give totals 2,4,6 in the center, then 7
                                // moves those three to the left panel and puts the fourth on the
                                // right. Later items all go right, since the center is already
                                // empty.
                                if (res.userCharacter.abilityList[i].ability.Equals("ENT_PT") ||
                                    res.userCharacter.abilityList[i].ability.Equals("GNK_PT"))
                                    AbilityLine += 2;
                                else
                                    AbilityLine++;
                                newCharAbilityPrefab = Instantiate(Character_Popup.ProfileAbility_Prefab.gameObject).GetComponent<ProfileAbilityPrefab>();
                                if (AbilityLine > 6)
                                {
                                    if (AbilityCenterPanel.transform.childCount > 0)
                                    {
                                        var centerPanelChildCount = AbilityCenterPanel.transform.childCount - 1;
                                        // Takes child 0 each pass, count times, because
                                        // reparenting shifts the remaining children down.
                                        for (int j = centerPanelChildCount; j > -1; j--)
                                            AbilityCenterPanel.transform.GetChild(0).gameObject
                                                .SetParent(AbilityLeftPanel, false);
                                    }
                                    newCharAbilityPrefab.gameObject.SetParent(AbilityRightPanel, false);
                                }
                                else
                                {
                                    newCharAbilityPrefab.gameObject.SetParent(AbilityCenterPanel, false);
                                }
                                newCharAbilityPrefab.characterAbility = res.userCharacter.abilityList[i];
                                newCharAbilityPrefab.Init();
                            }
                        }
                        GetAgainSet(isAgain);
                        GetFreeButton.SetButton(true);
                        GetButton.SetButton(true);

                        if (!isFree)
                        {
                            // Only paid draws lower the shown resource, after a half-second delay.
                            StartCoroutine("ResourceDelay");
                        }
                    }
                    else if (res.result.Equals("NOT_ENOUGH_USERGEM"))
                    {
                        // usergem 보유수치가 가격보다 낮을시 (서버)
                        Character_Popup.Popup.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGem"), false);
                        GetFreeButton.SetButton(true);
                        GetButton.SetButton(true);
                    }
                    else
                    {
                        // Other results become a localization key, e.g. a result X looks up
                        // character.X.
                        Character_Popup.Popup.CustomPopupOpen(ScriptLocalization.Get("character." + res.result), false);
                        GetFreeButton.SetButton(true);
                        GetButton.SetButton(true);
                    }
                }
                else
                {
                    // Non-200 codes only re-enable the draw buttons, with no message.
                    GetFreeButton.SetButton(true);
                    GetButton.SetButton(true);
                }
            });
    }

    IEnumerator ResourceDelay()
    {
        yield return new WaitForSeconds(0.5f);
        // Passes the gem price as a negative amount, e.g. 300 becomes -300, with 0 as the second
        // argument.
        Character_Popup.PlusUserResource((GetValue * -1), 0);
    }

    /// <summary>
    /// The parameter shadows the field of the same name, so the forced false below changes only
    /// this call.
    /// </summary>
    public void GetAgainSet(bool isAgain)
    {
        if (string.IsNullOrEmpty(AgainType) || AgainValue < 0)
            isAgain = false;
        AgainButton.gameObject.SetActive(isAgain);
        if (isAgain)
        {
            // -136 also acts as the flag CurtainOpen reads: it shows the again button only when
            // AbilityRect's y is above -150.
            AbilityRect.DOAnchorPosY(-136.0f, 0.0f);
            switch (AgainType)
            {
                case "Gem":
                    AgainBuyImage.sprite = BuyTypeSprite[0];
                    break;
                case "Gold":
                    AgainBuyImage.sprite = BuyTypeSprite[1];
                    break;
            }
            AgainBuyText.text = Helper.FormatComma(AgainValue);
        }
        else
        {
            AgainButton.gameObject.SetActive(false);
            // -165 fails CurtainOpen's -150 test, so the button stays hidden after the reveal.
            AbilityRect.DOAnchorPosY(-165.0f, 0.0f);
        }
    }

    /// <summary>
    /// Handler for the touch prompt shown after a successful draw; it swaps to the result view and
    /// starts the reveal.
    /// </summary>
    public void IsTouchClick()
    {
        TouchParticle.Stop();
        TopImagesObject.SetActive(false);
        TouchObject.SetActive(false);
        ResultObject.SetActive(true);
        MasterAgent.Instance.PlaySound("curtainOpen");
        StartCoroutine("CurtainOpen");
    }

    IEnumerator CurtainOpen()
    {
        // The again button is hidden during the curtain animation and revealed only at the end.
        AgainButton.gameObject.SetActive(false);
        AgainButton.SetButton(isAgain);
        LightRect.DOPlay();
        BGLeftImage.SetActive(true);
        BGRightImage.SetActive(true);
        BGLeftImage.DOAnchorPosX(0.0f, 0.0f);
        BGRightImage.DOAnchorPosX(615.0f, 0.0f);
        // Waits one frame, then 0.25 seconds, before the halves slide out to -370 and 980 over one
        // second.
        yield return null;
        yield return new WaitForSeconds(0.25f);
        BGLeftImage.DOAnchorPosX(-370.0f, 1f);
        BGRightImage.DOAnchorPosX(980.0f, 1f);
        // Halfway through the slide the halves are deactivated and the character sound plays.
        yield return new WaitForSeconds(0.5f);
        MasterAgent.Instance.PlaySound("characterGet");
        BGLeftImage.SetActive(false);
        BGRightImage.SetActive(false);
        if (AbilityRect.anchoredPosition.y > -150.0f)
            AgainButton.gameObject.SetActive(isAgain);
    }
}
