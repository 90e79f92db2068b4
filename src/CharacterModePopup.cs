/*
 * Mode panel for levelling up or selling characters. It holds the copied rows of picked characters
 * and animates the equipped character's level and exp bar as picks add or remove exp. List rows
 * add to expPlusValue or expMinusValue and start ExpPlus or ExpMinus when that one is not running.
 * Each coroutine first applies the other's pending amount at once, then steps its own amount a
 * little each frame, rolling the level up or down with Character_Popup.ExpMax_List. CloseClick
 * clears the flags and amounts and stops both coroutines before returning the popup to mode
 * "None".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.Support;

public class CharacterModePopup : MonoBehaviour {
	
	public ButtonPress ModeButton;
	public Text ModeInfoText;
	public Text ModeSellInfoText;
	public Text ModePriceText;
	public GameObject ListObject;
	public RectTransform ToTargetRect;
	public RectTransform ToMoveRect;
	public GameObject EndEffect;
	public EquipCharacterInfo EquipCharacter_Info;

	[HideInInspector]
	public CharacterPopup Character_Popup;
	
	[HideInInspector]
	public float expPlusValue;
	[HideInInspector]
	public float expMinusValue;
	[HideInInspector]
	public float expMaxValue;
	
	[HideInInspector]
	public long lastTime = 0;

	[HideInInspector]
	public bool isExpPlus;
	[HideInInspector]
	public bool isExpMinus;

	void OnEnable()
	{
		// Runs on every enable, so copies left in ListObject from an earlier session are cleared.
		Init();
	}

	//ポップアップを初期化する
	public void Init()
	{
		Com.Selreria.Game.Support.SelreriaChain.Clear(ListObject);
		ModeInfoText.enabled = true;
		if(ModeSellInfoText != null)
			ModeSellInfoText.enabled = false;
		ModeButton.SetButton(false);
		ModePriceText.text = "0";
	}
	
	//閉じるボタンを押したときの処理
	public void CloseClick()
	{
		isExpPlus = false;
		isExpMinus = false;
		expPlusValue = 0;
		expMinusValue = 0;

		// Stopping by name matches the string-started coroutines below; the flags are cleared
		// first so a restarted mode begins idle.
		StopCoroutine("ExpPlus");
		StopCoroutine("ExpMinus");

		Character_Popup.Popup.PopupClose();
		Character_Popup.ModeInit("None");
	}

	public void ExpPlusEffectStart()
	{
		StartCoroutine ("ExpPlus");
	}

	public void ExpMinusEffectStart()
	{
		StartCoroutine ("ExpMinus");
	}

	IEnumerator ExpPlus()
	{
		float value = 0;

		isExpPlus = true;

		int ShowLevel = Helper.ToInt(EquipCharacter_Info.EquipCharLevelText.text);

		// While a removal is still running, its remaining amount is applied here with no yield.
		// Clearing isExpMinus then lets ExpMinus finish with nothing left to drain.
		while (isExpMinus) {
			while (expMinusValue > 0) {
				value = expMinusValue;

				if(expMaxValue > 0 && EquipCharacter_Info.EquipCharacter.characterId > 0)
				{
					// Any overflow saved at the top level is removed first, and the level text is
					// reset to the last level.
					EquipCharacter_Info.EquipCharLevelText.text = (Character_Popup.ExpMax_List.Count - 1).ToString();
					expMinusValue -= expMaxValue;
					expMaxValue = 0;
				}
				if(value > EquipCharacter_Info.EquipExpSlider.value)
				{
					value = EquipCharacter_Info.EquipExpSlider.value;
				}
				expMinusValue -= value;
				EquipCharacter_Info.EquipExpSlider.value -= value;
				
				// If the bar empties with exp still to remove, the level drops and the bar refills
				// to that level's maximum. At level 1 the rest is discarded.
				if (EquipCharacter_Info.EquipExpSlider.value.Equals(0) && expMinusValue > 0)
				{
					if(ShowLevel > 1)
					{
						ShowLevel--;
						EquipCharacter_Info.EquipExpSlider.maxValue = Character_Popup.ExpMax_List[ShowLevel].characterExpMax;
						EquipCharacter_Info.EquipExpSlider.value = EquipCharacter_Info.EquipExpSlider.maxValue;
					}
					else
					{
						expMinusValue = 0;
					}
				}
			}
			isExpMinus = false;

			EquipCharacter_Info.EquipCharLevelText.text = ShowLevel.ToString();
			EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.value) + "</color>"  + " / " + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.maxValue);
			
			yield return 0;
		}

		while (expPlusValue > 0) {
			// The step grows with level. Levels 0 to 4 move 1 per frame and level 12 moves 3. The
			// step is capped by the pending amount and by the room left on the bar.
			value = (1 + (int)(ShowLevel/5));
			if(value > expPlusValue)
			{
				value = expPlusValue;
			}
			if(value > (EquipCharacter_Info.EquipExpSlider.maxValue - EquipCharacter_Info.EquipExpSlider.value))
			{
				value = (EquipCharacter_Info.EquipExpSlider.maxValue - EquipCharacter_Info.EquipExpSlider.value);
			}
			
			expPlusValue -= value;
			
			EquipCharacter_Info.EquipExpSlider.value += value;
			
			if (EquipCharacter_Info.EquipExpSlider.value >= EquipCharacter_Info.EquipExpSlider.maxValue)
			{
				// Because the step is capped at the room left, the bar lands exactly on its
				// maximum. The subtraction below then leaves 0 for the next level, whose maximum
				// comes from ExpMax_List[ShowLevel].
				ShowLevel++;
				EquipCharacter_Info.EquipCharLevelText.text = ShowLevel.ToString();
				if(ShowLevel < Character_Popup.ExpMax_List.Count)
				{
					EquipCharacter_Info.EquipExpSlider.value -= EquipCharacter_Info.EquipExpSlider.maxValue;
					EquipCharacter_Info.EquipExpSlider.maxValue = Character_Popup.ExpMax_List[ShowLevel].characterExpMax;
				}
				else
				{
					// Past the end of ExpMax_List the rest is kept in expMaxValue and the text
					// switches to Max, which the list rows check.
					expMaxValue = expPlusValue;
					expPlusValue = 0;
					EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>Max</color>";
				}
			}
			
			// Once Max is shown, it is not overwritten with numbers.
			if(!EquipCharacter_Info.EquipExpText.text.Equals("<color=#FED51B>Max</color>"))
			{
				EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.value) + "</color>"  + " / " + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.maxValue);
				
			}
			
			yield return 0;
		}

		isExpPlus = false;
		yield break;
	}
	
	public IEnumerator ExpMinus()
	{
		float value = 0;
		
		isExpMinus = true;

		int ShowLevel = Helper.ToInt(EquipCharacter_Info.EquipCharLevelText.text);

		while (isExpPlus) {

			// Pending added exp is applied at once, resetting the bar to 0 on each level up,
			// before the removal steps begin.
			while (expPlusValue > 0) {
				value = expPlusValue;

				if(value > (EquipCharacter_Info.EquipExpSlider.maxValue - EquipCharacter_Info.EquipExpSlider.value))
				{
					value = (EquipCharacter_Info.EquipExpSlider.maxValue - EquipCharacter_Info.EquipExpSlider.value);
				}
				
				expPlusValue -= value;
				
				EquipCharacter_Info.EquipExpSlider.value += value;
				
				if (EquipCharacter_Info.EquipExpSlider.value >= EquipCharacter_Info.EquipExpSlider.maxValue)
				{
					ShowLevel++;
					
					if(ShowLevel < Character_Popup.ExpMax_List.Count)
					{
						EquipCharacter_Info.EquipExpSlider.value = 0;
						EquipCharacter_Info.EquipExpSlider.maxValue = Character_Popup.ExpMax_List[ShowLevel].characterExpMax;
					}
					else
					{
						expMaxValue = expPlusValue;
						expPlusValue = 0;
						EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>Max</color>";
					}
				}
			}
			// Zeroing here ensures the ExpPlus loop, if it resumes, finds nothing left to add.
			expPlusValue = 0;
			isExpPlus = false;
			
			EquipCharacter_Info.EquipCharLevelText.text = ShowLevel.ToString();
			if(!EquipCharacter_Info.EquipExpText.text.Equals("<color=#FED51B>Max</color>"))
			{
				EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.value) + "</color>"  + " / " + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.maxValue);
				
			}
			yield return 0;
		}
		
		while (expMinusValue > 0) {
			value = (1 + (int)(ShowLevel/5));

			if(expMaxValue > 0 && EquipCharacter_Info.EquipCharacter.characterId > 0)
			{
				EquipCharacter_Info.EquipCharLevelText.text = (Character_Popup.ExpMax_List.Count - 1).ToString();
				expMinusValue -= expMaxValue;
				expMaxValue = 0;
			}

			if(value > expMinusValue)
			{
				value = expMinusValue;
			}
			if(value > EquipCharacter_Info.EquipExpSlider.value)
			{
				value = EquipCharacter_Info.EquipExpSlider.value;
			}
			expMinusValue -= value;
			EquipCharacter_Info.EquipExpSlider.value -= value;
			
			// Same underflow handling as ExpPlus, but the level text is updated on every drop.
			if (EquipCharacter_Info.EquipExpSlider.value.Equals(0) && expMinusValue > 0)
			{
				if(ShowLevel > 1)
				{
					ShowLevel--;
					EquipCharacter_Info.EquipCharLevelText.text = ShowLevel.ToString();
					EquipCharacter_Info.EquipExpSlider.maxValue = Character_Popup.ExpMax_List[ShowLevel].characterExpMax;
					EquipCharacter_Info.EquipExpSlider.value = EquipCharacter_Info.EquipExpSlider.maxValue;
				}
				else
				{
					expMinusValue = 0;
				}
			}
			
			EquipCharacter_Info.EquipExpText.text = "<color=#FED51B>" + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.value) + "</color>"  + " / " + Helper.FormatComma(EquipCharacter_Info.EquipExpSlider.maxValue);
			
			yield return 0;
		}

		isExpMinus = false;
		yield break;
	}
}
