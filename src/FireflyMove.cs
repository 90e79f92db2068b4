/*
 * Animates one floating UI particle that grows, rises, fades and then destroys itself. When
 * enabled, it picks a random scale of 0.5–1 and a random lifetime. It fades out while tweening
 * upward to a random height. A side coroutine keeps nudging its x position, and the completion of
 * the rise destroys the object.
 */
using System.Collections;
using Com.Selreria.Game.Support;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FireflyMove : MonoBehaviour
{
    public Image FireflyImage;
    public RectTransform ObjectRect;
    public float MinHeight;
    public float MaxHeight;

    public float MinDuration;
    public float MaxDuration;

    public float xMove;
    public float xSpeed;

    private float size;
    private float duration;
    void OnEnable()
    {
        StartCoroutine("FireflyXMove");

        size = Random.Range(0.5f, 1);
        duration = Random.Range(MinDuration, MaxDuration);

        ObjectRect.localScale = Vector3.one * size;

        // The fade finishes 0.1 s before the rise ends, so the object is invisible when it is
        // destroyed.
        FireflyImage.DOFade(0, duration - 0.1f);
        ObjectRect.DOAnchorPosY(Random.Range(MinHeight,MaxHeight), duration).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }

    IEnumerator FireflyXMove()
    {
        while(this.gameObject.activeSelf)
        {
            // Each step adds a random offset in ±xMove to the current x, which may be partway
            // through the previous tween.
            ObjectRect.DOAnchorPosX(ObjectRect.anchoredPosition.x + Random.Range(xMove * -1f, xMove), xSpeed);
            yield return new WaitForSeconds(xSpeed);
        }
    }
}
