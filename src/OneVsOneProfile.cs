/*
 * Holds inspector references for a one-versus-one profile panel, each user element paired as left
 * and right: ids, nicknames, level prefabs, Spine skeleton graphics, points, sign boards, text and
 * emoticon chat bubbles and clickable profile covers. Combo objects for both sides and several
 * right-only objects complete the set.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class OneVsOneProfile : MonoBehaviour {
	public GameObject UserProfile_L;
	public GameObject UserProfile_R;
	public Text UserId_L;
	public Text UserId_R;
	public Text UserNickname_L;
	public Text UserNickname_R;
	public LevelPrefab UserLevelPrefab_L;
	public LevelPrefab UserLevelPrefab_R;
	public SkeletonGraphic Skeleton_Graphic_L;
	public SkeletonGraphic Skeleton_Graphic_R;
	public Text UserPoint_L;
	public Text UserPoint_R;
	public SignBoard SignBoard_L;
	public SignBoard SignBoard_R;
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
	public GameObject Combo_L;
	public GameObject Combo_R;
	public GameObject O_Object_R;
	public GameObject X_Object_R;
}
