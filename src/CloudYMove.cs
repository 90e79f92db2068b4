/*
 * Bobs a UI cloud up and down around defaultVector.y by moveValue with DOTween. The position is
 * reset on both enable and disable.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CloudYMove : MonoBehaviour
{
    public RectTransform cloudRect;
    public Vector2 defaultVector;

    public float startDelay;
    public float moveSpeed;
    public float moveValue;

    public bool isLeft;

    private float moveDuration;

    void OnEnable()
    {
        cloudRect.anchoredPosition = defaultVector;
        StartCoroutine("CloudObjectMove");
    }

    void OnDisable()
    {
        cloudRect.anchoredPosition = defaultVector;
        StopCoroutine("CloudObjectMove");
    }

    IEnumerator CloudObjectMove()
    {
        // When isLeft starts true, the cloud first drifts down over startDelay before the loop
        // begins.
        if (isLeft) { cloudRect.DOAnchorPosY(defaultVector.y - moveValue, startDelay); yield return new WaitForSeconds(startDelay - 0.2f); }

        while (true)
        {
            // The loop flips isLeft before each move, so a true start moves up first. The flag is
            // not reset, so the next OnEnable continues from wherever the flag was left.
            isLeft = !isLeft;
            if (isLeft) { cloudRect.DOAnchorPosY(defaultVector.y - moveValue, moveSpeed); }
            else { cloudRect.DOAnchorPosY(defaultVector.y + moveValue, moveSpeed); }

            // The next reversal starts 0.5 s before the current tween's duration ends, so the ends
            // of the moves overlap instead of pausing.
            yield return new WaitForSeconds(moveSpeed - 0.5f);
        }
    }
}
