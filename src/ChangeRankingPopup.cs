/*
 * Plays the popup in which the local player overtakes other users in the ranking after a single
 * game. ShowPopup stores the rank list and the overtaken user ids, then calls InvokeShowPopup
 * after the delay. InvokeShowPopup lays out the starting state and fills both cards: the other
 * user sits in front on a yellow background, and the local player sits behind on a gray one. It
 * then starts Animation, which brings the local card to the front, swaps the two cards' positions,
 * swaps the rank labels and colours, and slides the arrows in. YES posts the overtaken ids to the
 * server and closes on success, and NO just closes.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeRankingPopup : MonoBehaviour
{
    public GameObject Prev_User_Object;
    public GameObject Later_User_Object;
    public Text Prev_Name;
    public Text Later_Name;
    public LevelPrefab Prev_LevelPrefab;
    public LevelPrefab Later_LevelPrefab;
    public Text Prev_Point;
    public Text Later_Point;
    public SkeletonGraphic Prev_Skeleton;
    public SkeletonGraphic Later_Skeleton;
    public Image Prev_BG;
    public Image Later_BG;
    public Sprite Yellow_BG;
    public Sprite Gray_BG;
    public GameObject Light_BG;
    public GameObject StartEffect;

    public GameObject UP_Arrow;
    public GameObject DOWN_Arrow;
    public GameObject Prev_Trophy_Object;
    public GameObject Later_Trophy_Object;

    public Text Prev_Ranking_Text;
    public Text Later_Ranking_Text;

    public Button YES_Button;
    public Button NO_Button;

    /// <summary>
    /// The two card slots. Each card starts in the other's slot and Animation tweens it into its
    /// own, which makes the cards trade places.
    /// </summary>
    private Vector3 Prev_Position = new Vector3(-110f, 0);
    private Vector3 Later_Position = new Vector3(140f, -100f);

    public Color Prev_Rank_Color;
    public Color Later_Rank_Color;

    public float MoveTime;
    public float TrophyTime;
    public float ArrowTime;

    /// <summary>
    /// The arrows start off their end points, the up arrow 55 below and the down arrow 55 above,
    /// and both slide to y 215.
    /// </summary>
    private Vector3 Up_Arrow_FromPos = new Vector3(-150f, 160f, 0f);
    private Vector3 Down_Arrow_FromPos = new Vector3(140f, 270f, 0f);

    private Vector3 Up_Arrow_ToPos = new Vector3(-150f, 215f, 0f);
    private Vector3 Down_Arrow_ToPos = new Vector3(140f, 215f, 0f);

	public List<PassRank> list = new List<PassRank>();

	/// <summary>
	/// Sent unchanged as passUserId when YES is pressed.
	/// </summary>
	List<long> PassUserIdList = new List<long>();

	public void ShowPopup(List<PassRank> res, List<long> passUserId, float delay = 0f) {
		list = res;
		PassUserIdList = passUserId;

		Invoke("InvokeShowPopup", delay);
	}

	public void InvokeShowPopup() {
        // These starting sort orders put the other user's card (7, with skeleton and trophy at 8)
        // above the local card (4 to 6), so the other user is drawn in front first. Animation
        // reverses them.
        Later_User_Object.GetComponent<Canvas>().sortingOrder = 7;
        Later_Skeleton.GetComponent<Canvas>().sortingOrder = 8;
        Later_Trophy_Object.GetComponent<Canvas>().sortingOrder = 8;

        Prev_User_Object.GetComponent<Canvas>().sortingOrder = 4;
        StartEffect.GetComponent<Canvas>().sortingOrder = 5;
        Prev_Skeleton.GetComponent<Canvas>().sortingOrder = 6;
        Prev_Trophy_Object.GetComponent<Canvas>().sortingOrder = 6;

        UP_Arrow.GetComponent<Canvas>().sortingOrder = 5;

        Prev_Trophy_Object.SetActive(true);
        Later_Trophy_Object.SetActive(true);

        Prev_Skeleton.gameObject.SetActive(false);
        Later_Skeleton.gameObject.SetActive(false);

		SelreriaChain.rectTransform(Later_User_Object).SetAsLastSibling();
        SelreriaChain.rectTransform(Prev_User_Object).localPosition = Later_Position;
        SelreriaChain.rectTransform(Later_User_Object).localPosition = Prev_Position;
        Prev_BG.sprite = Gray_BG;
        Later_BG.sprite = Yellow_BG;

        UP_Arrow.SetActive(false);
        DOWN_Arrow.SetActive(false);
        SelreriaChain.rectTransform (UP_Arrow).localPosition = Up_Arrow_FromPos;
        SelreriaChain.rectTransform (DOWN_Arrow).localPosition = Down_Arrow_FromPos;

		Light_BG.SetActive (false);
		StartEffect.SetActive (false);
        SelreriaChain.rectTransform(Light_BG).DOKill();
        SelreriaChain.rectTransform(Light_BG).Rotate(Vector3.zero);

        // Re-enabled on every showing because YES_ButtonAct disables YES and leaves it disabled if
        // the post fails.
        YES_Button.interactable = true;
        NO_Button.interactable = true;

		// The entry matching the local user fills the Prev card and writes its rank to both
		// labels; every other entry fills the Later card and overwrites the Prev label. The result
		// therefore depends on order: with [me rank 5, other rank 4], the labels start as Prev "4"
		// and Later "5".
		for (int i = 0; i < list.Count; ++i) {
			if (list[i].userId == UserInfo.userId) {
				Prev_Name.text = list[i].nickName;
                Prev_LevelPrefab.SetLevel(list[i].userGrade, list[i].iconCount, false, true);
                Prev_Point.text = Helper.FormatComma(list[i].scorePoint);
				Prev_Ranking_Text.text = list[i].rank.ToString ();
				Helper.PassRankCharacterSetting (Prev_Skeleton, UserInfo.userCharacter.characterName);
				Later_Ranking_Text.text = list[i].rank.ToString ();
				Prev_Ranking_Text.color = Later_Rank_Color;
			} else {
				Later_Name.text = list[i].nickName;
                Later_LevelPrefab.SetLevel(list[i].userGrade, list[i].iconCount, false, true);
				Later_Point.text = Helper.FormatComma (list[i].scorePoint);
				Helper.PassRankCharacterSetting (Later_Skeleton, list [i].userCharacter.characterName);
				Prev_Ranking_Text.text = list[i].rank.ToString ();
				Later_Ranking_Text.color = Prev_Rank_Color;
			}
		}

        gameObject.SetActive(true);
        StartCoroutine("Animation");
    }

    /// <summary>
    /// After 0.5 s the sort orders flip so the local card (6 to 8) draws over the other (4 to 5).
    /// The wait of MoveTime + 0.1 s lets both moves finish before the effects and the label swap.
    /// </summary>
    IEnumerator Animation()
    {
        Prev_Skeleton.gameObject.SetActive(true);
        Later_Skeleton.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

		SelreriaChain.rectTransform(Prev_User_Object).SetAsLastSibling();
        Prev_BG.sprite = Yellow_BG;
        Later_BG.sprite = Gray_BG;

        Later_User_Object.GetComponent<Canvas>().sortingOrder = 4;
        Later_Skeleton.GetComponent<Canvas>().sortingOrder = 5;
        Later_Trophy_Object.GetComponent<Canvas>().sortingOrder = 5;

        Prev_User_Object.GetComponent<Canvas>().sortingOrder = 6;
        StartEffect.GetComponent<Canvas>().sortingOrder = 7;
        // A canvas sortingOrder does not reach a ParticleSystemRenderer, so the particles are
        // given the same order separately.
        StartEffect.GetComponent<ParticleSystemRenderer>().sortingOrder = 7;
        Prev_Skeleton.GetComponent<Canvas>().sortingOrder = 8;
        Prev_Trophy_Object.GetComponent<Canvas>().sortingOrder = 8;

        UP_Arrow.GetComponent<Canvas>().sortingOrder = 8;

		SelreriaChain.rectTransform(Prev_User_Object).DOAnchorPos(Prev_Position, MoveTime);
        SelreriaChain.rectTransform(Later_User_Object).DOAnchorPos(Later_Position, MoveTime);

		yield return new WaitForSeconds (MoveTime + 0.1f);

		Light_BG.SetActive (true);
		StartEffect.SetActive (true);

        // Swaps the two labels' texts and colours; in the example above they become Prev "5" and
        // Later "4".
        string PrevRank = Later_Ranking_Text.text;

        Later_Ranking_Text.text = Prev_Ranking_Text.text;
        Later_Ranking_Text.color = Later_Rank_Color;
        Prev_Ranking_Text.text = PrevRank;
        Prev_Ranking_Text.color = Prev_Rank_Color;

        UP_Arrow.SetActive(true);
        DOWN_Arrow.SetActive(true);

        SelreriaChain.rectTransform(UP_Arrow).DOAnchorPos(Up_Arrow_ToPos, ArrowTime);
        SelreriaChain.rectTransform(DOWN_Arrow).DOAnchorPos(Down_Arrow_ToPos, ArrowTime);
    }

    public void NO_ButtonAct()
    {
        gameObject.SetActive(false);
    }

    public void YES_ButtonAct()
    {
        // Disabled at once so repeated taps do not send duplicate posts while the request is
        // pending.
        YES_Button.interactable = false;

		REQ_RankingPush req = new REQ_RankingPush ();
        req.passUserId = PassUserIdList;
        req.chapterNumber = GameInfo.chapterNumber;
        req.stageNumber = GameInfo.stageNumber;

        MasterAgent.Instance.HttpPostSend("singleGame/result/push", req, (RES_RankingPush res, int code) => {
            // Closes only when the HTTP code is 200, the result is "OK" and the returned userId is
            // the local user; otherwise the popup stays open with YES disabled.
            if (code == 200 && res.result == "OK" && res.userId == UserInfo.userId)
            {
                gameObject.SetActive(false);
            }
        });
	}
}
