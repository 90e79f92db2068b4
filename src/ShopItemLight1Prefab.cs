/*
 * Plays a one-shot light sweep: on enable it snaps LightRect, and the quiz light if present, to x
 * = -250 and tweens them to 250 over Speed seconds. After a fixed 0.9 seconds it deactivates
 * itself and the quiz light.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShopItemLight1Prefab : MonoBehaviour
{
    public RectTransform LightRect;
    public RectTransform QuizPointLightRect;
    public float Speed = 0.5f;

    private void Awake()
    {
        // A zero-duration tween places the light at the start position at once.
        LightRect.DOAnchorPosX(-250, 0);
        if(QuizPointLightRect != null)
        {
            QuizPointLightRect.gameObject.SetActive(true);
            QuizPointLightRect.DOAnchorPosX(-250, 0);
        }
    }

    void OnEnable()
    {
        LightRect.DOAnchorPosX(-250, 0);
        if (QuizPointLightRect != null)
        {
            QuizPointLightRect.gameObject.SetActive(true);
            QuizPointLightRect.DOAnchorPosX(-250, 0);
        }
        StartCoroutine("LightEffect");
    }
    IEnumerator LightEffect()
    {
        LightRect.DOAnchorPosX(250, Speed);
        if (QuizPointLightRect != null)
        {
            QuizPointLightRect.DOAnchorPosX(250, Speed);
        }
        // The wait is fixed and independent of Speed; a Speed above 0.9 means the sweep is hidden
        // before it finishes.
        yield return new WaitForSeconds(0.9f);
        gameObject.SetActive(false);
        if (QuizPointLightRect != null)
        {
            QuizPointLightRect.gameObject.SetActive(false);
        }
    }

}
