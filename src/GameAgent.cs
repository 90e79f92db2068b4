/*
 * Drives the quiz screen's shared UI for the game type read through Helper.GetGameType: the start
 * banner, the time bar with its hurry-up sound and shake, answer buttons filled from
 * GameInfo.exampleList, a flip-digit counter of GameInfo.currentQuizCount, and emoticon or text
 * chat bubbles. Motion uses DOTween and sound goes through MasterAgent.Instance.audioAgent.
 * SetQuizTimer fills the slider that TimeOutSound later reads as remaining time.
 * ClockAndTimeBarAnimationON and OFF form a pair: OFF stops the same loops that ON starts.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameAgent : MonoBehaviour
{
	/// <summary>
	/// Digit slots of the counter; its View, Cover and CountText arrays are indexed by digit
	/// position, leftmost first.
	/// </summary>
	public TakeCount TakeCounts;
	public Text QuizText;
	/// <summary>
	/// Answer buttons; each needs an Image, a Button and a child named Text.
	/// </summary>
	public GameObject[] ExampleList;
	public QuizCategory QuizCategory;

	[Space(15)]
	[Header("QuizTime >> 15초")]
	public Slider QuizTimeSlider;
	public Image QuizTimeSliderFillImage;
	public GameObject Clock_Object;
	public GameObject Start_Object;
	[Space(15)]
	public Sprite BlueButtonSprite;
	public Sprite YellowButtonSprite;

	public GameObject ResultPopup;
    public GameObject SlatePopup;
    
    public bool IsTimeOutAnimationPlay = false;
	public bool isShuffle;

    /// <summary>
    /// Max and value both take GameInfo.playTime so the bar starts full; TimeOutSound compares the
    /// value against clip lengths in seconds.
    /// </summary>
    public void SetQuizTimer()
    {
        QuizTimeSlider.maxValue = GameInfo.playTime;
        QuizTimeSlider.value = GameInfo.playTime;
    }

    public IEnumerator StartAnimation()											//START! Img Animation
	{
		Vector2 StartVec = new Vector2(0, -20);
		Vector2 EndVec = new Vector2(-650,-20);
		Vector2 PosVec = new Vector2(650, -20);

		// Challenge and VS screens keep the banner at y 100 instead of -20; x goes from centre 0
		// to -650 on the left, and 650 is where it is placed afterwards.
		if (Helper.GetGameType() == GAME_TYPE.CHALLENGE || Helper.GetGameType() ==  GAME_TYPE.VS)
		{
			StartVec = new Vector2(0, 100);
			EndVec = new Vector2(-650, 100);
			PosVec = new Vector2(650, 100);
		}
			

		Sequence sequence = DOTween.Sequence();


        sequence.Append(Start_Object.rectTransform().DOAnchorPos(StartVec, 0.15f));    //Start 이미지 중앙정렬
		// The banner holds at centre for one second before the slide-out tween is appended.
		yield return new WaitForSeconds(1.0f);

		sequence.Append(Start_Object.rectTransform().DOAnchorPos(EndVec, 0.15f));		//Start 이미지 왼쪽 사라짐

		Start_Object.rectTransform().anchoredPosition = PosVec;

		yield return new WaitForSeconds(0.8f);
	}

    public void ClockAndTimeBarAnimationON()
    {
        IsTimeOutAnimationPlay = true;
        // Stopping first keeps repeated calls from stacking sound loops; the coroutine is started
        // by name because Unity's StopCoroutine(string) only stops coroutines started by that
        // name.
        StopCoroutine("TimeOutSound");
        StartCoroutine("TimeOutSound");

        // A loop count of -1 repeats forever, so these tweens run until
        // ClockAndTimeBarAnimationOFF kills them.
        QuizTimeSliderFillImage.DOColor(Color.red, 0.1f).SetLoops(-1, LoopType.Yoyo); //slider Bar Color Change Animation
        Clock_Object.rectTransform().DORotate(Vector3.forward * 15.0F, 0.01f).SetLoops(-1, LoopType.Yoyo);//clock Image Move Animation
    }

    public void ClockAndTimeBarAnimationOFF()
    {
        IsTimeOutAnimationPlay = false;
        StopCoroutine("TimeOutSound");

        // DOKill leaves colour and rotation wherever the yoyo stopped, so both are reset to
        // resting values right after.
        QuizTimeSliderFillImage.DOKill();
        QuizTimeSliderFillImage.color = Color.white;

        Clock_Object.rectTransform().DOKill();
        Clock_Object.rectTransform().localRotation = Quaternion.identity;
    }

    public IEnumerator TimeOutSound()
    {
        float waitTime = MasterAgent.Instance.audioAgent.SoundLength("timeOut");
        // Each repeat waits 0.01 s less than the clip, so the next play starts just before the
        // previous one ends.
        float delay = 0.01f; 
        MasterAgent.Instance.audioAgent.PlayAudio("hurryUp");
        yield return new WaitForSeconds(MasterAgent.Instance.audioAgent.SoundLength("hurryUp"));
        // Repeats while the slider exceeds one clip length minus the delay: with a 1 s clip, a
        // value of 3.5 gives 3.5 - 1 + 0.01 = 2.51 > 0 and plays again, while 0.9 gives -0.09 and
        // stops.
        while (QuizTimeSlider.value - waitTime + delay > 0)
        {
            MasterAgent.Instance.audioAgent.PlayAudio("timeOut");
            yield return new WaitForSeconds(waitTime - delay);
        }
    }

    public void ShuffleAnswerList()
    {
        // Only the PUBLISH server shuffles; other servers keep GameInfo.exampleList in its given
        // order.
        if (Global.TargetServer == Global.TargetServerType.PUBLISH)
        {
            List<string> ShuffleList = Helper.ShuffleList(GameInfo.exampleList);
            for (int i = 0; i < ExampleList.Length; i++)
            {
                // Each entry has the form id||text: "2||Paris" tags the button Example_2 and
                // labels it Paris. Empty parts are dropped by the split, so both parts must be
                // non-empty, and the list needs at least as many entries as there are buttons.
                string[] answerArr = ShuffleList[i].Split(new string[] { "||" }, System.StringSplitOptions.RemoveEmptyEntries);
                // Unity only accepts tags defined in the project's tag list.
                ExampleList[i].tag = "Example_" + answerArr[0];
                ExampleList[i].FindChild("Text").GetComponent<Text>().text = answerArr[1];
            }
        }else
        {
            for (int i = 0; i < ExampleList.Length; i++)
            {
                string[] answerArr = GameInfo.exampleList[i].Split(new string[] { "||" }, System.StringSplitOptions.RemoveEmptyEntries);
                ExampleList[i].tag = "Example_" + answerArr[0];
                ExampleList[i].FindChild("Text").GetComponent<Text>().text = answerArr[1];
            }
        }


        
    }
  
    public void AllButtonBlueSprite()
    {
        for (int i = 0; i < ExampleList.Length; i++)
        {
            ExampleList[i].GetComponent<Image>().sprite = BlueButtonSprite;
        }
    }

    public void AllButtonActive()
    {
        for (int i = 0; i < ExampleList.Length; i++)
        {
            ExampleList[i].GetComponent<Button>().interactable = true;
            Debug.Log("aaa : " + ExampleList[i].GetComponent<Button>().interactable);
        }
    }

    public void AllButtonInActive()
    {
        for (int i = 0; i < ExampleList.Length; i++)
            ExampleList[i].GetComponent<Button>().interactable = false;
    }

    public void AllButtonTextColorWhite()
    {
        for (int i = 0; i < ExampleList.Length; i++)
        {
            ExampleList[i].GetComponentInChildren<Text>().color = Color.white;
        }
    }
    public void SetTakeCount()
    {
        StartCoroutine(TakeCountAnimation());
    }

	IEnumerator TakeCountAnimation()
	{
        string[] takeCountArr = null;

        // Digit count depends on game type: five for EvaluateQuiz, three for Week and Event, two
        // otherwise.
        if (Helper.GetGameType() == GAME_TYPE.EvaluateQuiz)
        {
            // D5 zero-pads to five characters, so 42 becomes 00042 and each character fills one
            // slot.
            string takeCount = GameInfo.currentQuizCount.ToString("D5");
            takeCountArr = new string[] { takeCount[0].ToString() ,
                takeCount[1].ToString() ,
                takeCount[2].ToString() ,
                takeCount[3].ToString() ,
                takeCount[4].ToString() };
            

        }
        else if (Helper.GetGameType() ==  GAME_TYPE.Week || Helper.GetGameType() ==  GAME_TYPE.Event)
        {
            // Hundreds, tens and units: 123 gives 1, 2, 3 and 7 gives 0, 0, 7.
            int num_1 = (GameInfo.currentQuizCount / 100);
            int num_2 = (GameInfo.currentQuizCount % 100) / 10;
            int num_3 = (GameInfo.currentQuizCount % 100) % 10;
            takeCountArr = new string[] { num_1.ToString(), num_2.ToString(),  num_3.ToString() };
        }
        else
        {
            int num_1 =  GameInfo.currentQuizCount / 10;
            int num_2 = GameInfo.currentQuizCount % 10;
            takeCountArr = new string[]{ num_1.ToString(), num_2.ToString() };
        }
           

		// One sequence gathers every digit's flip tweens; positions whose shown CountText already
		// matches are skipped, so only changed digits flip and play the sound.
		Sequence sequence = DOTween.Sequence();
		for(int i = 0; i < takeCountArr.Length; i++)
		{
			if (!TakeCounts.CountText[i].text.Equals(takeCountArr[i]))
			{
				// The view slot takes the new digit and the cover the old one, so rotating the
				// cover swaps the old value for the new.
				TakeCounts.ViewObject[i].SetActive(true);
				TakeCounts.ViewText[i].text = takeCountArr[i];
				TakeCounts.CoverObject[i].SetActive(true);
				TakeCounts.CoverText[i].text = TakeCounts.CountText[i].text;

				TakeCounts.CoverObject[i].rectTransform().rotation = Quaternion.identity;

				// At 90 degrees the cover is edge-on, and all cover texts switch to the new
				// digits; this writes takeCountArr[j] for every cover index, so CoverText must not
				// be longer than the digit array.
				sequence.Append(TakeCounts.CoverObject[i].rectTransform().DOLocalRotate(Vector3.right * 90f, 0.1f).OnComplete(() =>
				{
					for(int j = 0; j < TakeCounts.CoverText.Length; j++)
					{
						TakeCounts.CoverText[j].text = takeCountArr[j];
                    }
				}));

				sequence.Append(TakeCounts.CoverText[i].gameObject.rectTransform().DOLocalRotate(Vector3.left * 180f, 0.05f));
				sequence.Append(TakeCounts.CoverObject[i].rectTransform().DOLocalRotate(Vector3.right * 180f, 0.1f).OnComplete(() =>
				{
					for (int j = 0; j < TakeCounts.CoverText.Length; j++)
					{
						TakeCounts.CoverText[j].gameObject.rectTransform().DOLocalRotate(Vector3.zero, 0.05f);
                    }
				}));


				MasterAgent.Instance.audioAgent.PlayAudio("take");
				// After a 0.22 s pause every view and cover object is hidden and the new digit is
				// stored in CountText, which the next call compares against.
				yield return new WaitForSeconds(0.22f);

                for(int j = 0; j < TakeCounts.ViewObject.Length; j++)
                {
                    TakeCounts.ViewObject[j].SetActive(false);
                }
				for(int j = 0; j < TakeCounts.CoverObject.Length; j++)
				{
                    TakeCounts.CoverObject[j].SetActive(false);
                }
				TakeCounts.CountText[i].text = takeCountArr[i];

			}
		}

    }


    public void LoadLobby()
    {
        MasterAgent.Instance.audioAgent.PlayAudio("outRoom");
        StartCoroutine(Helper.GoToMoveScene("Lobby", true));
    }

    public void SetMyEmoticon(string chat)
    {
        Helper.FireBaseEvent("ChatPopup_Send");
        // The chat string must be a CHAT_TYPE name, since Enum.Parse throws ArgumentException for
        // any other text; the same string is the sprite name under Image/Chat and the text shown
        // in a bubble.
        switch ((CHAT_TYPE)System.Enum.Parse(typeof(CHAT_TYPE), chat))
        {
            case CHAT_TYPE.emo_01:
            case CHAT_TYPE.emo_02:
            case CHAT_TYPE.emo_03:
            case CHAT_TYPE.emo_04:
            case CHAT_TYPE.emo_05:
                // Emoticons go to both the waiting-room and the in-game profile's _L slot, sized
                // to the sprite; game types other than VS and MultiBingo show nothing.
                if (Helper.GetGameType() ==  GAME_TYPE.VS)
                {
                    WaitRoomProfile waitRoom = OneVsOneGameAgent.Instance.waitRoomProfile;
                    waitRoom.EmoticonChat_Image_L.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + chat);
                    waitRoom.EmoticonChat_Image_L.SetNativeSize();
                    MasterAgent.Instance.StartCoroutine(Helper.ShowChat(waitRoom.EmoticonChat_L));

                    OneVsOneProfile profile = OneVsOneGameAgent.Instance.Profile;
                    profile.EmoticonChat_Image_L.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + chat);
                    profile.EmoticonChat_Image_L.SetNativeSize();
                    MasterAgent.Instance.StartCoroutine(Helper.ShowChat(profile.EmoticonChat_L));
                }
                else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
                {
                    WaitRoomProfile waitRoom = MultiBingoGameAgent.Instance.waitRoomProfile;
                    waitRoom.EmoticonChat_Image_L.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + chat);
                    waitRoom.EmoticonChat_Image_L.SetNativeSize();
                    waitRoom.StartCoroutine(Helper.ShowChat(waitRoom.EmoticonChat_L));

                    MultiBingoProfile profile = MultiBingoGameAgent.Instance.Profile;
                    profile.EmoticonChat_Image_L.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + chat);
                    profile.EmoticonChat_Image_L.SetNativeSize();
                    MasterAgent.Instance.StartCoroutine(Helper.ShowChat(profile.EmoticonChat_L));
                }
                break;

            case CHAT_TYPE.Thanks:
            case CHAT_TYPE.Sorry:
            case CHAT_TYPE.WellPlayed:
            case CHAT_TYPE.Oops:
            case CHAT_TYPE.Hello:
                if (Helper.GetGameType() ==GAME_TYPE.VS)
                {
                    // Text chats appear only on a panel active in the hierarchy; both checks run,
                    // so two active panels would both show the bubble.
                    if (OneVsOneGameAgent.Instance.WaitingRoomPanel.activeInHierarchy)//대기실일
                    {
                        WaitRoomProfile waitRoom = OneVsOneGameAgent.Instance.waitRoomProfile;
                        waitRoom.Chat_Text_L.text = chat;
                        waitRoom.StartCoroutine(Helper.ShowChat(waitRoom.Chat_L));
                    }
                    if (OneVsOneGameAgent.Instance.ProfilePanel.activeInHierarchy)//게임중일
                    {
                        OneVsOneProfile profile = OneVsOneGameAgent.Instance.Profile;
                        profile.Chat_Text_L.text = chat;
                        profile.StartCoroutine(Helper.ShowChat(profile.Chat_L));
                    }
                }
                else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
                {
                    if (MultiBingoGameAgent.Instance.WaitingRoomPanel.activeInHierarchy)//대기실일
                    {
                        WaitRoomProfile waitRoom = MultiBingoGameAgent.Instance.waitRoomProfile;
                        waitRoom.Chat_Text_L.text = chat;
                        waitRoom.StartCoroutine(Helper.ShowChat(waitRoom.Chat_L));
                    }
                    if (MultiBingoGameAgent.Instance.ProfilePanel.activeInHierarchy)//게임중일
                    {
                        MultiBingoProfile profile = MultiBingoGameAgent.Instance.Profile;
                        profile.Chat_Text_L.text = chat;
                        profile.StartCoroutine(Helper.ShowChat(profile.Chat_L));
                    }
                }
                break;
        }


    }

}
