using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 게임 시작 커튼을 제어하는 스크립트.
/// 
/// 싱글 / 2vs2 모두에게 사용할 수 있는 것처럼 설계되었음.
/// </summary>
public class GameStartPanel : MonoBehaviour
{
    public GameObject Cutain_L;                         // 커튼 왼쪽
    public GameObject Cutain_R;                         // 커튼 오른쪽
    public GameObject SlatePopup;                       // 슬레이트 팝업오브젝트 (건배 애니메이션 포함)
    public GameObject Tip;

    // 게임 시작 시의 커튼 애니메이션 처리 코루틴
    public IEnumerator GameStartAnimation()
    {
        // This flag is cleared on every path except the RunAwayMatch exit. That exit also leaves
        // IS_Ready unchanged and the panel active.
        GameInfo.IS_CurtainAnimationTime = true;
        // 커튼의 초기 위치 설정
        Cutain_L.rectTransform().anchoredPosition = new Vector2(-384, 0);
        Cutain_R.rectTransform().anchoredPosition = new Vector2(+384, 0);

        if (Helper.GetGameType() == GAME_TYPE.SINGLE || Helper.GetGameType() == GAME_TYPE.VS)
        {
            Tip.SetActive(true);
        }
        else
        {
            Tip.SetActive(false);
        }

        // If play has stopped after this wait, the slate and curtain steps are skipped, but the
        // flags are still cleared and the panel is still hidden.
        yield return new WaitForSeconds(0.5f);

        // 게임이 플레이 중인 경우에만 처리
        if (GameInfo.IS_Playing == true)
        {
            // 게임 시작 패널 활성화
            gameObject.SetActive(true);
            // 슬레이트 팝업 활성화
            SlatePopup.SetActive(true);
            // 슬레이트 애니메이션 실행
            yield return StartCoroutine(SlatePopup.GetComponent<SlatePopup>().SlateAnimation());
            // 슬레이트 팝업 비활성화
            SlatePopup.SetActive(false);
            Tip.SetActive(false);

            yield return new WaitForSeconds(0.1f);

            // 게임 타입에 따라 게임룸 UI 활성화
            if (Helper.GetGameType() == GAME_TYPE.VS)
            {
                OneVsOneGameAgent.Instance.Show_GameRoom();
            }
            else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
            {
                MultiBingoGameAgent.Instance.Show_GameRoom();
            }

            if (SceneManager.GetActiveScene().name == "RunAwayMatch") 
            {
                yield break;
            }



            MasterAgent.Instance.audioAgent.PlayAudio("curtainOpen");
            // 커튼이 오픈되는 애니메이션 실행
            Cutain_L.rectTransform().DOAnchorPosX(-768, 0.2f);
            Cutain_R.rectTransform().DOAnchorPosX(+768, 0.2f);

            // 커튼 애니메이션이 끝났으므로 플래그를 false로 설정
            GameInfo.IS_CurtainAnimationTime = false;

            // Waits for the 0.2 second curtain tween before the panel is deactivated.
            yield return new WaitForSeconds(0.2f);
        }

        // 모든 처리가 끝났으므로, 커튼의 애니메이션 처리 플래그를 false로 설정
        GameInfo.IS_CurtainAnimationTime = false;
        GameInfo.IS_Ready = false;

        // VS 게임인 경우 게임 상태를 PLAY로 변경
        if (Helper.GetGameType() == GAME_TYPE.VS)
        {
            OneVsOneGameAgent.Instance.GameStateChage(GAME_STATE.PLAY);
        }

        gameObject.SetActive(false);
    }
}
