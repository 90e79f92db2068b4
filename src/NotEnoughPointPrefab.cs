/*
 * Repeatedly shakes this panel sideways while it is enabled. OnEnable moves it to x 94 over Ypos
 * seconds and starts the loop, and OnDisable stops the loop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class NotEnoughPointPrefab : MonoBehaviour
{
    public LevelPrefab Level_Prefab;
    public float Ypos;

    private void OnEnable()
    {
        SelreriaChain.rectTransform(gameObject).DOAnchorPosX(94, Ypos);
        StartCoroutine("Animation");
    }

    private void OnDisable()
    {
        StopCoroutine("Animation");
    }

    IEnumerator Animation()
    {
        while (true)
        {
            // Each pass queues a 1.2 second shake (84, 90, 84, then 94) and waits 2.5 seconds.
            // Shakes therefore start 2.5 seconds apart, with a 1.3 second rest between them.
            var seq = DOTween.Sequence();
            seq.Append(SelreriaChain.rectTransform(gameObject).DOAnchorPosX(84, 0.3f));
            seq.Append(SelreriaChain.rectTransform(gameObject).DOAnchorPosX(90, 0.3f));
            seq.Append(SelreriaChain.rectTransform(gameObject).DOAnchorPosX(84, 0.3f));
            seq.Append(SelreriaChain.rectTransform(gameObject).DOAnchorPosX(94, 0.3f));
            yield return new WaitForSeconds(2.5f);
        }
    }
}
