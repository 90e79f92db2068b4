/*
 * Shows one selected UserCharacter's picture, name, level, experience bar and abilities, and
 * animates the popup's SelectCharAbility panel in and out. Enabling with no character closes the
 * popup. Otherwise it snaps the panel to x 25, slides it in and runs CharacterInfoInit. That
 * method rebuilds the ability prefabs under SelectAbilityPanel and then calls AbilityCompare.
 * Cancle_Click drops the first selection and slides the panel out before closing. EquipClick hands
 * the character to CharacterEquip.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterInfo : MonoBehaviour
{
	public Image CharacterImage;
	public Text CharacterLevelText;
	public Text CharacterNameText;
	public Slider ExpBarSlider;
	public Text ExpBarText;
	public Button EquipButton;
	public Sprite NoCharacterSprite;
	public CharacterAbilityObject CharacterAbility_Object;
	public ProfileAbilityPrefab[] abilityPrefabs;

	[HideInInspector]
	public UserCharacter userCharacter;
	[HideInInspector]
	public CharacterPopup Character_Popup;

	void OnEnable()
	{
		// Pausing the panel's running tweens first keeps an unfinished close tween from moving it
		// during the new open.
		Character_Popup.SelectCharAbility.DOPause ();
		StopCoroutine ("OpenEffect");
		StopCoroutine ("CloseEffect");

		if (userCharacter == null)
		{
			Character_Popup.Popup.PopupClose ();
			return;
		}

		// A duration of 0 places the panel at its start position immediately.
		Character_Popup.SelectCharAbility.DOAnchorPosX (25, 0);
		Character_Popup.EquipCharacter_Info.EquipAbilityRight.SetActive (false);
		StartCoroutine ("OpenEffect");

		CharacterInfoInit ();
	}


	public void CharacterInfoInit()
	{
		StopCoroutine ("CloseEffect");

		Character_Popup.EquipCharacter_Info.EquipAbilityLeft.Init ();
		// The image stays hidden for an empty name. A non-empty name that matches no case enables
		// it with the previous sprite and name text.
		CharacterImage.enabled = false;
		CharacterLevelText.text = userCharacter.characterLevel.ToString();
		ExpBarSlider.maxValue = userCharacter.characterExpMax;
		ExpBarSlider.value = userCharacter.characterExp;
		ExpBarText.text = "<color=#FED51B>" + Helper.FormatComma<int> (userCharacter.characterExp, 0) + "</color> / " + Helper.FormatComma<int> (userCharacter.characterExpMax, 0);

		if (!string.IsNullOrEmpty (userCharacter.characterName)) {
			CharacterImage.enabled = true;

			// Both id codes and display names are accepted, and each selects an index into the
			// lobby's CharacterSprites.
			switch (userCharacter.characterName) {
			case "male":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites [0];
				CharacterNameText.text = "MALE";
				break;
			case "female":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites [1];
				CharacterNameText.text = "FEMALE";
				break;
			case "CI_001":
			case "Dino-Ryan":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites [2];
				CharacterNameText.text = "Dino Ryan";
				break;
			case "CI_002":
			case "Singer-Ryan":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites [3];
				CharacterNameText.text = "Singer Ryan";
				break;
			case "CI_003":
			case "Ryan":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites [4];
				CharacterNameText.text = "Ryan";
				break;
			case "CI_004":
			case "Doctor-Ryan":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites [5];
				CharacterNameText.text = "Doctor Ryan";
				break;
			}
		}

		// The panel and prefab list are cleared before rebuilding, so re-running init does not
		// leave earlier abilities in the list.
		Character_Popup.SelectAbilityPanel.Clear ();
		Character_Popup.SelectAbilityPrefabs.RemoveRange (0, Character_Popup.SelectAbilityPrefabs.Count); 

		if (userCharacter.abilityList != null) {
			ProfileAbilityPrefab newPrefab;
			for (int i = 0; i < userCharacter.abilityList.Count;i++) {
				newPrefab = Instantiate (Character_Popup.ProfileAbility_Prefab.gameObject).GetComponent<ProfileAbilityPrefab> ();
				newPrefab.gameObject.SetActive (false);
				newPrefab.gameObject.SetParent (Character_Popup.SelectAbilityPanel ,false);

                // The ability is assigned while the object is inactive, then it is activated and
                // Init runs with the data in place.
                newPrefab.characterAbility = userCharacter.abilityList[i];

				newPrefab.gameObject.SetActive (true);
				newPrefab.Init ();

                Character_Popup.SelectAbilityPrefabs.Add(newPrefab);
            }
		}

		Character_Popup.AbilityCompare ();
		CharacterAbility_Object.Init ();
	}

	public void Cancle_Click()
	{
		if (gameObject != null && gameObject.activeSelf) {
			if (Character_Popup.SelectList.Count > 0) {
				// SelectList holds content indexes needing a cast. The first selected entry loses
				// its flag and its equip highlight before removal.
				Character_Popup.ContentList [(int)Character_Popup.SelectList [0]].isSelect = false;
				Character_Popup.ContentList [(int)Character_Popup.SelectList [0]].ListPrefab.EquipRoundImage.enabled = false;
				Character_Popup.SelectList.Remove (Character_Popup.SelectList [0]);
			}

			Character_Popup.SelectCharAbility.DOPause ();
			StopCoroutine ("CloseEffect");
			StartCoroutine ("CloseEffect");
		}

	}

	public void EquipClick()
	{
		// Disabled before equipping so repeated taps do not request the same equip twice.
		EquipButton.interactable = false;
		Character_Popup.CharacterEquip (userCharacter);
	}

	IEnumerator OpenEffect()
	{
		Character_Popup.EquipCharacter_Info.EquipAbilityRight.SetActive (false);
		// Overshoots to -306, then settles at -296. The right ability panel is hidden at both the
		// start and the end.
		Character_Popup.SelectCharAbility.DOAnchorPosX (-306, 0.15f);
		yield return new WaitForSeconds (0.15f);
		Character_Popup.SelectCharAbility.DOAnchorPosX (-296, 0.05f);
		yield return new WaitForSeconds (0.05f);
		Character_Popup.EquipCharacter_Info.EquipAbilityRight.SetActive (false);
	}

	IEnumerator CloseEffect()
	{
		// Nudges to -306, slides back to 25, then waits 0.2 s, longer than the 0.15 s tween,
		// before restoring the right panel and closing.
		Character_Popup.Popup.ButtonSoundPlay ();
		Character_Popup.SelectCharAbility.DOAnchorPosX (-306, 0.05f);
		yield return new WaitForSeconds (0.05f);
		
		Character_Popup.SelectCharAbility.DOAnchorPosX (25, 0.15f);
		yield return new WaitForSeconds (0.2f);
		
		Character_Popup.EquipCharacter_Info.EquipAbilityRight.SetActive (true);
		Character_Popup.Popup.PopupClose ();
	}
}
