/*
 * Drives a two-tab quest popup: tab 0 shows daily quests plus one summary entry with a progress
 * gauge and reward button, and tab 1 lists accrued quests. ListTap records the page, stops the
 * named coroutines and calls Request_QuestList, whose HTTP callback rebuilds the panel, reorders
 * rows, fills the gauge, and then calls TapShow and MoveCheck. Claiming the summary reward plays a
 * particle effect, and RewardEffectEnd reloads the tab with isProgressUp set so ProgressEffect
 * animates the last gauge step. ResetTimerCheck counts down to midnight in UTC+9 and reloads the
 * daily tab at zero. Coroutines are started and stopped by string name, so renaming them breaks
 * those calls.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using I2.Loc;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QuestPopup : MonoBehaviour
{
	private MasterAgent Master;

	public PopupManager Popup;

	public GameObject ViewObject;

	public Button DailyTapButton;

	public Button AccrueTapButton;

	public Text DailyTapText;

	public Text AccrueTapText;

	public Sprite TapOnSprite;

	public Sprite TapOffSprite;

	/// <summary>
	/// Stays -1 until ListTap runs, then 0 (daily) or 1 (accrue); it indexes ListScrollBars,
	/// Scrolls and ListPanel.
	/// </summary>
	[HideInInspector]
	public int TapPage = -1;

	/// <summary>
	/// Text colour of the unselected tab; the selected tab's text is white.
	/// </summary>
	private Color tapOffColor = new Color(0.227450982f, 0.584313750f, 0.8705882f);

	public GameObject DailyPage;

	public Text DailyResetText;

	public Text DailyColonText;

	public Image DailyBGImage;

	public Image DailyProgressImage;

	public Slider DailyProgressSlider;

	public Text DailyProgressText;

	public Button DailyRewardButton;

	public Image DailyRewardImage;

	public Text TotalRewardText;

	public GameObject DailyProgressObject;

	public GameObject DailyCompletImage;

	public GameObject AccruePage;

	public GameObject[] ListPanel;

	public GameObject ListPrefab;

	public GameObject ShadowObject;

	public GameObject AdPrefab;

	public GameObject[] ListScrollBars;

	public ScrollRect[] Scrolls;

	/// <summary>
	/// Set by RewardEffectEnd so the next daily load shows one fewer rewarded quest and
	/// ProgressEffect animates it back.
	/// </summary>
	[HideInInspector]
	public bool isProgressUp;

	/// <summary>
	/// When true, the next daily load rebuilds Master.QuestQueue from the response and clears this
	/// flag.
	/// </summary>
	[HideInInspector]
	public bool isGet;

	private float dailyTotal;

	/// <summary>
	/// Count of rewarded non-summary daily quests, used as the gauge value.
	/// </summary>
	private float dailyAchiece;

	/// <summary>
	/// Scroll threshold 1/(count-1), so 5 entries give 0.25; with 1 entry it is positive infinity
	/// and the shadow never shows.
	/// </summary>
	private float ListHeight;

	private QuestPrefab questPrefab;

	/// <summary>
	/// The daily entry whose questMode is "Quest"; its questId addresses the reward PUT in
	/// DailyReward.
	/// </summary>
	private Quest DailyTotalQuest;

	private void Awake()
	{
		Master = MasterAgent.Instance;
	}

	/// <summary>
	/// The shadow shows while the normalized position (1 is top) is above ListHeight, e.g. 0.6 &gt;
	/// 0.25. ListHeight is zeroed at each request start, so nothing toggles while loading.
	/// </summary>
	public void MoveCheck()
	{
		if (ListScrollBars[TapPage].activeSelf && ListHeight > 0f)
		{
			ShadowObject.SetActive(Scrolls[TapPage].verticalNormalizedPosition > ListHeight);
		}
	}

	/// <summary>
	/// Hides the view until TapShow runs after data arrives, and always opens on the daily tab.
	/// </summary>
	private void OnEnable()
	{
		if (Popup == null)
		{
			Popup = PopupManager.Instance;
		}
		ViewObject.SetActive(false);
		// Clears any rotation a punch tween left on the reward icon.
		DailyRewardImage.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		DailyRewardImage.transform.rotation = Quaternion.identity;
		ShadowObject.SetActive(false);
		ListTap(0);
	}

	public void Request_QuestList(int page)
	{
		ListHeight = 0f;
		ListPanel[page].Clear();
		StopCoroutine("TotalRewardIconAnimation");
		DailyRewardImage.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		DailyRewardImage.transform.rotation = Quaternion.identity;
		// Page 0 requests "/Day" and any other page "/None".
		Master.HttpGetSend("quest/" + UserInfo.userId + ((!page.Equals(0)) ? "/None" : "/Day"), delegate(RES_QuestList res, int code)
		{
			// The touch blocker closes whether or not the request succeeded.
			Popup.PopupClose(Popup.TouchBlockObject);
			// Data is used only with status 200 and a matching user id; anything else shows the
			// generic error popup.
			if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
			{
				// The server tutorial check runs only while the local preference is empty.
				if (string.IsNullOrEmpty(PlayerPrefs.GetString("Tutorial_Quest")))
				{
					Master.HttpGetSend("tutorial/" + UserInfo.userId + "/Quest", delegate(RES_Tutorial res2, int code2)
					{
						if (code2.Equals(200) && !res2.isQuestTutorial)
						{
							Popup.Lobby.TuTorial_Manager.ShowTutorial(TUTORIAL.QUEST);
						}
					});
				}
				ListHeight = 1f / (float)(res.list.Count - 1);
				dailyTotal = res.list.Count;
				dailyAchiece = 0f;
				if (page.Equals(0) && Master.QuestQueue != null && isGet)
				{
					isGet = false;
					if (Popup.Lobby.QuestAlramCoroutine != null)
					{
						StopCoroutine(Popup.Lobby.QuestAlramCoroutine);
					}
					Master.QuestQueue.Clear();
					for (int num = Master.QuestQueue.Count; num > 0; num--)
					{
						Master.QuestQueue.Dequeue();
					}
					// Walks the list backward: "Quest" entries are queued only when complete and
					// unrewarded, all others whenever unrewarded.
					for (int num2 = res.list.Count - 1; num2 >= 0; num2--)
					{
						if (res.list[num2].questMode.Equals("Quest"))
						{
							if (res.list[num2].isComplete && !res.list[num2].isReward)
							{
								Master.QuestQueue.Enqueue(res.list[num2]);
							}
						}
						else if (!res.list[num2].isReward)
						{
							Master.QuestQueue.Enqueue(res.list[num2]);
						}
					}
					if (Master.QuestQueue.Count > 0)
					{
						Popup.Lobby.QuestAlramCoroutine = StartCoroutine(Popup.Lobby.QuestAlarmShow());
					}
				}
				// Page 1 makes a row for every entry. Page 0 makes rows for non-"Quest" entries
				// and counts rewarded ones, while the "Quest" entry fills the summary header
				// instead; if several exist, the last one wins.
				for (int num3 = 0; num3 < dailyTotal; num3++)
				{
					if (page.Equals(1))
					{
						GameObject gameObject = UnityEngine.Object.Instantiate(ListPrefab);
						gameObject.SetParent(ListPanel[page]);
						questPrefab = gameObject.GetComponent<QuestPrefab>();
						questPrefab.questPopup = this;
						questPrefab.quest = res.list[num3];
						questPrefab.PrefabInit();
						questPrefab.questImage.sprite = questPrefab.QuestImage;
					}
					else
					{
						if (!page.Equals(0))
						{
							continue;
						}
						if (!res.list[num3].questMode.Equals("Quest"))
						{
							GameObject gameObject2 = UnityEngine.Object.Instantiate(ListPrefab);
							gameObject2.SetParent(ListPanel[page]);
							questPrefab = gameObject2.GetComponent<QuestPrefab>();
							questPrefab.questPopup = this;
							questPrefab.quest = res.list[num3];
							questPrefab.PrefabInit();
							if (res.list[num3].isReward)
							{
								dailyAchiece += 1f;
							}
							continue;
						}
						DailyTotalQuest = res.list[num3];
						DailyProgressSlider.maxValue = res.list[num3].totalValue;
						TotalRewardText.text = "x" + res.list[num3].rewardValue;
						DailyCompletImage.SetActive(res.list[num3].isComplete);
						DailyProgressObject.SetActive(!res.list[num3].isComplete);
						if (res.list[num3].isComplete)
						{
							DailyProgressText.text = string.Empty;
						}
						// The reward button works only when the summary is complete and not yet
						// rewarded.
						DailyRewardButton.enabled = res.list[num3].isComplete && !res.list[num3].isReward;
						if (res.list[num3].isReward)
						{
							// Gray also ends TotalRewardIconAnimation, which loops only while the
							// icon is white; starting a coroutine needs an active object, hence
							// the activeSelf checks.
							DailyRewardImage.color = Color.gray;
							if (base.gameObject.activeSelf)
							{
								StopCoroutine("TotalRewardIconAnimation");
								DailyRewardImage.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
								DailyRewardImage.transform.rotation = Quaternion.identity;
							}
						}
						else if (base.gameObject.activeSelf)
						{
							StartCoroutine("TotalRewardIconAnimation");
						}
					}
				}
				questPrefab = null;
				// Going backward, rewarded rows move to the end and complete-unrewarded rows to
				// the front. Rows A(rewarded), B(plain), C(complete) become C, A, B, then C, B, A.
				for (int num4 = ListPanel[page].transform.childCount - 1; num4 >= 0; num4--)
				{
					if (ListPanel[page].transform.GetChild(num4).GetComponent<QuestPrefab>() != null)
					{
						if (ListPanel[page].transform.GetChild(num4).GetComponent<QuestPrefab>().quest.isReward)
						{
							ListPanel[page].transform.GetChild(num4).SetAsLastSibling();
						}
						else if (ListPanel[page].transform.GetChild(num4).GetComponent<QuestPrefab>().quest.isComplete)
						{
							ListPanel[page].transform.GetChild(num4).SetAsFirstSibling();
						}
					}
				}
				if (page.Equals(0))
				{
					// Lowers the gauge by one so ProgressEffect can fill it back, e.g. 3 rewarded
					// shows 2 and then rises to 3.
					if (isProgressUp)
					{
						dailyAchiece -= 1f;
					}
					DailyProgressSlider.value = dailyAchiece;
					if (!DailyCompletImage.activeSelf)
					{
						DailyProgressText.text = "<color=#ffd40c>" + Helper.FormatComma(dailyAchiece) + "</color> / " + Helper.FormatComma(DailyProgressSlider.maxValue);
					}
					if (isProgressUp)
					{
						isProgressUp = false;
						StartCoroutine("ProgressEffect");
					}
				}
				TapShow();
				MoveCheck();
			}
			else
			{
				Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
			}
		});
	}

	/// <summary>
	/// Punches the icon for a random 0.5–3 s, resets its rotation, then waits 5–10 s; the colour is
	/// checked only after both waits.
	/// </summary>
	private IEnumerator TotalRewardIconAnimation()
	{
		while (DailyRewardImage.color.Equals(Color.white))
		{
			float duration = UnityEngine.Random.Range(0.5f, 3f);
			DailyRewardImage.transform.DOPunchRotation(Vector3.one * 10f, duration, 4, UnityEngine.Random.Range(0.2f, 0.4f)).SetEase(Ease.InOutBounce);
			yield return new WaitForSeconds(duration);
			DailyRewardImage.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
			DailyRewardImage.transform.rotation = Quaternion.identity;
			yield return new WaitForSeconds(UnityEngine.Random.Range(5f, 10f));
		}
	}

	/// <summary>
	/// Both tabs stay disabled until TapShow re-enables the unselected one. Stopping the named
	/// coroutines keeps a pending reload, gauge animation or countdown from acting on the new load.
	/// </summary>
	public void ListTap(int page)
	{
		Popup.Lobby.GetUserInfoRefresh();
		DailyTapButton.interactable = false;
		AccrueTapButton.interactable = false;
		TapPage = page;
		isProgressUp = false;
		StopCoroutine("RewardEffectEnd");
		StopCoroutine("ProgressEffect");
		StopCoroutine("ResetTimerCheck");
		Request_QuestList(TapPage);
	}

	/// <summary>
	/// The selected tab's button stays non-interactable, and the countdown runs only on the daily
	/// tab.
	/// </summary>
	private void TapShow()
	{
		DailyPage.SetActive(TapPage.Equals(0));
		AccruePage.SetActive(TapPage.Equals(1));
		DailyTapButton.image.sprite = TapOffSprite;
		AccrueTapButton.image.sprite = TapOffSprite;
		DailyTapText.color = tapOffColor;
		AccrueTapText.color = tapOffColor;
		if (TapPage.Equals(0))
		{
			StartCoroutine("ResetTimerCheck");
			AccrueTapButton.interactable = true;
			DailyTapButton.image.sprite = TapOnSprite;
			DailyTapText.color = Color.white;
		}
		else if (TapPage.Equals(1))
		{
			StopCoroutine("ResetTimerCheck");
			DailyTapButton.interactable = true;
			AccrueTapButton.image.sprite = TapOnSprite;
			AccrueTapText.color = Color.white;
		}
		ViewObject.SetActive(true);
	}

	/// <summary>
	/// Raises the slider by exactly 1, at 2 units per second of frame time (about 30 frames at 60
	/// fps), then sets it to dailyAchiece + 1 and refreshes the text.
	/// </summary>
	private IEnumerator ProgressEffect()
	{
		float gauge = 1f;
		float time = 0f;
		while (gauge > 0f)
		{
			time = Time.deltaTime * 2f;
			if (time > gauge)
			{
				time = gauge;
			}
			DailyProgressSlider.value += time;
			gauge -= time;
			yield return 0;
		}
		dailyAchiece += 1f;
		DailyProgressSlider.value = dailyAchiece;
		DailyProgressText.text = "<color=#ffd40c>" + Helper.FormatComma(dailyAchiece) + "</color> / " + Helper.FormatComma(DailyProgressSlider.maxValue);
	}

	/// <summary>
	/// The button stays disabled while the request is pending. On "OK" the currencies are updated
	/// and a particle plays (0 gem, 1 gold, 2 vitamin) before the delayed reload. An unknown reward
	/// type reloads at once, and a non-200 status only re-enables the button.
	/// </summary>
	public void DailyReward()
	{
		DailyRewardButton.interactable = false;
		Master.HttpPutSend("quest/" + UserInfo.userId + "/" + DailyTotalQuest.questId, delegate(RES_QuestReward res2, int code)
		{
			DailyRewardButton.interactable = true;
			if (code.Equals(200))
			{
				if (res2.result.Equals("OK"))
				{
					Popup.PopupClose(Popup.Loading_Panel);
					MasterAgent.Instance.PlaySound("rewardGet");
					UserInfo.userGold = res2.userGold;
					UserInfo.userGem = res2.userGem;
					UserInfo.userVitamin = res2.userVitamin;
					switch (DailyTotalQuest.rewardType)
					{
					case "G":
					case "Gem":
						Helper.EffectParticle(0, DailyRewardButton.gameObject, DailyTotalQuest.rewardValue);
						EndRewardEffect();
						break;
					case "M":
					case "Gold":
						Helper.EffectParticle(1, DailyRewardButton.gameObject, DailyTotalQuest.rewardValue);
						EndRewardEffect();
						break;
					case "V":
					case "Vitamin":
						Helper.EffectParticle(2, DailyRewardButton.gameObject, DailyTotalQuest.rewardValue);
						EndRewardEffect();
						break;
					default:
						ListTap(TapPage);
						break;
					}
				}
				else if (res2.result.Equals("AlreadyAccept"))
				{
					PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quest.alreadyReward"), false);
				}
				else if (res2.result.Equals("NOT_FOUND_QUEST"))
				{
					PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("quest.NOT_FOUND_QUEST"), false);
				}
			}
		});
	}

	public IEnumerator ResetTimerCheck()
	{
		// Seconds to the next midnight of the UTC+9 calendar day: 15:30 UTC is 00:30 in UTC+9,
		// leaving 23.5 h or 84600 s.
		DateTime dtDateTime = DateTime.SpecifyKind(DateTime.UtcNow.AddHours(9.0).Date, DateTimeKind.Utc);
		dtDateTime = dtDateTime.AddDays(1.0);
		TimeSpan ts = dtDateTime - DateTime.UtcNow.AddHours(9.0);
		float lastTime = (float)ts.TotalSeconds;
		int min = -1;
		while (lastTime > 0f)
		{
			lastTime -= Time.deltaTime;
			// The labels are rewritten only when the remaining minute changes.
			if (min != (int)(lastTime / 60f) % 60)
			{
				min = (int)(lastTime / 60f) % 60;
				if (lastTime / 3600f > 0f)
				{
					// 84600 s shows "23   30  left"; the colon label has the same digits with a
					// white colon between them.
					DailyResetText.text = ((int)lastTime / 3600).ToString("D2") + "   " + min.ToString("D2") + "  left";
					DailyColonText.text = ((int)lastTime / 3600).ToString("D2") + "<color=#FFFFFFFF> : </color>" + min.ToString("D2") + "  left";
				}
				else
				{
					DailyResetText.text = "00   " + min.ToString("D2") + "  left";
					DailyColonText.text = "00<color=#FFFFFFFF> : </color>" + min.ToString("D2") + "  left";
				}
			}
			yield return 0;
		}
		// At zero the list reloads only if the daily tab is still shown.
		if (TapPage.Equals(0))
		{
			ListTap(0);
		}
	}

	public void EndRewardEffect()
	{
		StartCoroutine("RewardEffectEnd");
	}

	/// <summary>
	/// The 1.5 s wait lets the reward particle play before the reload.
	/// </summary>
	private IEnumerator RewardEffectEnd()
	{
		yield return new WaitForSeconds(1.5f);
		isProgressUp = true;
		ListTap(TapPage);
	}
}
