/*
 * Shows the end-of-match result screen for a one-on-one run-away game. When enabled, it counts the
 * reward numbers up, plays win or lose sounds and character animations, and after a delay fills
 * the experience slider. SetLevelInfo sets the slider's start value, limits and level-up data. The
 * resultList field must be assigned before the object is enabled, because OnEnable reads it.
 * FixedUpdate then moves the slider using flags and targets shared with StartExpAnimationCo, and
 * resets the bar to zero when the player levels up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Random = UnityEngine.Random;

// 1대1 VS 종료 직후 결과창.
// 승,무,패 시 창.
// 출력 순서는 다음과 같다.
// 승패 알림 문구
// 승패 시 승(Win!)/패(Lose)에 일러스트 캐릭터
// 경험치 및 골드 획득 수치화
public class RunAwayResultPopup : MonoBehaviour
{
	[Header("User")]
	public Image UserResultBG_L;
	public Image UserResultBG_R;
	public GameObject WinEffect_L;
	public GameObject WinEffect_R;
	public GameObject WinStarPaticle_L;
	public GameObject WinStarPaticle_R;
	public SkeletonGraphic Skeleton_Graphic_L;
	public SkeletonGraphic Skeleton_Graphic_R;
	public LevelPrefab LevelPrefab_L;
	public LevelPrefab LevelPrefab_R;
	public Text UserNickname_L;
	public Text UserNickname_R;
	public GameObject WinPanel_L;
	public GameObject WinPanel_R;
	public GameObject LosePanel_L;
	public GameObject LosePanel_R;
	public Button ProfileButton_L;
	public Button ProfileButton_R;
	public Text Step_L;
	public Text Step_R;

	[Header("결과 창")]
	public Image MainResultBG;
	public Text TotalExp;
	public Text ExpCharacter;
	public Text TotalGold;
	public Text GoldCharacter;
	public LevelPrefab UserLevelPrefab;
	public Slider LevelSlider;
	public Text SliderLevelText;
	public Button EXITButton;
	public GameObject DrawPanel;
	public GameObject LevelUpPopup;
	public Text LevelUpText;
	public Sprite Yellow_BG;
	public Sprite Gray_BG;
	public Sprite Beige_BG;

	bool isLevelAnimation = false;								// 레벨이 상승함에따른 애니메이션 관리 변수.
	/// <summary>
	/// True while the slider is still filling the old level's bar toward prevMaxUserExp; it is
	/// cleared once the bar wraps to zero for the new level.
	/// </summary>
	bool isLevelUpAnimation = false;
	/// <summary>
	/// Kept from resultList so that the level-up popup opens after the slider reaches its final
	/// value.
	/// </summary>
	bool isLevelUp = false;

	/// <summary>
	/// Bar limit for the new level; prevMaxUserExp is the limit of the level being left and is used
	/// only during a level-up.
	/// </summary>
	long maxUserExp;
	long prevMaxUserExp;

	long targetExp;
	long userExp;


	[HideInInspector]
	public GAME_RESULT game_result = GAME_RESULT.NONE;			 // 승패에 따른 창 구분.
	CHARACTER_ANIMATION MyAnimation;
	CHARACTER_ANIMATION PlayerAnimation;
	
	[HideInInspector]
	public RunAwayResultList resultList;
	public int endExp;

	private long playerUserId;

	void OnEnable()
	{
		// EXIT 버튼은 항상 interactable을 true로 한다.
		if (EXITButton != null)
			EXITButton.interactable = true;
		// The level-up popup is hidden on each enable and is shown again only by FixedUpdate at
		// the end of the slider animation.
		LevelUpPopup.SetActive(false);

		// 프로필 버튼 이벤트 부여.
		ProfileButton_L.onClick.RemoveAllListeners();
		ProfileButton_L.onClick.AddListener(() =>
		{
			if (UserInfo.userId > 0)
			{
				Helper.ProfileShow(UserInfo.userId);
			}
		});

		// The opponent's id is captured now, so the right button opens the profile seen at enable
		// time, while the left button reads UserInfo.userId when it is clicked.
		playerUserId = PlayerInfo.userId;
		ProfileButton_R.onClick.RemoveAllListeners();
		ProfileButton_R.onClick.AddListener(() =>
		{
			if (playerUserId > 0)
			{
				Helper.ProfileShow(playerUserId);
			}
		});

		// 지급 경험치 및 골드 텍스트 애니메이션
		StartCoroutine(TextAnimation(TotalExp, 0, resultList.totalExp));
		StartCoroutine(TextAnimation(TotalGold, 0, resultList.totalGold));
		StartCoroutine(TextAnimation(ExpCharacter, 0, resultList.expCharacter));
		StartCoroutine(TextAnimation(GoldCharacter, 0, resultList.goldCharacter));

		// 2초 이후 사용자 EXP 애니메이션
		StartCoroutine(StartExpAnimationCo(resultList.userExp));

		switch (game_result)
		{
			case GAME_RESULT.WIN:
				StartCoroutine(WinSound());

				MyAnimation = CHARACTER_ANIMATION.win;
				PlayerAnimation = CHARACTER_ANIMATION.lost;
				break;
			case GAME_RESULT.LOSE:
				StartCoroutine(LoseSound());

				MyAnimation = CHARACTER_ANIMATION.lost;
				PlayerAnimation = CHARACTER_ANIMATION.win;
				break;
			// No sound plays for NONE, and MyAnimation and PlayerAnimation keep the values they
			// already held.
			case GAME_RESULT.NONE:
				break;
		}

		StartCoroutine(ShowCharacterAnimation());
	}

	private void FixedUpdate()
	{
		if (isLevelAnimation)
		{
			if (isLevelUpAnimation)
			{
				// Each tick adds deltaTime times 150, cut to a whole number; at a fixed step of
				// 0.02 s that is 3 per tick.
				LevelSlider.value += (long)(Time.deltaTime * 150);
				if ((int)LevelSlider.value >= LevelSlider.maxValue)
				{
					// Reaching the old limit wraps the bar to zero with the new level's limit, so
					// the remaining phase fills from 0 toward targetExp.
					LevelSlider.value = 0;
					LevelSlider.maxValue = maxUserExp;
					UserLevelPrefab.SetLevel(true, true);
					SliderLevelText.text = "0/<color=#ffffff>" + maxUserExp.FormatComma() + "</color>";
					isLevelUpAnimation = false;
				}
				else
				{
					LevelSlider.value += (long)(Time.deltaTime * 150);
					SliderLevelText.text = ((int)LevelSlider.value).FormatComma() + "/<color=#ffffff>" + prevMaxUserExp.FormatComma() + "</color>";
				}
			}
			else
			{
				// Both sides are cast to int, so the end check compares whole numbers, and the
				// final text shows targetExp rather than the slider value.
				if ((int)LevelSlider.value >= (int)targetExp)
				{
					SliderLevelText.text = ((int)targetExp).FormatComma() + "/<color=#ffffff>" + maxUserExp.FormatComma() + "</color>";
					isLevelAnimation = false;
					if (isLevelUp)
					{
						LevelUpPopup.SetActive(true);
					}
				}
				else
				{
					LevelSlider.value += (long)(Time.deltaTime * 150);
					SliderLevelText.text = ((int)LevelSlider.value).FormatComma() + "/<color=#ffffff>" + maxUserExp.FormatComma() + "</color>";
				}
			}

		}
	}


	IEnumerator WinSound()
	{		
		MasterAgent.Instance.audioAgent.PlayAudio ("gameResultWin");
		yield return new WaitForSeconds (MasterAgent.Instance.audioAgent.SoundLength("gameResultWin"));
		MasterAgent.Instance.audioAgent.PlayAudio ("win");	
	}

	IEnumerator LoseSound()
	{
		MasterAgent.Instance.audioAgent.PlayAudio ("gameResultLose");
		yield return new WaitForSeconds (MasterAgent.Instance.audioAgent.SoundLength("gameResultLose"));
		MasterAgent.Instance.audioAgent.PlayAudio ("lose");			
	}

	/// <summary>
	/// Must run before the popup is enabled, because it reads UserInfo.userExp as the starting
	/// value, which StartExpAnimationCo later overwrites. On a level-up the bar starts against the
	/// previous level's limit; otherwise the level badge is set from the grade and icon count, and
	/// the bar uses the current limit.
	/// </summary>
	public void SetLevelInfo(RunAwayResultList resultList)
	{
		isLevelUp = resultList.isLevelUp;
		isLevelUpAnimation = resultList.isLevelUp;
		if (resultList.isLevelUp)
		{
			UserLevelPrefab.SetLevel(true, true);
			// The new level, grade and icon count are stored in UserInfo here, before the slider
			// animation starts.
			UserInfo.userLevel = resultList.userLevel;
			UserInfo.userGrade = resultList.userGrade;
			UserInfo.iconCount = resultList.iconCount;

			LevelSlider.maxValue = resultList.prevMaxUserExp;
			LevelSlider.value = UserInfo.userExp;
			this.prevMaxUserExp = resultList.prevMaxUserExp;
			this.maxUserExp = resultList.maxUserExp;

			SliderLevelText.text = Helper.FormatComma(UserInfo.userExp) + "/<color=#ffffff>" + Helper.FormatComma(prevMaxUserExp) + "</color>";
		}
		else
		{
			UserLevelPrefab.SetLevel(resultList.userGrade, resultList.iconCount, true, true);
			LevelSlider.maxValue = resultList.maxUserExp;
			LevelSlider.value = UserInfo.userExp;
			this.maxUserExp = resultList.maxUserExp;
			SliderLevelText.text = Helper.FormatComma(UserInfo.userExp) + "/<color=#ffffff>" + Helper.FormatComma(maxUserExp) + "</color>";
		}
		
		this.userExp = resultList.userExp;
	}


	IEnumerator StartExpAnimationCo(long targetExp)
	{
		// The 2 second wait lets the reward counters and character animations start before the
		// slider moves; only after it is the new experience stored and FixedUpdate allowed to move
		// the bar.
		yield return new WaitForSeconds (2.0f);

		this.targetExp = targetExp;
		UserInfo.userExp = targetExp;
		isLevelAnimation = true;
	}

	IEnumerator ShowCharacterAnimation()
	{
		yield return new WaitForSeconds(0.1f);
		Helper.CharacterAnimation(Skeleton_Graphic_L, MyAnimation, true);
		Helper.PlayerCharacterAnimation(Skeleton_Graphic_R, PlayerAnimation, true);
	}

	/// <summary>
	/// Counts the text up from currentValue to targetValue every 0.03 s, stepping by 1 to 4
	/// depending on the gap: a gap of 450 steps by 4, and a gap of 250 steps by 2. The loop ends by
	/// writing targetValue itself, so the final text is exact even if the last step passes the
	/// target; a gap of zero or less writes the target at once.
	/// </summary>
	IEnumerator TextAnimation(Text text, long currentValue, long targetValue)
	{
		int upValue = 1;

		if ((targetValue - currentValue) > 399)
		{
			upValue = 4;
		}
		else if ((targetValue - currentValue) > 299)
		{
			upValue = 3;
		}
		else if ((targetValue - currentValue) > 199)
		{
			upValue = 2;
		}

		while (true)
		{
			if (currentValue >= targetValue)
			{
				text.text = targetValue.FormatComma();
				break;	
			}

			currentValue += upValue;
			text.text = currentValue.FormatComma();
			yield return new WaitForSeconds(0.03f);
		}
	}
}
