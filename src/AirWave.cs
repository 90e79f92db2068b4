/*
 * Runs a looping wave over a row of UI images using a coroutine and DOTween fades. Each image
 * fades in one after another, then each fades out in the same order, and then all are snapped back
 * to transparent before the next pass.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AirWave : MonoBehaviour
{
    public Image[] AirWaveImageList;

    public float FadeSpeed = 0.2f;
    public float WaitTime = 0.3f;
    public float ReStartTime = 1f;

    void OnEnable()
    {
        AllImageFade();
        StartCoroutine("Animation");
    }
    void OnDisable()
    {
        StopCoroutine("Animation");
    }

    void AllImageFade()
    {
        // This sets every image to fully transparent white, so any tint set in the editor is
        // replaced by white as well.
        for (int i = 0; i < AirWaveImageList.Length; i++)
        {
            AirWaveImageList[i].color = new Color(1, 1, 1, 0);
        }
    }

    IEnumerator Animation()
    {
        while (true)
        {
            // Fade-ins are staggered by WaitTime, so the next image starts before the previous
            // FadeSpeed tween may have finished.
            for (int i = 0; i < AirWaveImageList.Length; i++)
            {
                AirWaveImageList[i].DOFade(1, FadeSpeed);
                yield return new WaitForSeconds(WaitTime);
            }

            // One pass lasts 2 × length × WaitTime; for example, 3 images at 0.3 s give a 1.8 s
            // cycle.
            for (int i = 0; i < AirWaveImageList.Length; i++)
            {
                AirWaveImageList[i].DOFade(0, WaitTime);
                yield return new WaitForSeconds(WaitTime);
            }

            AllImageFade();
        }
    }
}
