/*
 * Bobs a RectTransform between anchored y values down and up, each leg taking duration seconds,
 * looping for as long as the object is enabled. It falls back to its own RectTransform when none
 * is assigned.
 */
using UnityEngine;
using System.Collections;
using Com.Selreria.Game.Support;
using DG.Tweening;

public class RunAwayMeEffect : MonoBehaviour
{
    public RectTransform MoveRect;
    public float duration = 1f;

    public float down = -42;
    public float up = -32;

    private void OnEnable()
    {
        if (MoveRect == null)
            MoveRect = gameObject.rectTransform();
        // Stops any running copy first so that enabling the object again doesn't stack two loops.
        StopCoroutine("MoveEffect");
        StartCoroutine("MoveEffect");

    }
    IEnumerator MoveEffect()
    {
        while (true)
        {
            MoveRect.DOAnchorPosY(down, duration);
            yield return new WaitForSeconds(duration);
            MoveRect.DOAnchorPosY(up, duration);
            yield return new WaitForSeconds(duration);
        }
    }
}
