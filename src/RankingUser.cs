using UnityEngine;
using UnityEngine.UI;

/**
 * 싱글 결과창 스테이지 랭킹의 한 줄 (SingleResultPopup.RankingList)
 */
public class RankingUser : MonoBehaviour
{
    public Image UserCharacter;     // 캐릭터 이미지
    public Text UserName;           // 닉네임
    public Text Score;              // 점수
    public GameObject NoUser;       // 유저가 없을 때 표시
    public GameObject Me_Image;     // 내 기록 표시
    public Button Cover;            // 누르면 프로필

    [HideInInspector]
    public long UserId;
}
