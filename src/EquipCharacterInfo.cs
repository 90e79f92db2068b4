/*
 * Fills a character detail panel from one UserCharacter record: the experience bar and text, the
 * level, the Spine portrait with its name label and position, and two parallel sets of ability
 * entries. A caller assigns EquipCharacter and then calls Init. Init clears both ability panels
 * and the popup's EquipAbilityPrefabs list before building them, so calling it again rebuilds the
 * entries rather than adding to them. CharacterClick only replays a greeting animation on the same
 * skeleton.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using Spine.Unity;

public class EquipCharacterInfo : MonoBehaviour
{
    public CharacterPopup Character_Popup;

    public SkeletonGraphic Skeleton_Graphic;
    public RectTransform CharacterRect;
    public Text EquipCharLevelText;
    public Text EquipCharNameText;
    public Slider EquipExpSlider;
    public Text EquipExpText;
    public CharacterAbilityObject EquipAbilityLeft;
    public GameObject EquipAbilityRight;
    public ProfileAbilityPrefab ProfileAbility_Prefab;
    public GameObject LeftAbilityPanel;
    public GameObject RightAbilityPanel;
    public GameObject DefaultCharacterInfo;
    public ButtonPress LevelUpButton;
    public GameObject SellButtonObject;

    /// <summary>
    /// Must be assigned before Init, which reads its fields without a null check on the record
    /// itself.
    /// </summary>
    [HideInInspector]
    public Com.Selreria.Game.MessageSet.UserCharacter EquipCharacter;

    public void Init()
    {
        // The skeleton stays hidden unless a non-empty characterName loads it below, so a record
        // with no name shows no portrait.
        Skeleton_Graphic.enabled = false;

        // The default info block is shown only when characterId is 0.
        DefaultCharacterInfo.SetActive(EquipCharacter.characterId.Equals(0));

        EquipExpSlider.maxValue = EquipCharacter.characterExpMax;
        EquipExpSlider.value = EquipCharacter.characterExp;
        // Only the current experience is wrapped in the color tag; the maximum after the slash
        // keeps the text's own color.
        EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(EquipCharacter.characterExp, 0) + "</color> / " + Helper.FormatComma(EquipCharacter.characterExpMax, 0);

        EquipCharLevelText.text = EquipCharacter.characterLevel.ToString();

        if (!string.IsNullOrEmpty(EquipCharacter.characterName))
        {
            Skeleton_Graphic.SetAnimation("idle",true);
            Helper.CharSkeletonGraphicLoad(Skeleton_Graphic, EquipCharacter.characterName);
            Skeleton_Graphic.enabled = true;

            // Each character is listed under two keys, a CI_ code and a hyphenated name, and both
            // give one display name and one portrait offset. Male and female are shown in upper
            // case. A name that matches no case leaves the name text and position as the previous
            // Init set them.
            switch (EquipCharacter.characterName)
            {
                case "male":
                case "female":
                    EquipCharNameText.text = EquipCharacter.characterName.ToUpper();
                    CharacterRect.anchoredPosition = new Vector2(2f, -87f);
                    break;
                case "CI_001":
                case "Dino-Ryan":
                    EquipCharNameText.text = "Dino Ryan";
                    CharacterRect.anchoredPosition = new Vector2(-15f, -43f);
                    break;
                case "CI_002":
                case "Singer-Ryan":
                        EquipCharNameText.text = "Singer Ryan";
                        CharacterRect.anchoredPosition = new Vector2(-27f, -42f);
                        break;
                case "CI_003":
                case "Ryan":
                        EquipCharNameText.text = "Ryan";
                        CharacterRect.anchoredPosition = new Vector2(13f, -20f);
                        break;
                case "CI_004":
                case "Doctor-Ryan":
                        EquipCharNameText.text = "Doctor Ryan";
                        CharacterRect.anchoredPosition = new Vector2(10f, -43f);
                        break;
                default:
                    break;

            }
        }

        SelreriaChain.Clear(LeftAbilityPanel);
        SelreriaChain.Clear(RightAbilityPanel);
        // RemoveRange(0, Count) empties the list, which only ever receives the left-panel entries
        // added below.
        Character_Popup.EquipAbilityPrefabs.RemoveRange(0,Character_Popup.EquipAbilityPrefabs.Count);
        if(EquipCharacter.abilityList != null)
        {
            ProfileAbilityPrefab Temp;
            for (int i = 0; i < EquipCharacter.abilityList.Count; i++)
            {
                // Each ability gets two instances of the same prefab, one per panel. For 3
                // abilities, 6 objects are created and 3 of them go into EquipAbilityPrefabs.
                Temp = Instantiate(ProfileAbility_Prefab.gameObject).GetComponent<ProfileAbilityPrefab>();
                 SelreriaChain.SetParent(Temp.gameObject, LeftAbilityPanel, false);
                 Temp.characterAbility = EquipCharacter.abilityList[i];
                 Temp.Init();
                 Character_Popup.EquipAbilityPrefabs.Add(Temp);

                Temp = Instantiate(ProfileAbility_Prefab.gameObject).GetComponent<ProfileAbilityPrefab>();
                 SelreriaChain.SetParent(Temp.gameObject, RightAbilityPanel, false);
                 Temp.characterAbility = EquipCharacter.abilityList[i];
                 Temp.Init();

            }
        }

        // Level-up is disabled for male and female and enabled for every other name, including an
        // empty one.
        LevelUpButton.SetButton((EquipCharacter.characterName == "male" || EquipCharacter.characterName == "female")? false : true);
    }

    public void CharacterClick()
    {
        // Plays the hi animation once, without looping.
        Helper.CharacterAnimation(Skeleton_Graphic, Com.Selreria.Game.Common.CHARACTER_ANIMATION.hi, false);
    }
}
