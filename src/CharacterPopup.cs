/*
 * Runs the character screen. It loads the owned characters from the server, keeps the equipped one
 * at index 0 of ContentList, lays the list out as scroll rows of four, and switches between browse
 * ("None"), "Levelup" and "Sell" modes. Responses from the list, level-up and sell requests all
 * pass through Request_CharListInit, which rebuilds ContentList and the scroll view. The fields
 * SelectList, SelectMode, isLvUpEffect and isExpEffect are shared by the request callbacks and the
 * effect coroutines, so their order matters. For example, LevelUpEffect must start before
 * Request_CharListInit runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using I2.Loc;
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

public class CharacterPopup : MonoBehaviour {

	/// <summary>
	/// Resource totals returned by a sale, held until the sale animation ends: [0] gem, [1] gold,
	/// [2] vitamin. PlusUserResource writes them into UserInfo.
	/// </summary>
	private long[] afterResource = new long[3];

	private MasterAgent Master;
	public PopupManager Popup;
	public GameObject ViewObject;
	public GameObject DefaultObject;

	public EquipCharacterInfo EquipCharacter_Info;

	public RectTransform SpotlightRect;
	public CanvasGroup SpotlightGroup;

	public ProfileAbilityPrefab ProfileAbility_Prefab;
	public GameObject SelectAbilityPanel;
	public List<ProfileAbilityPrefab> EquipAbilityPrefabs;
	public List<ProfileAbilityPrefab> SelectAbilityPrefabs;

	public CharacterModePopup LevelUpPopup;
	public Text LevelUpPriceText;
	public CharLevelUpPrefab CharLevelUp_Prefab;

	public CharacterModePopup SellPopup;
	public Text SellPriceText;

	public CharacterGetPopup GetPopup;

	public GameObject LightObjects;

	public Text OwnedText;

	public GameObject SortListObject;
	public Text[] SortStandardText;
	public Image[] SortStandardImage;
	public Sprite AscSprite, DescSprite;
	public GameObject SortDefaultObject, SortSelectObject;
	public RectTransform SortArrowRect;
	public Text SortText;
	public Image SortImage;

	public GameObject LevelUpListPanel, SellListPanel;

	public InfinityScrollView verticleScroll;

	public GameObject ShadowObject;
	public GameObject ListScrollBar;

	public CharacterInfo OtherCharacter_Info;

	public RectTransform SelectCharAbility;

	public Sprite UpSprite, DownSprite;

	public Image LobbyCharacterImage;
	public RectTransform LobbyCharacterImageRect;

	[HideInInspector]
	public bool isTouch, isExpEffect;

	[HideInInspector]
	public List<long> SelectList;

	/// <summary>
	/// isLvUpEffect is true while LevelUpEffect runs. It makes Request_CharListInit skip InitEquip,
	/// so the exp bar keeps its pre-level-up values during the animation.
	/// </summary>
	private bool isGetFree, isLvUpEffect;

	[HideInInspector]
	public int DefaultShowIndex, CharacterSlotNum, CharacterSlotMax, SelectModePrice;

	[HideInInspector]
	public float LevelUpExp;

	[HideInInspector]
	public string SelectMode;

	private int buyValue, EffectLevel, EffectIndex;

	/// <summary>
	/// Equals 1 / (rows + 1) once the list is built, and 0 while it is reset. ShadowShowCheck
	/// ignores it while it is 0.
	/// </summary>
	private float ListHeight;

	/// <summary>
	/// LvUpBeforeCharacter is a reference to the equipped character captured before a level-up. It
	/// supplies the starting level and exp that the level-up animation counts up from.
	/// </summary>
	private UserCharacter defaultChar, EquipCharacter, LvUpBeforeCharacter;

	private string buyType;

	[HideInInspector]
	public List<ExpMaxList> ExpMax_List;

	[HideInInspector]
	public List<UserCharacter> ContentList;

	[HideInInspector]
	public CharacterListPrefab LevelUp_Prefab;

	private void Awake () {
		Master = MasterAgent.Instance;
		OtherCharacter_Info.Character_Popup = this;
	}

	/// <summary>
	/// Puts every tween target into its closed state with zero-duration tweens, resets the mode,
	/// and only then requests the list. ViewObject stays hidden until Request_CharListInit shows
	/// it.
	/// </summary>
	private void OnEnable () {
		if (Popup == null) {
			Popup = PopupManager.Instance;
		}

		ViewObject.gameObject.SetActive(false);
		ModeInit("None");
		CharLevelUp_Prefab.gameObject.SetActive(false);
		CharLevelUp_Prefab.LevelUpObject.SetActive(false);
		StartCoroutine("LightEnable");

		SpotlightRect.DOScaleX(0f, 0f);
		SpotlightGroup.DOFade(0f, 0f);
		EquipCharacter_Info.EquipAbilityLeft.AbilityRect.DOAnchorPosX(EquipCharacter_Info.EquipAbilityLeft.DisableVectorX, 0f);
		EquipCharacter_Info.EquipAbilityRight.SetActive(false);
		SortListObject.SetActive(false);
		SortDefaultObject.SetActive(true);
		SortSelectObject.SetActive(false);
		SortArrowRect.localRotation = Quaternion.Euler(0f, 0f, 0f);
		isLvUpEffect = false;

		EquipCharacter_Info.EquipCharLevelText.text = string.Empty;
		EquipCharacter_Info.EquipCharNameText.text = string.Empty;
		Request_CharacterList();
	}

	public UserCharacter GetEquipChar () {
		return EquipCharacter;
	}

	public void InitDefaultChar (bool equip = false) {
		// The built-in character has id 0 and level 0. It is named after UserInfo.userGender, or
		// "male" when that is empty. Each caller creates a fresh ContentList first, so this entry
		// lands at index 0.
		defaultChar = new UserCharacter();
		defaultChar.characterId = 0;
		defaultChar.characterName = UserInfo.userGender;
		defaultChar.characterLevel = 0;
		if (string.IsNullOrEmpty(defaultChar.characterName)) {
			defaultChar.characterName = "male";
		}
		ContentList.Add(defaultChar);
		// Callers pass true when the server's equipped value is empty, "male" or "female", meaning
		// no owned character is equipped.
		if(equip) {
			InitEquip(defaultChar);
			EquipCharacter_Info.EquipAbilityRight.SetActive(SelectMode.Equals("None"));
		}
	}

	public void ModeInit (string mode) {
		// Any other mode string leaves every piece of state unchanged.
		if (!mode.Equals("None") && !mode.Equals("Levelup") && !mode.Equals("Sell")) {
			return;
		}

		// Closes popups from the top of the stack until this object's own popup is on top. This
		// drops any open mode popup or sub-popup before the new mode opens.
		while (Master != null && Master.PopupStack != null && Master.PopupStack.Count > 0 && Master.PopupStack.Peek().name.Equals(name) == false) {
			Popup.PopupClose();
		}

		SelectMode = mode;
		DefaultShowIndex = 0;
		DefaultObject.gameObject.SetActive(true);
		ShadowObject.SetActive(false);
		isTouch = false;
		ListHeight = 0f;
		SelectModePrice = 0;
		LvUpBeforeCharacter = null;

		SortListClose();
		LevelUpExp = 0f;
		StopCoroutine("LevelUpEffect");

		// Redraws the level and exp bar from the equipped character. This undoes any partial
		// count-up shown by a cancelled LevelUpEffect, which the previous StopCoroutine halts.
		if (EquipCharacter != null) {
			EquipCharacter_Info.EquipCharLevelText.text = EquipCharacter.characterLevel.ToString();
			EquipCharacter_Info.EquipExpSlider.maxValue = EquipCharacter.characterExpMax;
			EquipCharacter_Info.EquipExpSlider.value = EquipCharacter.characterExp;
			EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(EquipCharacter.characterExp, 0) + "</color> / " + Helper.FormatComma(EquipCharacter.characterExpMax, 0);
		}

		EquipCharacter_Info.EquipAbilityLeft.AbilityRect.DOAnchorPosX(EquipCharacter_Info.EquipAbilityLeft.DisableVectorX, 0f);
		EquipCharacter_Info.EquipAbilityRight.SetActive(true);

		SelectList.RemoveRange(0, SelectList.Count);
		if (ContentList != null && ContentList.Count > 0) {
			verticleScroll.gameObject.SetActive(true);
			for (int i = 0; i < ContentList.Count; i++) {
				ContentList[i].isSelect = false;
			}
			// Rows of four, rounded up. In the select modes the first entry (the equipped one) is
			// not counted. For example, 10 entries give 3 rows in "None" (10/4 = 2, remainder 2),
			// and 9 entries give 2 rows in a select mode (8/4 = 2, remainder 0).
			if (!SelectMode.Equals("None")) {
				verticleScroll.totalNumberItem = (ContentList.Count - 1) / 4;
				if ((ContentList.Count - 1) % 4 > 0) {
					verticleScroll.totalNumberItem += 1;
				}
			} else {
				verticleScroll.totalNumberItem = ContentList.Count / 4;
				if (ContentList.Count % 4 > 0) {
					verticleScroll.totalNumberItem += 1;
				}
			}
		}
		if (verticleScroll.gameObject.activeInHierarchy && verticleScroll.totalNumberItem > 0) {
			verticleScroll.scrollRect.verticalNormalizedPosition = 1f;
			verticleScroll.Setup(verticleScroll.totalNumberItem);
		}

		ShadowShowCheck();

		if (SelectMode.Equals("Levelup")) {
			// Slides the left ability panel to its closed x position when it sits left of that
			// position, and marks it closed.
			if (EquipCharacter_Info.EquipAbilityLeft.AbilityRect.anchoredPosition.x < EquipCharacter_Info.EquipAbilityLeft.CloseVectorY) {
				EquipCharacter_Info.EquipAbilityLeft.SetOpenFalse();
				EquipCharacter_Info.EquipAbilityLeft.ArrowRect.localRotation = Quaternion.Euler(0f, 0f, EquipCharacter_Info.EquipAbilityLeft.CloseArrow);
				EquipCharacter_Info.EquipAbilityLeft.AbilityRect.DOAnchorPosX(EquipCharacter_Info.EquipAbilityLeft.CloseVectorY, 0.05f);
			}

			isLvUpEffect = false;
			// Captures the equipped character before the level-up so later code can animate from
			// its old values.
			LvUpBeforeCharacter = EquipCharacter;
			EquipCharacter_Info.EquipAbilityRight.SetActive(false);
			LevelUpPopup.Character_Popup = this;
			Popup.PopupOpen(LevelUpPopup.gameObject, false);
		} else if (SelectMode.Equals("Sell")) {
			DefaultObject.gameObject.SetActive(false);
			isLvUpEffect = false;
			SellPopup.Character_Popup = this;
			Popup.PopupOpen(SellPopup.gameObject, false);
		} else {
			// The spotlight in browse mode opens after a 0.3 s delay, widening to 2.8 on x over
			// 0.5 s.
			SpotlightRect.DOScaleX(2.8f, 0.5f).SetDelay(0.3f);
			SpotlightGroup.DOFade(1f, 0.5f).SetDelay(0.3f);
		}
	}

	public void InitEquip (UserCharacter equipCharacter) {
		if (equipCharacter == null) {
			return;
		}

		// Makes this the equipped character for the info panel, then updates the lobby portrait
		// only when UserInfo.userCharacter changes.
		EquipCharacter = equipCharacter;
		
		EquipCharacter_Info.EquipCharacter = EquipCharacter;
		EquipCharacter_Info.Init();

		//로비 캐릭터 이미지 변경
		if (!UserInfo.userCharacter.Equals(EquipCharacter)) {
			UserInfo.userCharacter = EquipCharacter;

			// The two default names use sprites 0 and 1 at scale 0.28. Each other recognised name
			// uses its own sprite index and offset at scale 0.35. An unrecognised name gets the
			// new scale but keeps the old sprite.
			if (UserInfo.userCharacter.characterName.Equals("male") || UserInfo.userCharacter.characterName.Equals("female")) {
				if (UserInfo.userCharacter.characterName.Equals("male")) {
					LobbyCharacterImage.sprite = Popup.Lobby.CharacterSprites[0];
				} else {
					LobbyCharacterImage.sprite = Popup.Lobby.CharacterSprites[1];
				}
				LobbyCharacterImageRect.localScale = Vector2.one * 0.28f;
				LobbyCharacterImageRect.anchoredPosition = new Vector2(13f, -25f);
			} else {
				LobbyCharacterImageRect.localScale = Vector2.one * 0.35f;
				if (UserInfo.userCharacter.characterName.Equals("Dino-Ryan")) {
					LobbyCharacterImage.sprite = Popup.Lobby.CharacterSprites[2];
					LobbyCharacterImageRect.anchoredPosition = new Vector2(24f, -30f);
				} else if (UserInfo.userCharacter.characterName.Equals("Singer-Ryan")) {
					LobbyCharacterImage.sprite = Popup.Lobby.CharacterSprites[3];
					LobbyCharacterImageRect.anchoredPosition = new Vector2(24f, -38f);
				} else if (UserInfo.userCharacter.characterName.Equals("Ryan")) {
					LobbyCharacterImage.sprite = Popup.Lobby.CharacterSprites[4];
					LobbyCharacterImageRect.anchoredPosition = new Vector2(15f, -38f);
				} else if (UserInfo.userCharacter.characterName.Equals("Doctor-Ryan")) {
					LobbyCharacterImage.sprite = Popup.Lobby.CharacterSprites[5];
					LobbyCharacterImageRect.anchoredPosition = new Vector2(11f, -42f);
				}
			}
		}

		// Moves the equipped character to the front of ContentList, which is where the select-mode
		// row count and the sorts expect it.
		if (ContentList != null && ContentList.Count > 0) {
			int foundIndex = ContentList.FindIndex(obj => obj.characterId.Equals(EquipCharacter.characterId));
			if (foundIndex > -1) {
				UserCharacter tempChar = ContentList[foundIndex];
				ContentList.RemoveAt(foundIndex);
				ContentList.Insert(0, tempChar);
			}
		}
	}

	public void Request_CharacterList () {
		EquipCharacter_Info.EquipAbilityRight.SetActive(false);

		Master.HttpGetSend<RES_CharacterList>("character/" + UserInfo.userId,
			delegate (RES_CharacterList res, int code) {
				// ContentList is replaced before the status code is checked, so a failed request
				// leaves the list empty.
				ContentList = new List<UserCharacter>();
				if (code.Equals(200)) {
					// The tutorial opens only when the server reports it unfinished and no
					// "Tutorial_Character" preference has been saved.
					if (!res.isTutorial && string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_Character"))) {
						Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.CHARACTER, false);
					}

					InitDefaultChar(string.IsNullOrEmpty(res.equipCharacter) || res.equipCharacter.Equals("male") || res.equipCharacter.Equals("female"));
					ExpMax_List = res.equipExpMaxList;
					Request_CharListInit(res);
				}
			}
		);
	}

	/// <summary>
	/// Shared by the list, level-up and sell responses. It appends the server's characters after
	/// the default entry, finds the equipped one, rebuilds the scroll and shows the screen. The
	/// scroll is hidden first so that the later activeInHierarchy check always triggers a fresh
	/// Setup.
	/// </summary>
	private void Request_CharListInit (RES_CharacterList res) {
		CharacterSlotNum = res.characterSlot;
		CharacterSlotMax = res.characterSlotMax;
		OwnedText.text = "<color=#FFFFFF>Owned :</color> <color=#FED51B>" + CharacterSlotNum + "</color> / " + CharacterSlotMax;

		verticleScroll.gameObject.SetActive(false);
		if (res.userCharacterList != null) {
			ContentList.AddRange(res.userCharacterList);
		}
		DefaultShowIndex = 0;
		if (ContentList != null && ContentList.Count > 0) {
			if (!SelectMode.Equals("None")) {
				verticleScroll.totalNumberItem = (ContentList.Count - 1) / 4;
				if ((ContentList.Count - 1) % 4 > 0) {
					verticleScroll.totalNumberItem += 1;
				}
			} else {
				verticleScroll.totalNumberItem = ContentList.Count / 4;
				if (ContentList.Count % 4 > 0) {
					verticleScroll.totalNumberItem += 1;
				}
			}
		}
		if (res.userCharacterList != null && res.userCharacterList.Count > 0) {
			for (int i = 0; i < res.userCharacterList.Count; i++) {
				// The equipped value is a string. It is matched by parsing it as an id and
				// comparing it with each characterId. The default names "male" and "female" never
				// match an owned character.
				if (!string.IsNullOrEmpty(res.equipCharacter) && !res.equipCharacter.Equals("male") && !res.equipCharacter.Equals("female") && res.userCharacterList[i].characterId.Equals(res.equipCharacter.ToInt())) {
					if (!isLvUpEffect) {
						InitEquip(res.userCharacterList[i]);
					} else {
						EquipCharacter = res.userCharacterList[i];
						
						EquipCharacter_Info.EquipCharacter = EquipCharacter;

						int foundIndex = ContentList.FindIndex(obj => obj.characterId.Equals(EquipCharacter.characterId));
						if (foundIndex > -1) {
							UserCharacter tempChar = ContentList[foundIndex];
							ContentList.RemoveAt(foundIndex);
							ContentList.Insert(0, tempChar);
						}
					}
					break;
				}
			}
		}
		if (!verticleScroll.gameObject.activeInHierarchy) {
			verticleScroll.gameObject.SetActive((verticleScroll.totalNumberItem > 0));
			if (verticleScroll.totalNumberItem > 0) {
				verticleScroll.Setup(verticleScroll.totalNumberItem);
			}
		}

		// For example, 3 rows give 1/4 = 0.25, the scroll position above which ShadowShowCheck
		// shows the shadow.
		ListHeight = 1f / (verticleScroll.totalNumberItem + 1);

		EquipCharacter_Info.EquipAbilityRight.SetActive(SelectMode.Equals("None"));
		ShadowShowCheck();

		ViewObject.gameObject.SetActive(true);
	}

	/// <summary>
	/// Sends the equip request. On any reply it re-enables the equip button and closes the top
	/// popup. On success it returns to browse mode and reloads the list.
	/// </summary>
	public void CharacterEquip (UserCharacter equipChar) {
		REQ_CharacterEquip reqBody = new REQ_CharacterEquip();
		reqBody.characterId = equipChar.characterId;

		Master.HttpPostSend<RES_CharacterEquip>("character", reqBody,
			delegate (RES_CharacterEquip res, int code) {
				OtherCharacter_Info.EquipButton.interactable = true;
				Popup.PopupClose();
				if (code.Equals(200)) {
					ModeInit("None");
					Request_CharacterList();
				}
			}
		);
	}

	/// <summary>
	/// Posts SelectList as the characters to consume. On "OK" it shows the old level and exp,
	/// starts the count-up effects and rebuilds the list from the reply. "NOT_ENOUGH_GOLD" uses a
	/// common message, and any other result is shown through the localization key "character." plus
	/// the result.
	/// </summary>
	public void LevelUp () {
		LevelUpExp = 0f;
		StopCoroutine("LevelUpEffect");

		REQ_CharacterLevelUp reqBody = new REQ_CharacterLevelUp();
		reqBody.list = SelectList;

		Master.HttpPostSend<RES_CharacterLevelUp>("character/levelup", reqBody,
			delegate (RES_CharacterLevelUp res, int code) {
				if (code.Equals(200)) {
					if (res.result.Equals("OK")) {
						ContentList = new List<UserCharacter>();
						Popup.TouchBlockEnable();

						// Captured before InitDefaultChar, which may re-equip the default entry
						// and replace EquipCharacter.
						LvUpBeforeCharacter = EquipCharacter;

						InitDefaultChar(string.IsNullOrEmpty(res.equipCharacter) || res.equipCharacter.Equals("male") || res.equipCharacter.Equals("female"));

						UserInfo.userGold = res.userGold;
						UserInfo.userGem = res.userGem;
						UserInfo.userVitamin = res.userVitamin;
						Master.GetUserInfoRefresh();

						verticleScroll.scrollRect.verticalNormalizedPosition = 1f;
						EquipCharacter_Info.EquipExpSlider.maxValue = LvUpBeforeCharacter.characterExpMax;
						EquipCharacter_Info.EquipExpSlider.value = LvUpBeforeCharacter.characterExp;
						EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(LvUpBeforeCharacter.characterExp, 0) + "</color> / " + Helper.FormatComma(LvUpBeforeCharacter.characterExpMax, 0);
						EquipCharacter_Info.EquipCharLevelText.text = LvUpBeforeCharacter.characterLevel.ToString();

						// Both coroutines start only when the equipped id is in the returned list.
						// StartCoroutine runs LevelUpEffect up to its first yield immediately, so
						// isLvUpEffect is already true when Request_CharListInit runs below.
						int equipId = res.equipCharacter.ToInt();
						int foundIndex = res.userCharacterList.FindIndex(obj => obj.characterId.Equals(equipId));
						if (foundIndex > -1) {
							StartCoroutine("ExpPlusAnimation");
							StartCoroutine("LevelUpEffect", res.userCharacterList[foundIndex]);
						}

						// Repackages the level-up reply as a list reply so it can share the
						// rebuild in Request_CharListInit.
						RES_CharacterList reqChar = new RES_CharacterList();
						reqChar.equipCharacter = res.equipCharacter;
						reqChar.characterSlot = res.characterSlot;
						reqChar.characterSlotMax = res.characterSlotMax;
						reqChar.userCharacterList = res.userCharacterList;

						ShadowObject.SetActive(false);
						ListHeight = 0f;

						Request_CharListInit(reqChar);
					} else if (res.result.Equals("NOT_ENOUGH_GOLD")) {
						Popup.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGold"), false);
					} else {
						Popup.CustomPopupOpen(ScriptLocalization.Get("character." + res.result), false);
					}
				}
			}
		);
	}

	/// <summary>
	/// Flies a plus icon from each selected card to the exp bar, one every 0.15 s from the last
	/// selection to the first, after a 0.6 s start delay. isExpEffect stays true for the whole run,
	/// and LevelUpEffect waits on it.
	/// </summary>
	private IEnumerator ExpPlusAnimation () {
		isExpEffect = true;
		int index = SelectList.Count - 1;
		yield return new WaitForSeconds(0.6f);
		Transform ExpTransform = null;
		GameObject plusObject = null;
		while (index >= 0) {
			ExpTransform = SelreriaChain.FindChild(LevelUpListPanel, SelectList[index] + "");

			plusObject = Instantiate(CharLevelUp_Prefab.PlusEffects[3].gameObject);
			plusObject.name = "Plus_" + index;
			// More than five selections use the two-row layout, so the icon is placed at
			// Row2Rects[index]. Otherwise it goes to Row1Rects[index].
			if (SelectList.Count > 5) {
				plusObject.SetParent(CharLevelUp_Prefab.Plus2Parent);
				plusObject.rectTransform().localPosition = CharLevelUp_Prefab.Row2Rects[index].localPosition;
			} else {
				plusObject.SetParent(CharLevelUp_Prefab.PlusParent);
				plusObject.rectTransform().localPosition = CharLevelUp_Prefab.Row1Rects[index].localPosition;
			}
			plusObject.rectTransform().localScale = Vector3.zero;
			ExpTransform.DOScale(0f, 0.25f);
			// Copies the card's scale before its 0.25 s shrink has advanced, so the icon starts at
			// the card's current size.
			plusObject.rectTransform().localScale = ExpTransform.localScale;
			StartCoroutine(ScaleChange(plusObject.rectTransform(), 0.25f));
			Destroy(plusObject, 0.6f);
			// The icon reaches the exp bar in 0.48 s and leaves an end effect there. The icon
			// itself is destroyed at 0.6 s.
			plusObject.transform.DOMove(CharLevelUp_Prefab.ExpToRect.transform.position, 0.48f).OnComplete(delegate {
				GameObject chipPrefab = Instantiate(CharLevelUp_Prefab.EndEffect);
				chipPrefab.SetParent(CharLevelUp_Prefab.ExpToRect.transform);
				chipPrefab.rectTransform().anchoredPosition = new Vector3(0f, -10f, 0f);
				chipPrefab.localScale(Vector3.one);
			});
			yield return new WaitForSeconds(0.15f);
			index--;
		}
		isExpEffect = false;
	}

	/// <summary>
	/// Grows the target to 1.75 over duration, then shrinks it to 0.1 over a second duration.
	/// </summary>
	private IEnumerator ScaleChange (RectTransform rect, float duration) {
		rect.DOScale(1.75f, duration);
		yield return new WaitForSeconds(duration);
		rect.DOScale(0.1f, duration);
		yield return new WaitForSeconds(duration);
	}

	/// <summary>
	/// Counts the exp bar up from the old values by LevelUpExp, advancing one level each time the
	/// bar fills. It then waits for ExpPlusAnimation, closes the effect or the touch block, resets
	/// the level-up selection, and equips afterCharacter. The starting level is parsed from the
	/// level text that LevelUp has just set.
	/// </summary>
	private IEnumerator LevelUpEffect (UserCharacter afterCharacter) {
		isLvUpEffect = true;
		EffectLevel = EquipCharacter_Info.EquipCharLevelText.text.ToInt();
		float value = 0;
		Master.PlaySound("characterLevelUp");
		yield return new WaitForSeconds(0.7f);
		if (EquipCharacter_Info.EquipAbilityLeft.AbilityRect.anchoredPosition.x > -300f) {
			EquipCharacter_Info.EquipAbilityLeft.ObjectClose();
		}
		while (LevelUpExp > 0) {
			// The step per frame grows with level: level 12 gives 12/5 + 1 = 3. Each step is
			// clamped to the exp left to add and to the room left in the bar.
			value = EffectLevel / 5 + 1;
			if (value > LevelUpExp) {
				value = LevelUpExp;
			}
			if (value > (EquipCharacter_Info.EquipExpSlider.maxValue - EquipCharacter_Info.EquipExpSlider.value)) {
				value = EquipCharacter_Info.EquipExpSlider.maxValue - EquipCharacter_Info.EquipExpSlider.value;
			}

			LevelUpExp -= value;
			EquipCharacter_Info.EquipExpSlider.value += value;
			// When the bar fills, the level goes up. Because the step was clamped to the room
			// left, subtracting the maximum brings the value back to 0 before the next level's
			// maximum is loaded. Past the end of ExpMax_List the remaining exp is dropped and
			// "Max" is shown.
			if (EquipCharacter_Info.EquipExpSlider.value >= EquipCharacter_Info.EquipExpSlider.maxValue) {
				if (!CharLevelUp_Prefab.gameObject.activeSelf) {
					Popup.PopupOpen(CharLevelUp_Prefab.gameObject, false);
				}
				EffectLevel++;
				EquipCharacter_Info.EquipCharLevelText.text = EffectLevel + "";
				if (EffectLevel < ExpMax_List.Count) {
					EquipCharacter_Info.EquipExpSlider.value -= EquipCharacter_Info.EquipExpSlider.maxValue;
					EquipCharacter_Info.EquipExpSlider.maxValue = ExpMax_List[EffectLevel].characterExpMax;
				} else {
					LevelUpExp = 0;
					EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>Max</color>";
				}
			}
			// Once "Max" is written, the text is left alone for the rest of the loop.
			if (!EquipCharacter_Info.EquipExpText.text.Equals("<color=#FED51B>Max</color>")) {
				EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.value, 0) + "</color> / " + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.maxValue, 0);
			}
			yield return 0;
		}
		while (isExpEffect) {
			yield return 0;
		}
		// The touch block opened by LevelUp is closed here, either by the level-up effect's own
		// close or directly when no level was gained.
		if (CharLevelUp_Prefab.gameObject.activeSelf) {
			CharLevelUp_Prefab.EffectClose();
		} else {
			Popup.PopupClose(Popup.TouchBlockObject);
		}
		if (EquipCharacter != null) {
			EquipCharacter_Info.EquipCharLevelText.text = EquipCharacter.characterLevel.ToString();
			EquipCharacter_Info.EquipExpSlider.maxValue = EquipCharacter.characterExpMax;
			EquipCharacter_Info.EquipExpSlider.value = EquipCharacter.characterExp;
			EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(EquipCharacter.characterExp, 0) + "</color> / " + Helper.FormatComma(EquipCharacter.characterExpMax, 0);
		}

		SelectList.RemoveRange(0, SelectList.Count);
		SelreriaChain.Clear(LevelUpListPanel);

		isTouch = false;
		SelectModePrice = 0;
		LevelUpPriceText.text = Helper.FormatComma(SelectModePrice, 0);
		LevelUpPopup.ModeButton.SetButton(false);

		isLvUpEffect = false;
		LvUpBeforeCharacter = null;

		InitEquip(afterCharacter);

		yield return new WaitForSeconds(1f);
		LevelUpPopup.ModeInfoText.enabled = true;
	}

	/// <summary>
	/// Enables the touch block before posting. Every failure path closes it. On "OK" SellAnimation
	/// closes it after the cards have flown away.
	/// </summary>
	public void CharacterSell () {
		LevelUpExp = 0f;
		StopCoroutine("LevelUpEffect");
		Popup.TouchBlockEnable();

		REQ_CharacterSell reqBody = new REQ_CharacterSell();
		reqBody.list = SelectList;

		Master.HttpPostSend<RES_CharacterSell>("character/sell", reqBody,
			delegate (RES_CharacterSell res, int code) {
				if (code.Equals(200)) {

				if (res.result.Equals("OK")) {
					ContentList = new List<UserCharacter>();
					InitDefaultChar(string.IsNullOrEmpty(res.equipCharacter) || res.equipCharacter.Equals("male") || res.equipCharacter.Equals("female"));

					afterResource[0] = res.userGem;
					afterResource[1] = res.userGold;
					afterResource[2] = res.userVitamin;
					// The coins from the sale are passed to SellAnimation. The new totals in
					// afterResource are applied only when SellAnimation calls PlusUserResource.
					StartCoroutine("SellAnimation", res.sellGold);

					isTouch = false;
					ListHeight = 0f;
					SelectModePrice = 0;
					SellPriceText.text = Helper.FormatComma(SelectModePrice, 0);
					SellPopup.ModeButton.SetButton(false);
					ShadowObject.SetActive(false);

					RES_CharacterList reqChar = new RES_CharacterList();
					reqChar.equipCharacter = res.equipCharacter;
					reqChar.characterSlot = res.characterSlot;
					reqChar.characterSlotMax = res.characterSlotMax;
					reqChar.userCharacterList = res.userCharacterList;

					Request_CharListInit(reqChar);
				} else {
					Popup.PopupClose(Popup.TouchBlockObject);
					Popup.CustomPopupOpen(ScriptLocalization.Get("character." + res.result), false);
				}
				} else {
					Popup.PopupClose(Popup.TouchBlockObject);
				}
			}
		);
	}

	/// <summary>
	/// Moves each sold card under ToTargetRect while keeping its anchored position. It then flies
	/// the cards to ToMoveRect 0.1 s apart, from the last selection to the first, with an end
	/// effect after the final card. Finally it destroys them and shows the gain.
	/// </summary>
	private IEnumerator SellAnimation (long value) {
		int index = SelectList.Count - 1;
		yield return new WaitForSeconds(0.08f);
		Vector3 temp = Vector3.zero;
		while (index >= 0) {
			Transform ExpTransform = SelreriaChain.FindChild(SellListPanel, SelectList[index] + "");
			temp = ExpTransform.GetComponent<RectTransform>().anchoredPosition3D;
			ExpTransform.SetParent(SellPopup.ToTargetRect);
			ExpTransform.GetComponent<RectTransform>().anchoredPosition3D = temp;
			ExpTransform.SetAsFirstSibling();
			index--;
		}
		index = SelectList.Count - 1;
		float time = 0f;
		while (index >= 0) {
			Transform ExpTransform = SellPopup.ToTargetRect.FindChild(SelectList[index] + "");
			ExpTransform.DOMove(SellPopup.ToMoveRect.position, 0.2f);
			if (index.Equals(0)) {
				yield return new WaitForSeconds(0.075f);
				GameObject ginFx = Instantiate(SellPopup.EndEffect);
				ginFx.SetParent(SellPopup.ToTargetRect);
				ginFx.rectTransform().anchoredPosition = Vector3.zero;
				ginFx.localScale(Vector3.one);
				yield return new WaitForSeconds(0.025f);
			} else {
				yield return new WaitForSeconds(0.1f);
			}
			time += 0.1f;
			index--;
		}
		yield return new WaitForSeconds(0.05f);
		index = 0;
		while (index < SelectList.Count) {
			Destroy(SellPopup.ToTargetRect.FindChild(SelectList[index] + "").gameObject);
			index++;
		}
		index = 10;
		// EffectIndex 1 selects the second floating-text anchor, TextEffectRects[1], for the gain.
		EffectIndex = 1;
		SelectList.RemoveRange(0, SelectList.Count);
		SelreriaChain.Clear(SellListPanel);
		PlusUserResource(value, EffectIndex);
		Popup.PopupClose(Popup.TouchBlockObject);
		yield return new WaitForSeconds(1f);
		SellPopup.ModeInfoText.enabled = true;
		SellPopup.ModeSellInfoText.enabled = false;
	}

	/// <summary>
	/// Spawns a plus icon on rectObject and reparents it under PlusParent. SetParent keeps its
	/// world position. After 0.18 s the icon appears at half scale, rises 15 units over 0.48 s, and
	/// fades out during its second 0.25 s.
	/// </summary>
	private IEnumerator GoldEffectShow (Transform rectObject) {
		RectTransform plusObject = Instantiate(CharLevelUp_Prefab.PlusEffects[1].gameObject).GetComponent<RectTransform>();
		plusObject.localScale = Vector2.zero;
		plusObject.transform.SetParent(rectObject);
		plusObject.anchoredPosition = Vector3.zero;
		plusObject.SetParent(CharLevelUp_Prefab.PlusParent.transform);
		yield return new WaitForSeconds(0.18f);
		plusObject.localScale = Vector2.one * 0.5f;
		plusObject.GetComponent<Image>().DOFade(0, 0.25f).SetDelay(0.25f);
		plusObject.DOAnchorPosY(plusObject.rect.y + 15, 0.48f);
		Destroy(plusObject, 0.5f);
	}

	/// <summary>
	/// Changes the image's sprite every 0.4 s until the image is destroyed. The sprites are read
	/// from Sprites starting at 2 * EffectIndex, so EffectIndex 1 gives indexes 2, 3 and so on.
	/// </summary>
	private IEnumerator ImageChange (Image image) {
		int index = 0;
		while (image != null) {
			yield return new WaitForSeconds(0.4f);
			if (image != null) {
				image.sprite = CharLevelUp_Prefab.Sprites[index + 2 * EffectIndex];
			}
			index++;
		}
	}

	/// <summary>
	/// Shows a floating amount under TextEffectRects[target] that rises 25 units over 0.5 s and is
	/// then destroyed. A positive amount also commits the afterResource totals to UserInfo. A
	/// negative amount is drawn in the minus colours. Zero leaves the prefab text as it is.
	/// </summary>
	public void PlusUserResource (long plusValue, int target) {
		GameObject chipPrefab = Instantiate(CharLevelUp_Prefab.EffectTextObejct);
		chipPrefab.SetParent(CharLevelUp_Prefab.TextEffectRects[target]);
		chipPrefab.transform.localScale = Vector3.one;
		chipPrefab.rectTransform().sizeDelta = new Vector2(121, 50);
		// Target 2 centres the text. Every other target anchors it bottom-right at its pivot.
		if (target != 2) {
			chipPrefab.rectTransform().pivot = new Vector2(1, 0);
		} else {
			chipPrefab.rectTransform().pivot = Vector2.one * 0.5f;
			chipPrefab.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		}
		chipPrefab.rectTransform().anchoredPosition = Vector3.zero;
		Destroy(chipPrefab, 1.5f);
		if (plusValue > 0L) {
			chipPrefab.GetComponent<Text>().text = "+" + plusValue.FormatComma(0);
			UserInfo.userGem = afterResource[0];
			UserInfo.userGold = afterResource[1];
			UserInfo.userVitamin = (int)afterResource[2];
		} else if (plusValue < 0L) {
			chipPrefab.GetComponent<Text>().text = plusValue.FormatComma(0);
			chipPrefab.GetComponent<Text>().color = Helper.MinusTextColor;
			chipPrefab.GetComponent<Outline>().effectColor = Helper.MinusOutColor;
		}

		Master.GetUserInfoRefresh();
		SelreriaChain.rectTransform(chipPrefab).DOAnchorPos(new Vector2(0f, 25f), 0.5f).OnComplete(delegate {
			Destroy(chipPrefab);
		});
	}

	/// <summary>
	/// Resets to browse mode and closes the popups above this one, then asks the server for the
	/// purchase terms and the time of the last free character. The get popup opens once the reply
	/// arrives.
	/// </summary>
	public void CharacterGetClick () {
		Master.ButtonSoundPlay();

		Popup.TouchBlockEnable();
		ModeInit("None");

		while (Master != null && Master.PopupStack != null && Master.PopupStack.Count > 0 && Master.PopupStack.Peek().name.Equals(name) == false) {
			Popup.PopupClose();
		}

		Master.HttpGetSend<RES_CharacterAddOpen>("character/add/open/" + UserInfo.userId,
			delegate (RES_CharacterAddOpen res, int code) {
				Popup.PopupClose(Popup.TouchBlockObject);
				if (code.Equals(200)) {
					// buyRemain is divided by 1000 and added as seconds to the 1970 UTC epoch.
					// Both this time and the current time are shifted by the same 9 hours, so the
					// elapsed span is unaffected.
					DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
					dateTime = dateTime.AddSeconds(res.buyRemain / 1000);
					dateTime = dateTime.AddHours(9);
					TimeSpan sec = DateTime.UtcNow.AddHours(9f) - dateTime;

					long restSec = (long) sec.TotalSeconds;
					// A free get needs 86400 s (24 h) since the last one. For example, 72000 s
					// elapsed starts a 14400 s countdown.
					isGetFree = restSec >= 86400;
					GetPopup.GetFreeButton.SetButton(isGetFree);
					GetPopup.GetFreeObject.SetActive(isGetFree);
					GetPopup.TimeCheckObject.SetActive(!isGetFree);
					if (!isGetFree) {
						StartCoroutine("TimerCheck", (86400 - restSec));
					}

					buyType = res.buyType;
					buyValue = res.buyValue;

					// "Gem" and "Gold" pick their currency icon. Any other type keeps the current
					// sprite.
					switch (buyType) {
						case "Gem":
							GetPopup.BuyTypeImage.sprite = GetPopup.BuyTypeSprite[0];
							break;
						case "Gold":
							GetPopup.BuyTypeImage.sprite = GetPopup.BuyTypeSprite[1];
							break;
					}

					GetPopup.GetButton.SetButton(true);
					GetPopup.GetValue = buyValue;
					GetPopup.BuyValueText.text = Helper.FormatComma(buyValue, 0);
					if (Master.PopupStack.Count > 1) {
						if (Master.PopupStack.Peek().name.Equals("ModeLevelUp") || Master.PopupStack.Peek().name.Equals("ModeSell")) {
							ModeInit("None");
						}
					}
					Popup.PopupOpen(GetPopup.gameObject, false);
				}
			}
		);
	}

	/// <summary>
	/// Counts checkTimer down by frame time and redraws only when the seconds value changes. At one
	/// hour or more it shows hours and minutes, otherwise minutes and seconds: 3725 gives "01  02"
	/// and 125 gives "02  05". One second after reaching zero it enables the free get.
	/// </summary>
	private IEnumerator TimerCheck (float checkTimer) {
		int sec = -1;
		StartCoroutine(Helper.ColonEffect(GetPopup.TimeColonObject));
		while (checkTimer > 0) {
			checkTimer -= Time.deltaTime;
			if (sec.Equals((int)(checkTimer % 60))) {
				yield return 0;
			} else {
				sec = (int)(checkTimer % 60);
				int min = (int)(checkTimer / 60f) % 60;
				int hour = (int)(checkTimer / 3600f);
				if (hour > 0) {
					GetPopup.TimeCheckText.text = string.Format("{0:D2}  {1:D2}", hour, min);
				} else {
					GetPopup.TimeCheckText.text = string.Format("{0:D2}  {1:D2}", min, sec);
				}

				yield return 0;
			}
		}
		yield return new WaitForSeconds(1f);
		GetPopup.GetFreeButton.SetButton(true);
		GetPopup.GetFreeObject.SetActive(true);
		GetPopup.TimeCheckObject.SetActive(false);
	}

	/// <summary>
	/// Closes the sort dropdown only if it is open, so this call never opens it.
	/// </summary>
	public void SortListClose () {
		if (SortListObject.activeSelf) {
			SortDropdownClick();
		}
	}

	public void SortDropdownClick () {
		SortListObject.SetActive(!SortListObject.activeSelf);
		if (SortListObject.activeSelf) {
			SortArrowRect.localRotation = Quaternion.Euler(0f, 0f, 180f);
		} else {
			SortArrowRect.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Clears a pending selection, sorts every entry after index 0 by the chosen standard, and
	/// flips that standard's direction. Each standard keeps its own direction in its image's
	/// sprite. A tap on a standard whose sprite is not AscSprite sorts ascending and sets
	/// AscSprite, and the next tap reverses to descending and sets DescSprite.
	/// </summary>
	public void SortDropSelect (int sortStandard) {
		if (SelectList.Count > 0) {
			// The first selected value is used here as an index into ContentList.
			ContentList[(int)SelectList[0]].isSelect = false;
			ContentList[(int)SelectList[0]].ListPrefab.EquipRoundImage.enabled = false;
			SelectList.Remove(SelectList[0]);
			EquipCharacter_Info.EquipAbilityLeft.ObjectDisable();
			OtherCharacter_Info.Cancle_Click();
		}
		SortArrowRect.localRotation = Quaternion.Euler(0f, 0f, 0f);
		SortListObject.SetActive(false);
		SortDefaultObject.SetActive(false);
		SortSelectObject.SetActive(true);

		if (sortStandard.Equals(0)) {
			// Sorting from index 1 keeps the equipped entry first. It needs ContentList to hold at
			// least that entry.
			ContentList.Sort(1, ContentList.Count - 1, new CompareGetAsc());
		} else if (sortStandard.Equals(1)) {
			ContentList.Sort(1, ContentList.Count - 1, new CompareLevelAsc());
		} else if (sortStandard.Equals(2)) {
			ContentList.Sort(1, ContentList.Count - 1, new CompareNameAsc());
		}
		if (SortStandardImage[sortStandard].sprite.Equals(AscSprite)) {
			ContentList.Reverse(1, ContentList.Count - 1);
			SortStandardImage[sortStandard].sprite = DescSprite;
		} else {
			SortStandardImage[sortStandard].sprite = AscSprite;
		}
		DefaultShowIndex = 0;
		if (verticleScroll.gameObject.activeInHierarchy && verticleScroll.totalNumberItem > 0) {
			verticleScroll.Setup(verticleScroll.totalNumberItem);
		}

		SortText.text = SortStandardText[sortStandard].text;
		SortImage.sprite = SortStandardImage[sortStandard].sprite;
	}

	/// <summary>
	/// Marks each ability with an up or down arrow by comparing the equipped character with the
	/// selected one, matched by ability name. Abilities present on only one side get an up arrow.
	/// Matched entries are also removed from SelectAbilityPrefabs, so afterwards that list holds
	/// only the prefabs of unmatched selected abilities.
	/// </summary>
	public void AbilityCompare () {
		List<Ability> equipAbility = new List<Ability>();
		if(EquipCharacter.abilityList != null) {
			for(int i=0; i<EquipCharacter.abilityList.Count; i++) {
				equipAbility.Add(EquipCharacter.abilityList[i]);
			}
		}

		List<Ability> selectAbility = new List<Ability>();
		if(OtherCharacter_Info.userCharacter.abilityList != null) {
			for(int i=0; i<OtherCharacter_Info.userCharacter.abilityList.Count; i++) {
				selectAbility.Add(OtherCharacter_Info.userCharacter.abilityList[i]);
			}
		}

		int foundIndex = -1;
		for(int i=equipAbility.Count-1; i>-1; i--) {
			foundIndex = selectAbility.FindIndex(obj => obj.ability.Equals(equipAbility[i].ability));
			if (foundIndex > -1) {
				// For "VIT_DEC" the values are compared as abilityValue minus addValue, and the
				// arrows are reversed. For example, equipped 5 - 1 = 4 against selected 3 - 0 = 3
				// gives equipped down and selected up.
				if (equipAbility[i].ability.Equals("VIT_DEC")) {
					if(equipAbility[i].abilityValue - equipAbility[i].addValue == selectAbility[foundIndex].abilityValue - selectAbility[foundIndex].addValue) {
						EquipAbilityPrefabs[i].CompareImage.enabled = false;
						SelectAbilityPrefabs[foundIndex].CompareImage.enabled = false;
					} else {
						if (equipAbility[i].abilityValue - equipAbility[i].addValue > selectAbility[foundIndex].abilityValue - selectAbility[foundIndex].addValue) {
							EquipAbilityPrefabs[i].CompareImage.sprite = DownSprite;
							SelectAbilityPrefabs[foundIndex].CompareImage.sprite = UpSprite;
						} else {
							EquipAbilityPrefabs[i].CompareImage.sprite = UpSprite;
							SelectAbilityPrefabs[foundIndex].CompareImage.sprite = DownSprite;
						}
						SelectAbilityPrefabs[foundIndex].CompareImage.enabled = true;
						EquipAbilityPrefabs[i].CompareImage.enabled = true;
					}
				} else {
					// For other abilities the values are compared as the sum. For example,
					// equipped 10 + 2 = 12 against selected 10 gives equipped up and selected
					// down. Equal values hide both arrows.
					if(equipAbility[i].abilityValue + equipAbility[i].addValue == selectAbility[foundIndex].abilityValue + selectAbility[foundIndex].addValue) {
						EquipAbilityPrefabs[i].CompareImage.enabled = false;
						SelectAbilityPrefabs[foundIndex].CompareImage.enabled = false;
					} else {
						if (equipAbility[i].abilityValue + equipAbility[i].addValue > selectAbility[foundIndex].abilityValue + selectAbility[foundIndex].addValue) {
							EquipAbilityPrefabs[i].CompareImage.sprite = UpSprite;
							SelectAbilityPrefabs[foundIndex].CompareImage.sprite = DownSprite;
						} else {
							EquipAbilityPrefabs[i].CompareImage.sprite = DownSprite;
							SelectAbilityPrefabs[foundIndex].CompareImage.sprite = UpSprite;
						}
						SelectAbilityPrefabs[foundIndex].CompareImage.enabled = true;
						EquipAbilityPrefabs[i].CompareImage.enabled = true;
					}
				}
				// Removing the match from both the ability list and the prefab list keeps their
				// indexes aligned for the next search and the final loop.
				selectAbility.RemoveRange(foundIndex, 1);
				SelectAbilityPrefabs.RemoveRange(foundIndex, 1);
			} else if(i < EquipAbilityPrefabs.Count) {
				EquipAbilityPrefabs[i].CompareImage.sprite = UpSprite;
				EquipAbilityPrefabs[i].CompareImage.enabled = true;
			}
		}

		for (int i = selectAbility.Count - 1; i > -1; i--) {
			SelectAbilityPrefabs[i].CompareImage.sprite = UpSprite;
			SelectAbilityPrefabs[i].CompareImage.enabled = true;
		}
	}

	/// <summary>
	/// While the object is active, waits a random whole 3 to 9 seconds and then activates
	/// LightObjects.
	/// </summary>
	private IEnumerator LightEnable () {
		while (gameObject.activeSelf) {
			yield return new WaitForSeconds(UnityEngine.Random.Range(3, 10));
			LightObjects.SetActive(true);
		}
	}

	/// <summary>
	/// Does nothing until the list has a row height and the scroll bar is showing. After that the
	/// shadow shows only while the scroll position is above ListHeight.
	/// </summary>
	public void ShadowShowCheck () {
		if (ListScrollBar.activeSelf && ListHeight > 0f) {
			ShadowObject.SetActive((verticleScroll.scrollRect.verticalNormalizedPosition > ListHeight));
		}
	}
}
