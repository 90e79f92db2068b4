/*
 * Holds inspector references for a two-player waiting room: left and right level, nickname,
 * character and id displays, plus searching, no-user, ready, invite on and off, start, notice and
 * versus objects.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MultiBingoWaitingRoom : MonoBehaviour {
	public GameObject UserInfo_Left;
	public GameObject UserInfo_Right;
	public GameObject ButtonPanel;
	public Text UserLevel_L;
	public Text UserLevel_R;
	public Text UserNickname_L;
	public Text UserNickname_R;
	public Image Character_L;
	public Image Character_R;
	public Text UserIdText_L;
	public Text UserIdText_R;
	public GameObject NoUserImage;
	public GameObject SearchingImage;
	public GameObject StartButton;
	public GameObject InviteButton_ON;
	public GameObject InviteButton_OFF;
	public GameObject ReadyButton_L;
	public GameObject ReadyButton_R;
	public GameObject NoticeObject;
	public Text NoticeText;
	public GameObject VS_Icon;
}
