/*
 * Renders one row of a recycled, infinitely scrolling ranking list. Reload receives the row's
 * position, looks up the matching Ranking in the popup's content list and rebuilds the row through
 * PrefabInit. PrefabInit sets the background and colors for the current user, a medal for ranks
 * 1–3 or sprite digits for ranks 4–100, the character portrait, level, quiz count, clear time and
 * reward. ImageLoadCheck downloads a web reward image once and caches it on the Ranking object, so
 * later reloads reuse the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using OneP.InfinityScrollView;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

public class RankingListPrefab : InfinityBaseItem
{
    public Image BGImage;
    public Sprite DefaultBGSprite;
    public Sprite MyBGSprite;
    public Image MedalImage;
    public Sprite[] MedalSprites;

    public GameObject numberScrollObject;
    public GameObject numberContent;
    public NumberPrefab numberPrefab;
    public Sprite[] numberSprites;

    public GameObject OtherText;

    public Image CharacterImage;
    public RectTransform CharacterImageRect;
    public Sprite NoImageSprite;
    public LevelPrefab Level_Prefab;
    public Text UserNicknameText;

    public Image QuizBGImage;
    public Text QuizText;

    public Image SecondBGImage;
    public Text SecondText;

    public GameObject RewardObject;
    public Image RewardImage;
    public Text RewardText;
    public Sprite[] RewardImages;
    public Image RewardWebImage;

    public RankingPopup Ranking_Popup;

    [HideInInspector]
    public Ranking ranking;

    /// <summary>
    /// Applied to other users' quiz and time backgrounds; the current user's row uses plain white.
    /// </summary>
    Color MyColor = new Color(1f, 1f, 1f, 0.69803923f);

    public override void Reload(InfinityScrollView _infinity, int _index)
    {
        base.Reload(_infinity, _index);

        // Rows past the end of the loaded data keep their previous contents instead of being
        // rebound.
        if (Ranking_Popup != null && Ranking_Popup.RankingList_Popup.ContentList.Count > Index)
        {
            ranking = Ranking_Popup.RankingList_Popup.ContentList[Index];
            PrefabInit();
        }
    }

    public void PrefabInit()
    {
        // Rows are reused for different indexes, so a download started for an earlier ranking is
        // stopped before it can write its sprite into this row and cache it on the newly assigned
        // ranking.
        StopCoroutine("ImageLoadCheck");

        MedalImage.enabled = false;

        OtherText.SetActive(ranking.rank > 100);

        // Digit images from the previous binding are removed before any new ones are added.
        SelreriaChain.Clear(numberContent);

        numberScrollObject.SetActive(false);

        if (ranking.userId.Equals(UserInfo.userId))
        {
            BGImage.sprite = MyBGSprite;

            UserNicknameText.color = Ranking_Popup.MyNameColor;

            QuizBGImage.color = Color.white;
            SecondBGImage.color = Color.white;
        }
        else
        {
            BGImage.sprite = DefaultBGSprite;

            UserNicknameText.color = Ranking_Popup.DefaultNameColor;

            QuizBGImage.color = MyColor;
            SecondBGImage.color = MyColor;
        }

        // A rank of 0 or below shows neither a medal nor digits, and ranks above 100 show only
        // OtherText.
        if (ranking.rank > 0 && ranking.rank < 4)
        {
            MedalImage.enabled = true;

            MedalImage.sprite = MedalSprites[ranking.rank - 1];
        }
        else if(ranking.rank > 3)
        {
            MedalImage.enabled = false;
            if (ranking.rank > 3 && ranking.rank < 101)
            {
                numberScrollObject.SetActive(true);
                NumberPrefab obj;

                // Digits are added left to right. Rank 100 adds sprite 1, then (100/10)%10 = 0 and
                // 100%10 = 0, giving 1, 0, 0. Rank 47 adds 4 then 7, and rank 5 skips the tens
                // block because 5/10 is 0.
                if (ranking.rank.Equals(100))
                {
                    obj = Instantiate(numberPrefab);
                    obj.gameObject.SetParent(numberContent, false);
                    obj.NumberImage.sprite = numberSprites[1];

                    // Each digit's layout size is its sprite's pixel size times the same factor,
                    // so digits of different widths keep their proportions.
                    obj.layout.preferredWidth = numberSprites[1].rect.width * 0.15019763f;
                    obj.layout.preferredHeight = numberSprites[1].rect.height * 0.15019763f;
                }

                if (ranking.rank / 10 > 0)
                {
                    obj = Instantiate(numberPrefab);
                    obj.gameObject.SetParent(numberContent, false);

                    obj.NumberImage.sprite = numberSprites[(ranking.rank / 10) % 10];

                    obj.layout.preferredHeight = numberSprites[(ranking.rank / 10) % 10].rect.height * 0.15019763f;
                    obj.layout.preferredWidth = numberSprites[(ranking.rank / 10) % 10].rect.width * 0.15019763f;
                }

                obj = Instantiate(numberPrefab);
                obj.gameObject.SetParent(numberContent, false);
                obj.NumberImage.sprite = numberSprites[(ranking.rank) % 10];

                obj.layout.preferredHeight = numberSprites[(ranking.rank) % 10].rect.height * 0.15019763f;
                obj.layout.preferredWidth = numberSprites[(ranking.rank) % 10].rect.width * 0.15019763f;
            }
        }

        CharacterImage.sprite = NoImageSprite;
        // An empty character name keeps the placeholder sprite. The two default characters use a
        // smaller scale than the named ones, and a named character not matched below keeps the
        // placeholder at the larger scale and at its previous position.
        if(ranking.userCharacter != null && !string.IsNullOrEmpty(ranking.userCharacter.characterName))
        {
            if (ranking.userCharacter.characterName.Equals("male") || ranking.userCharacter.characterName.Equals("female"))
            {
                if (ranking.userCharacter.characterName.Equals("male"))
                {
                    CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[0];
                }
                else
                {
                    CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[1];
                }
                
                CharacterImageRect.localScale = Vector2.one * 0.3f;

                CharacterImageRect.anchoredPosition = new Vector2(9f, -68f);
            }
            else
            {
                CharacterImageRect.localScale = Vector2.one * (0.37f);

                if (ranking.userCharacter.characterName.Equals("Ryan"))
                {
                    CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[4];

                    CharacterImageRect.anchoredPosition = new Vector2(3f, -82f);
                }
                else if (ranking.userCharacter.characterName.Equals("Dino-Ryan"))
                {
                    CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[2];

                    CharacterImageRect.anchoredPosition = new Vector2(9f, -72f);
                }
                else if (ranking.userCharacter.characterName.Equals("Doctor-Ryan"))
                {
                    CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[5];

                    CharacterImageRect.anchoredPosition = new Vector2(-2f, -82f);
                }
                else if (ranking.userCharacter.characterName.Equals("Singer-Ryan"))
                {
                    CharacterImage.sprite = PopupManager.Instance.Lobby.CharacterSprites[3];

                    CharacterImageRect.anchoredPosition = new Vector2(15f, -82f);
                }
            }
        }

        Level_Prefab.SetLevel(ranking.userGrade, ranking.iconCount, false, false);

        UserNicknameText.text = ranking.userNickname;

		// A negative quiz count means no record: every field shows a dash, and the reward area is
		// shown with both icons hidden.
		if(ranking.clearQuiz < 0)
		{
			QuizText.text = "<color=#00F6FF>-</color>";
			SecondText.text = "<color=#00F6FF>-</color>";

			RewardObject.SetActive(true);
			RewardWebImage.enabled = false;
			RewardImage.enabled = false;
			RewardText.text = "-";
		}
		else
		{
			QuizText.text = ranking.clearQuiz + " <color=#00F6FF>Quiz</color>";
			SecondText.text = ranking.clearTime + " <color=#00F6FF>sec</color>";

			// Only one of the built-in reward block and the web image is active, chosen by whether
			// rewardUrl is empty.
			RewardObject.SetActive(string.IsNullOrEmpty(ranking.rewardUrl));
			RewardWebImage.enabled = !string.IsNullOrEmpty(ranking.rewardUrl);

			if(string.IsNullOrEmpty(ranking.rewardUrl))
			{ 
				RewardImage.enabled = true;
				switch(ranking.rewardType)
				{
					case "Gem":
						RewardImage.sprite = RewardImages[0];
						break;

					case "Gold":
						RewardImage.sprite = RewardImages[1];
						break;

					case "Vitamin":
						RewardImage.sprite = RewardImages[2];
						break;

					// An unrecognized reward type hides the icon but the value is still shown.
					default:
						RewardImage.enabled = false;
						break;
				}
			}
			else
			{
				// A sprite cached by an earlier load is reused. Otherwise the download starts, and
				// it is started by name so that PrefabInit can stop it.
				if(ranking.rewardSprite == null)
				{
					StartCoroutine("ImageLoadCheck");
				}
				else
				{
					RewardWebImage.sprite = ranking.rewardSprite;
				}
			}

			RewardText.text = Helper.FormatComma(ranking.rewardValue);
		}
    }

    // 유저 정보 보기
    public void ProfileShow()
    {
        Helper.ProfileShow(ranking.userId);
    }

	IEnumerator ImageLoadCheck()
	{
		if (string.IsNullOrEmpty(ranking.rewardUrl))
		{
			yield break;
		}

		RewardWebImage.enabled = false;

		// The coroutine resumes once the request finishes, whether it succeeded or not.
		WWW www = new WWW(ranking.rewardUrl);
		yield return www;

		try
		{
			if(www.isDone && www.error == null && RewardWebImage != null)
			{
				// Crops one pixel from each edge of the texture, so a 66x66 download becomes a
				// 64x64 sprite with a centered pivot.
				RewardWebImage.sprite = Sprite.Create(www.texture, new Rect(1f, 1f, www.texture.width - 2, www.texture.height - 2), Vector2.one * 0.5f);
				ranking.rewardSprite = RewardWebImage.sprite;
				RewardWebImage.enabled = true;
			}
			else
			{
				// Failures are only logged, and the web image stays disabled from before the
				// request.
				MasterAgent.Instance.LogError(www.error);
			}
		}
		catch (System.Exception ex)
		{
			MasterAgent.Instance.LogError(ex.StackTrace);
		}
	}
}
