using UnityEngine;

/**
 * 런어웨이 관중 효과, 응원 중 / 오답일 때 실망
 */
public class FanEffect : MonoBehaviour
{
    public GameObject CheerObject;      // 응원하는 관중
    public GameObject SadObject;        // 오답일 때 실망하는 관중

    // 게임 시작 시 응원 상태로 초기화
    public void Init()
    {
        CheerObject.SetActive(true);
        SadObject.SetActive(false);
    }

    // 오답(턴 종료) 효과
    public void QuizXEffect()
    {
        CheerObject.SetActive(false);
        SadObject.SetActive(true);
    }

    // 상대 턴 팝업이 닫히면 다시 응원 상태로
    public void QuizNotTurnClose()
    {
        Init();
    }
}
