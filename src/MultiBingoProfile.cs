/*
 * Holds inspector references for a bingo profile panel, most of them paired as left and right user
 * elements, and shows floating deduction labels. MinusUserChip clones TextObject under a given
 * parent, writes the amount in red as a negative number, floats it upward and destroys it when the
 * tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

public class MultiBingoProfile : MonoBehaviour {
	public GameObject UserProfile_L;
	public GameObject UserProfile_R;
	public Text UserId_L;
	public Text UserId_R;
	public Text UserNickname_L;
	public Text UserNickname_R;
	public LevelPrefab UserLevelPrefab_L;
	public LevelPrefab UserLevelPrefab_R;
	public Text UserGold_L;
	public Text UserGold_R;
	public SkeletonGraphic Skeleton_Graphic_L;
	public SkeletonGraphic Skeleton_Graphic_R;
	public GameObject BingoPop_L;
	public GameObject BingoPop_R;
	public Image BingoCountImage_L;
	public Image BingoCountImage_R;
	public Image[] SignBoardImages_L;
	public Image[] SignBoardImages_R;
	public Image[] SignBoardLights_L;
	public Image[] SignBoardLights_R;
	public Sprite[] SignBG_Sprites;
	public Text BingoText_L;
	public Text BingoText_R;
	public GameObject Chat_L;
	public GameObject Chat_R;
	public Text Chat_Text_L;
	public Text Chat_Text_R;
	public GameObject EmoticonChat_L;
	public GameObject EmoticonChat_R;
	public Image EmoticonChat_Image_L;
	public Image EmoticonChat_Image_R;
	public Button ProfileCover_L;
	public Button ProfileCover_R;
	public GameObject OUT_Icon;
	public GameObject UserInfo_R;

	// Chip Property
	public GameObject TextObject;

	/// <summary>
	/// Callers pass the amount without a sign, since the minus is prepended to Helper.FormatComma's
	/// text here; the TextObject clone needs Text and Outline components for the lines below to
	/// work.
	/// </summary>
	public void MinusUserChip(long plusValue, Transform parentTransform){
		GameObject chipPrefab = Instantiate (TextObject);
		SelreriaChain.SetParent (chipPrefab, parentTransform);
		chipPrefab.transform.localScale = Vector3.one;
		SelreriaChain.rectTransform (chipPrefab).sizeDelta = new Vector2 (121, 50);
		SelreriaChain.rectTransform (chipPrefab).anchoredPosition = new Vector2 (95f, 25);
		chipPrefab.GetComponent<Text> ().text = "-" + Helper.FormatComma (plusValue);
		chipPrefab.GetComponent<Text> ().color = Color.red;
		chipPrefab.GetComponent<Outline> ().effectColor = Helper.MinusOutColor;
		// Starting at y 25, the label rises 50 units to y 75 over half a second, and the
		// OnComplete callback then destroys the clone so finished labels do not pile up under the
		// parent.
		SelreriaChain.rectTransform (chipPrefab).DOAnchorPos (new Vector2 (95f, 75), 0.5f).OnComplete (delegate{
			Destroy (chipPrefab);
		});
	}
}
