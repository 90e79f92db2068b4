using System.Collections;
using UnityEngine;

public class SingleCharacterMove : MonoBehaviour
{
    public SingleListPopup SingleList_Popup;              // 싱글 맵 리스트 팝업
    private Vector2 vEndPos = new Vector2(0, 17);         // 캐릭터 목표 위치
    private int moveCount;                                // 움직여야할 스테이지 수

    private Vector2 vStartPos;                            // 리스트 시작위치
    private Vector2 vPos;                                 // 리스트 현재위치
    private float fG;                                     // 중력가속도
    private float fV_x;                                   // x축 속도
    private float fV_y;                                   // y축 속도
    private float fEndTime;                               // 목표의 높이에 도달하기 위한 시간
    private float fMaxTime = 1.6f;                        // y축만 이동할 수 있는 최대 시간
    private float fMaxHeight;                             // 도달하고자 하는 y최대높이
    private float fHeight;
    private float fEndHeight;
    private float fTime;

    private float startPosition;
    private float position;

    void Awake()
    {
        fG = -Physics2D.gravity.y;                        // 중력 가속도
    }

    public void CharacterMove(SingleStageButton SingleStage_Button)
    {
        // Clicking the current stage returns here, so moveCount is never zero below.
        if (SingleList_Popup.lastChapter.Equals(SingleStage_Button.chapterNum) && SingleList_Popup.lastStage.Equals(SingleStage_Button.stage.stageNumber)) { return; }

        // 이동해야할 스테이지 수 계산
        moveCount = (SingleStage_Button.chapterNum * 10 + SingleStage_Button.stage.stageNumber) - (SingleList_Popup.lastChapter * 10 + SingleList_Popup.lastStage);
        // Stage index is chapter × 10 + stage, so a chapter holds 10 stages. E.g. going from 1-8
        // to 2-3 gives 23 − 18 = 5. Moving back gives a negative count, so its sign is flipped for
        // MoveBack.
        if (moveCount > 0) { StartCoroutine("MoveGo"); }
        else { moveCount *= -1; StartCoroutine("MoveBack"); }
    }

    /// <summary>
    /// All steps run in one frame, since the only yield is after the loop. Stage 10 rolls over to
    /// stage 1 of the next chapter. At chapter 5 stage 10 nothing advances, but moveCount still
    /// counts down.
    /// </summary>
    private IEnumerator MoveGo()
    {
        while (moveCount > 0)
        {
            // 다음 스테이지로 이동
            if (SingleList_Popup.lastStage < 10) { SingleList_Popup.lastStage++; }
            else if (SingleList_Popup.lastChapter < 5) { SingleList_Popup.lastChapter++; SingleList_Popup.lastStage = 1; }

            startPosition = SingleList_Popup.scroll.verticalNormalizedPosition;
            // Normalized scroll target: whole chapters plus a tenth of chapterHeight per stage
            // away from stage 5, clamped to 0..1. E.g. chapterHeight 0.2 at 2-7 gives 0.2 + 0.04 =
            // 0.24.
            position = SingleList_Popup.chapterHeight * (SingleList_Popup.lastChapter - 1) + (SingleList_Popup.chapterHeight * 0.1f * (SingleList_Popup.lastStage - 5));
            if (position > 1) { position = 1; }
            else if (position < 0) { position = 0; }

            moveCount--;
        }

        yield return 0;
        
        // 기존 캐릭터 파괴
        Destroy(SingleList_Popup.MyAvatarRect);
        Destroy(SingleList_Popup.MyAvatar);
        Destroy(SingleList_Popup.PreviousRanker);
        Destroy(SingleList_Popup.NextRanker);
        // Destroy takes effect at the end of the frame, so the old objects still exist while the
        // chapters run PrefabInit.
        for (int i = 0; i < SingleList_Popup.Chapters.Length; i++) { SingleList_Popup.Chapters[i].PrefabInit(); }
        StartCoroutine(SingleList_Popup.OpenCloudEffect());
    }

    /// <summary>
    /// Mirrors MoveGo. Stage 1 rolls back to stage 10 of the previous chapter. At chapter 1 stage 1
    /// it stops moving, but moveCount still counts down.
    /// </summary>
    private IEnumerator MoveBack()
    {
        while(moveCount > 0)
        {
            // 이전 스테이지로 이동
            if (SingleList_Popup.lastStage > 1) { SingleList_Popup.lastStage--; }
            else if(SingleList_Popup.lastChapter > 1) { SingleList_Popup.lastChapter--; SingleList_Popup.lastStage = 10; }

            startPosition = SingleList_Popup.scroll.verticalNormalizedPosition;
            position = SingleList_Popup.chapterHeight * (SingleList_Popup.lastChapter - 1) + (SingleList_Popup.chapterHeight * 0.1f * (SingleList_Popup.lastStage - 5));
            if (position > 1) { position = 1; }
            else if (position < 0) { position = 0; }

            moveCount--;
        }

        yield return 0;

        // 기존 캐릭터 파괴
        Destroy(SingleList_Popup.MyAvatarRect);
        Destroy(SingleList_Popup.MyAvatar);
        Destroy(SingleList_Popup.PreviousRanker);
        Destroy(SingleList_Popup.NextRanker);
        for (int i = 0; i < SingleList_Popup.Chapters.Length; i++) { SingleList_Popup.Chapters[i].PrefabInit(); }
        StartCoroutine(SingleList_Popup.OpenCloudEffect());
    }
}
