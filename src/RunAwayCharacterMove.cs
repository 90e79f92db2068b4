/*
 * Moves the user's character up a board of step transforms one step at a time, animating each hop
 * as a projectile arc while the scroll view follows. CharacterMove stores the step count and
 * starts MoveGo. For each hop, MoveGo advances roomIn.userStep on the manager and reparents
 * UserCharacterRect under the next step. It then solves launch speeds so the arc lands on vEndPos,
 * and marks the step with StageOnImage. When the count runs out or the last step is reached, it
 * spreads the two characters apart if they share a step and calls CharacterMoveEnd on the manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using DG.Tweening;

public class RunAwayCharacterMove : MonoBehaviour
{
    public RunAwayRoomManager RunAwayRoom_Manager;

    private int moveCount;
    private Vector2 vStartPos = new Vector2();
    /// <summary>
    /// Landing spot in each step's local space; every hop ends exactly here.
    /// </summary>
    private Vector2 vEndPos = new Vector2(0F, 58);
    private float fG;
    private float fV_x;
    private float fV_y;
    private float fEndTime;
    private float fMaxHeight;
    private float fHeight;
    private float fEndHeight;
    private float fTime;

    private float startPosition;
    private float position;

    private void Awake()
    {
        // Positive downward acceleration used by the arc equations, taken from the 2D physics
        // gravity.
        fG = -Physics2D.gravity.y;
    }

    public void CharacterMove(int moveValue)
    {
        // Negative counts are ignored without a callback; zero still runs MoveGo, which skips the
        // loop but still calls CharacterMoveEnd.
        if (moveValue < 0)
        {
            return;
        }
        moveCount = moveValue;
        StartCoroutine("MoveGo");
    }
    IEnumerator MoveGo()
    {
        // When the user starts on the target's step, the target is slid back to centre during the
        // first hop.
        bool isTargetMove = false;
        if (RunAwayRoom_Manager.roomIn.userStep == RunAwayRoom_Manager.roomIn.targetStep)
        {
            isTargetMove = true;
        }
        while (moveCount > 0)
        {

            // At the last step index moveCount is zeroed, so the move can end with fewer hops than
            // requested.
            if (RunAwayRoom_Manager.roomIn.userStep < RunAwayRoom_Manager.StepTransforms.Length - 1)
            {
                startPosition = RunAwayRoom_Manager.scroll.verticalNormalizedPosition;

                RunAwayRoom_Manager.roomIn.userStep++;

                // Maps the step to a 0..1 scroll value: with 30 steps the divisor is 20, so step
                // 15 gives (15-5)/20 = 0.5; steps below 5 clamp to 0 and steps past Length-5 clamp
                // to 1.
                position = (float)(1 / (float)(RunAwayRoom_Manager.StepTransforms.Length - 10)) * (RunAwayRoom_Manager.roomIn.userStep-5);
                if (position > 1)
                    position = 1F;
                else if (position < 0)
                    position = 0F;
                fTime = 0;
                RunAwayRoom_Manager.UserCharacterRect.SetParent(RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep]);
                // Read after reparenting, so the hop starts from the old spot expressed in the new
                // step's space.
                vStartPos = RunAwayRoom_Manager.UserCharacterRect.anchoredPosition;
                // The apex is 20 units above the landing; if the start is already higher than
                // that, the apex is raised to 20 above the start so the height stays positive.
                fMaxHeight = vEndPos.y + 20;
                fEndHeight = vEndPos.y - vStartPos.y;
                fHeight = fMaxHeight - vStartPos.y;
                if(fHeight <0)
                {
                    fMaxHeight = vStartPos.y + 20;
                    fEndHeight = vEndPos.y - vStartPos.y;
                    fHeight = fMaxHeight - vStartPos.y;
                }
                fV_y = Mathf.Sqrt(2 * fG * fHeight);
                float B = -2 * fV_y;
                float C = 2 * fEndHeight;
                // Larger root of g·t² − 2v·t + 2·dy = 0, which is the descending landing: with g =
                // 10, apex height 20 and dy = 0, v = 20 and t = (40 + 40) / 20 = 4.
                fEndTime = (-B + Mathf.Sqrt(B * B - 4 * fG * C)) / (2 * fG);
                fV_x = -(vStartPos.x - vEndPos.x) / fEndTime;
                if (isTargetMove)
                {
                    isTargetMove = false;
                    RunAwayRoom_Manager.TargetCharacterRect.parent.gameObject.rectTransform().DOAnchorPosX(0F, 0.5f);
                }
                while (fTime < fEndTime)
                {
                    // Simulated time runs 20 times real time, so a hop of 4 units lasts about 0.2
                    // seconds.
                    fTime += Time.deltaTime * 20;
                    RunAwayRoom_Manager.UserCharacterRect.anchoredPosition = new Vector2(vStartPos.x + fV_x * fTime, vStartPos.y + fV_y * fTime - 0.5f * fG * fTime * fTime);
					RunAwayRoom_Manager.scroll.verticalNormalizedPosition = Mathf.Lerp (startPosition, position, fTime / fEndTime);
                    yield return 0;
                }
                // Snaps to the exact landing because the last frame usually overshoots fEndTime.
                RunAwayRoom_Manager.UserCharacterRect.anchoredPosition = vEndPos;
                RunAwayRoom_Manager.StepTransforms[RunAwayRoom_Manager.roomIn.userStep].gameObject.
                    GetComponent<Image>().sprite = RunAwayRoom_Manager.StageOnImage;
                moveCount--;
            }
            else
            {
                moveCount = 0;
            }
        }
        // When the user lands on the target's step, the two are pushed 31.5 units left and right
        // so they don't overlap.
        if (RunAwayRoom_Manager.roomIn.userStep == RunAwayRoom_Manager.roomIn.targetStep)
        {
            RunAwayRoom_Manager.UserCharacterRect.DOAnchorPosX(-31.5F, 0.5F);
            RunAwayRoom_Manager.TargetCharacterRect.parent.gameObject.rectTransform().DOAnchorPosX(31.5F, 0.5F);
        }
        RunAwayRoom_Manager.CharacterMoveEnd();
    }
}
