using UnityEngine;

/**
 * 랭킹 팝업 (주간 / 이벤트), 랭킹 리스트 팝업과 이전 랭킹 팝업이 함께 씁니다.
 */
public class RankingPopup : MonoBehaviour
{
    public RankingListPopup RankingList_Popup;

    public Color MyNameColor = new Color(1f, 221f / 255f, 0f);     // 내 닉네임 색상
    public Color DefaultNameColor = Color.white;                    // 다른 유저 닉네임 색상

    [HideInInspector]
    public int selectMode;      // 0 : 주간, 1 : 이벤트
}
