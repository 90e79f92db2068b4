/*
 * A list row that shows one owned character and handles taps on it. The owning CharacterPopup
 * first sets index, Character_Popup and Character_Info, then calls PrefabInit. PrefabInit links
 * the character back to this row, restores its selected state and equipped background, picks the
 * sprite, name and offset from characterName, and fills the exp bar. CharacterSelect is the tap
 * handler. In "Levelup" or "Sell" mode it toggles the character in the popup's SelectList, copies
 * this row into that mode's list panel, and updates the running price and exp, which drives the
 * CharacterModePopup animation. In "None" mode it shows or hides this character in the popup's
 * other-character panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using I2.Loc;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

public class CharacterListPrefab : MonoBehaviour {

	public RectTransform ObejctRect;
	public Image CharacterImage;
	public RectTransform CharacterImageRect;
	public Text CharacterLevelText;
	public Text CharacterNameText;
	public Slider ExpBarSlider;
	public Text ExpBarText;
	public Sprite NoCharacterSprite;
	public Image EquipBGImage;
	public Sprite NoEquipBGSprite;
	public Sprite EquipBGSprite;
	public Image EquipRoundImage;
	public Sprite NoEquipRoundSprite;
	public Sprite EquipRoundSprite;
	public CharacterModePopup LevelUpMode_Popup;
	[HideInInspector]
	public int index;
	[HideInInspector]
	public CharacterPopup Character_Popup;
	[HideInInspector]
	public UserCharacter Character_Info;
	private long lastTime = 0;
	
	private Transform ListPanelTransform;
	private TimeSpan ts;

	private EquipCharacterInfo EquipCharacter_Info;

	//プレハブセット
	public void PrefabInit()
	{
		// Cached because CharacterSelect reads its exp text for the Max check, so PrefabInit must
		// run before the first tap.
		EquipCharacter_Info = Character_Popup.EquipCharacter_Info;
		// Back-reference that lets another row's tap reach this row's EquipRoundImage and switch
		// it off.
		Character_Info.ListPrefab = this;
		if(!Character_Popup.SelectMode.Equals("None")) {
			// Restores the mark when a row is rebuilt while a mode is active: a character whose id
			// is already in SelectList comes back selected.
			Character_Popup.ContentList[index].isSelect = Character_Popup.SelectList.Contains(Character_Info.characterId);
		}
		
		// Named by id so the copies made on selection carry the same name and can be found with
		// FindChild and destroyed on deselect.
		this.name = Character_Info.characterId.ToString();
		
		// 装備してるキャラと該当キャラが同じならボタンを押せないようにする
		this.gameObject.GetComponent<Button>().interactable = !Character_Popup.GetEquipChar().Equals(Character_Info);
		
		// 装備してるキャラと該当キャラの画像を装備してる背景の色に変える
		if(Character_Popup.GetEquipChar().Equals(Character_Info))
		{
			EquipBGImage.sprite = EquipBGSprite;
			EquipRoundImage.sprite = EquipRoundSprite;
			EquipRoundImage.enabled = true;
		}
		else
		{
			EquipBGImage.sprite = NoEquipBGSprite;
			EquipRoundImage.sprite = NoEquipRoundSprite;
			EquipRoundImage.enabled = Character_Popup.ContentList[index].isSelect;
		}

		// With an empty characterName the row keeps this placeholder, and the image's enabled flag
		// and the name text are not touched.
		CharacterImage.sprite = NoCharacterSprite;
		CharacterLevelText.text = Character_Info.characterLevel.ToString();

		if (!string.IsNullOrEmpty(Character_Info.characterName))
		{
			CharacterImage.enabled = true;

			// Defaults for every named character. The male and female cases change only the scale,
			// and the other cases change only the position. A name matched by no case keeps these
			// defaults, the placeholder sprite and the old name text.
			CharacterImageRect.localScale = Vector2.one * 0.37f;
			CharacterImageRect.anchoredPosition = new Vector2(-45, -77);

			switch(Character_Info.characterName)
			{
			case "male":
				// Each case uses a fixed slot (0 to 5) of the lobby's CharacterSprites, so that
				// array's order must match these cases.
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[0];
				CharacterNameText.text = "MALE";
				CharacterImageRect.localScale = Vector2.one * 0.3f;
				break;
			case "female":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[1];
				CharacterNameText.text = "FEMALE";
				CharacterImageRect.localScale = Vector2.one * 0.3f;
				break;
			case "CI_001":
			case "Dino-Ryan":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[2];
				CharacterNameText.text = "Dino Ryan";
				CharacterImageRect.anchoredPosition = new Vector2(-54, -79);
				break;

			case "CI_002":
			case "Singer-Ryan":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[3];
				CharacterNameText.text = "Singer Ryan";
				CharacterImageRect.anchoredPosition = new Vector2(-40, -90);
				break;

			case "CI_003":
			case "Ryan":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[4];
				CharacterNameText.text = "Ryan";
				CharacterImageRect.anchoredPosition = new Vector2(-58, -95);
				break;

			case "CI_004":
			case "Doctor-Ryan":
				CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[5];
				CharacterNameText.text = "Doctor Ryan";
				CharacterImageRect.anchoredPosition = new Vector2(-58, -93);
				break;
			}
		}
		
		// データを読んで経験値を現在の値に更新する　MaxValueは現在のキャラの最高値にしなければならない
		ExpBarSlider.maxValue = Character_Info.characterExpMax;
		// maxValue is set first because a Unity Slider clamps value to its range, so a value above
		// the old maximum would otherwise be cut.
		ExpBarSlider.value = Character_Info.characterExp;
		ExpBarText.text = "<color=#FFD40C>" + Character_Info.characterExp + "</color>"  + " / " + Character_Info.characterExpMax;
	}
	
	//キャラクター選択時
	public void CharacterSelect()
	{
		// isTouch is a popup-wide guard against overlapping taps. Every return below resets it, so
		// any new early return must do the same or no row will respond again.
		if (Character_Popup.isTouch)
			return;

		Character_Popup.isTouch = true;

		Character_Popup.SortListClose();

		MasterAgent.Instance.ButtonSoundPlay();
		
		//判別条件がある場合には、選択したキャラクターを選抜処理する
		if(!Character_Popup.SelectMode.Equals("None"))
		{
			// Entries with an id below 1 cannot be picked in a mode.
			if (Character_Info.characterId < 1) {
				Character_Popup.isTouch = false;
				return;
			}
			// A new pick is refused once SelectList already holds 10 ids (Count > 9). Removing a
			// pick still works, because the check needs isSelect to be false.
			if (!Character_Popup.ContentList[index].isSelect && Character_Popup.SelectList.Count > 9)
			{
				Character_Popup.Popup.CustomPopupOpen(ScriptLocalization.Get("character.selectMax"), false);
				Character_Popup.isTouch = false;
				return;
			}
			if(!Character_Popup.ContentList[index].isSelect)
			{
				// 'Max' show if equip char' level is max
				if (Character_Popup.SelectMode.Equals("Levelup")
				    && EquipCharacter_Info.EquipExpText.text.Equals("<color=#FED51B>Max</color>") )
				{
					// This compares against the exact string the exp animation writes at the top
					// level, so the two strings must change together.
					Character_Popup.Popup.CustomPopupOpen(ScriptLocalization.Get("character.CHARACTER_MAX_LEVEL"), false);
					Character_Popup.isTouch = false;
					return;
				}

				// Check player's gold
				if (Character_Popup.SelectMode.Equals("Levelup")  && UserInfo.userGold < Character_Popup.SelectModePrice + Character_Info.levelupPrice) {
					Character_Popup.Popup.CustomPopupOpen (ScriptLocalization.Get ("common.notEnoughGoldGoBuy"), false, POPUP_TYPE.YES_NO, delegate {
						Character_Popup.Popup.Lobby.ResourceShopClick ("Gold");
					});
					Character_Popup.isTouch = false;
					return;
				}
				// 選択したキャラクターを選ぶ状態にする
				// 選ばれたキャラクターボタンは押せない状態にする
				Character_Popup.ContentList[index].isSelect = !Character_Popup.ContentList[index].isSelect;
				Character_Popup.SelectList.Add(Character_Info.characterId);
				// 選択するキャラの情報、経験値や値段等をプラスしていく
				GameObject obj = Instantiate(this.gameObject) as GameObject;
				obj.name = Character_Info.characterId.ToString();
				obj.GetComponent<Button>().interactable = false;
				if(Character_Popup.SelectMode.Equals("Levelup"))
				{
					SelreriaChain.SetParent(obj, Character_Popup.LevelUpListPanel, false);
					Character_Popup.LevelUpPopup.ModeInfoText.enabled = false;
					
					// expPlusValue is the amount still to animate, and LevelUpExp is the running
					// total. The coroutine is started only when not already running, so a single
					// loop drains the pending amount.
					LevelUpMode_Popup.expPlusValue += Character_Info.levelupExp;
					Character_Popup.LevelUpExp += Character_Info.levelupExp;
					// エクスペリメント演出をしてない場合は演出をスタートする
					if(!LevelUpMode_Popup.isExpPlus)
					{
						LevelUpMode_Popup.ExpPlusEffectStart();
					}

					// レベルアップ時行使額のフォーマット　３桁ごとにカンマを入れる
					Character_Popup.SelectModePrice += Character_Info.levelupPrice;
					Character_Popup.LevelUpPriceText.text = Helper.FormatComma(Character_Popup.SelectModePrice);
				}
				else if(Character_Popup.SelectMode.Equals("Sell"))
				{
					SelreriaChain.SetParent(obj, Character_Popup.SellListPanel, false);
					Character_Popup.SellPopup.ModeInfoText.enabled = false;
					Character_Popup.SellPopup.ModeSellInfoText.enabled = true;

					// 売却額のフォーマット　３桁ごとにカンマを入れる
					Character_Popup.SelectModePrice += Character_Info.sellPrice;
					Character_Popup.SellPriceText.text = Helper.FormatComma(Character_Popup.SelectModePrice);
				}
			}
			else
			{
				// 選ばれたキャラクターを取り消す状態にする
				Character_Popup.ContentList[index].isSelect = !Character_Popup.ContentList[index].isSelect;
				// Removal mirrors the add branch: drop the id, destroy the copy found by name, and
				// subtract the exp and price.
				Character_Popup.SelectList.Remove(Character_Info.characterId);
				// キャラの情報、経験値や値段等をマイナスしていく
				if(Character_Popup.SelectMode.Equals("Levelup"))
				{
					Destroy(Character_Popup.LevelUpListPanel.transform.FindChild(Character_Info.characterId.ToString()).gameObject);
					// The mode's hint text comes back once the last pick is gone.
					if(Character_Popup.SelectList.Count < 1)	Character_Popup.LevelUpPopup.ModeInfoText.enabled = true;
					// Removed exp goes into expMinusValue as a positive amount, which ExpMinus
					// drains from the equipped character's bar.
					LevelUpMode_Popup.expMinusValue += Character_Info.levelupExp;
					Character_Popup.LevelUpExp -= Character_Info.levelupExp;
					// エクスペリメント演出をしてない場合は演出をスタートする
					if(!LevelUpMode_Popup.isExpMinus)
					{
						LevelUpMode_Popup.ExpMinusEffectStart();
					}

					// レベルアップ時行使額のフォーマット　３桁ごとにカンマを入れる
					Character_Popup.SelectModePrice -= Character_Info.levelupPrice;
					Character_Popup.LevelUpPriceText.text = Helper.FormatComma(Character_Popup.SelectModePrice);
				}
				else if(Character_Popup.SelectMode.Equals("Sell"))
				{
					Destroy(Character_Popup.SellListPanel.transform.FindChild(Character_Info.characterId.ToString()).gameObject);
					if(Character_Popup.SelectList.Count < 1)	
					{
						Character_Popup.SellPopup.ModeInfoText.enabled = true;
						Character_Popup.SellPopup.ModeSellInfoText.enabled = false;
					}

					// 売却額のフォーマット　３桁ごとにカンマを入れる
					Character_Popup.SelectModePrice -= Character_Info.sellPrice;
					Character_Popup.SellPriceText.text = Helper.FormatComma(Character_Popup.SelectModePrice);
				}
			}
			
			if(Character_Popup.SelectMode.Equals("Levelup"))	
			{
				// The mode's action button is usable only while at least one character is picked.
				Character_Popup.LevelUpPopup.ModeButton.SetButton(Character_Popup.SelectList.Count > 0);
			}
			else if(Character_Popup.SelectMode.Equals("Sell"))
			{
				Character_Popup.SellPopup.ModeButton.SetButton(Character_Popup.SelectList.Count > 0);
			}
			
			// The round marker follows the new selected state in both branches.
			EquipRoundImage.enabled = Character_Popup.ContentList[index].isSelect;
		}
		
		// 装備してるキャラクターと異なるキャラクターの場合
		// 画面下部にキャラ情報を表示して判別条件での使用キャラクターを決めるなどで使用
		else if (!Character_Popup.GetEquipChar().Equals(Character_Info))
		{
			// 他のキャラのオブジェクト復帰フラグを元に戻す
			int selectIndex = Character_Popup.SelectList.BinarySearch(index);
			if (selectIndex > -1)
			{
				Character_Popup.SelectList.Remove(index);
			}
			else
			{
				if(Character_Popup.SelectList.Count > 0)
				{
					Character_Popup.ContentList[(int)Character_Popup.SelectList[0]].isSelect = false;
					Character_Popup.ContentList[(int)Character_Popup.SelectList[0]].ListPrefab.EquipRoundImage.enabled = false;
					Character_Popup.SelectList.Remove(Character_Popup.SelectList[0]);
				}
				Character_Popup.SelectList.Add(index);
			}
			
			//オブジェクト有効状態を変える
			Character_Popup.ContentList[index].isSelect = !Character_Popup.ContentList[index].isSelect;
			
			//有効状態である場合はキャラクター情報を設定し表示を行う
			if (Character_Popup.ContentList[index].isSelect)
			{
				Character_Popup.OtherCharacter_Info.userCharacter = Character_Info;
				
				// An already open panel is refreshed in place with CharacterInfoInit; otherwise it
				// is opened through the popup manager.
				if (Character_Popup.OtherCharacter_Info.gameObject.activeSelf)
					Character_Popup.OtherCharacter_Info.CharacterInfoInit();
				else
					Character_Popup.Popup.PopupOpen(Character_Popup.OtherCharacter_Info.gameObject, false);
			}
			//無効になった場合はオブジェクトパーツを非表示にする
			else
			{
				// Deselecting hides the left ability parts and cancels the other-character panel.
				EquipCharacter_Info.EquipAbilityLeft.ObjectDisable();
				Character_Popup.OtherCharacter_Info.Cancle_Click();
			}
			
			//選択画像の表示を有効状態に合わせて変更する
			EquipRoundImage.enabled = Character_Popup.ContentList[index].isSelect;
		}

		// Normal exit from both branches releases the tap guard.
		Character_Popup.isTouch = false;
	}
}
