/*
 * Cross-fades two CanvasGroups forever so that one light brightens while the other dims. The array
 * needs at least two entries.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadLight : MonoBehaviour
{
    public GameObject[] LightGroup;
    public CanvasGroup[] LightCanvasGroup;
    public float Duration = 1;

    void OnEnable()
    {
        StartCoroutine("Animation");
    }
    void OnDisable()
    {
        StopCoroutine("Animation");
    }

    IEnumerator Animation()
    {
        // Alphas are seeded opposite to each other so the two fades stay complementary.
        LightCanvasGroup[0].alpha = 0;
        LightCanvasGroup[1].alpha = 1;

        // One full swap cycle lasts 2 × Duration, which is 2 s with the default.
        while (true)
        {
            LightCanvasGroup[0].DOFade(1, Duration);
            LightCanvasGroup[1].DOFade(0, Duration);
            yield return new WaitForSeconds(Duration);

            LightCanvasGroup[0].DOFade(0, Duration);
            LightCanvasGroup[1].DOFade(1, Duration);
            yield return new WaitForSeconds(Duration);
        }
    }
}
