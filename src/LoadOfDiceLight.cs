/*
 * Flickers a light image twice quickly, then glows fully for a long hold and fades out, on an
 * endless loop. OnEnable starts the image transparent.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadOfDiceLight : MonoBehaviour
{
    public Image LightImage;
    public float alpha = 0.7f;

    public float Duration1 = 0.1f;
    public float Duration2 = 0.1f;
    public float Duration3 = 1.0f;
    void OnEnable()
    {
        LightImage.color = new Color(1, 1, 1, 0);
        StartCoroutine("Animation");
    }

    IEnumerator Animation()
    {
        while (true)
        {
            LightImage.DOFade(alpha, Duration1);
            yield return new WaitForSeconds(Duration1);
            LightImage.DOFade(0, Duration1);
            yield return new WaitForSeconds(Duration1);
            LightImage.DOFade(alpha, Duration2);
            yield return new WaitForSeconds(Duration2);
            LightImage.DOFade(0, Duration2);
            yield return new WaitForSeconds(Duration2);
            // The wait of 5 × Duration3 covers the 1 × Duration3 fade-in plus about 4 × Duration3
            // at full brightness.
            LightImage.DOFade(1, Duration3);
            yield return new WaitForSeconds(Duration3 * 5f);
            // With the defaults, one cycle takes 0.1·4 + 1.0·5 + 1.0 = 6.4 s.
            LightImage.DOFade(0, Duration3);
            yield return new WaitForSeconds(Duration3);
        }
    }
}
