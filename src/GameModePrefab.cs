/*
 * Plays the open animation of a game-mode button and chooses its variant by the GameObject's name:
 * Single_Button, Multi_Button, Ranking_Button or FreeReward_Button. OpenEffectStart first snaps
 * the pieces to their start poses with zero-duration tweens. It then runs OnAirEffect, which
 * blinks the left and right on-air images, and StartEffect, which drops OpenEffectRect in with an
 * overshoot. When the drop finishes, OnComplete starts the reveal for that name; any other name
 * skips the reset and reveal but still gets the blink and drop.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameModePrefab : MonoBehaviour
{
    public Image BoxImage;

    public GameObject OnAirObject;
    public GameObject LeftOnAirObject;
    public GameObject RightOnAirObject;

    public RectTransform OpenEffectRect;

    public RectTransform SingleStarImage;

    public RectTransform MultiCrownImage;
    public RectTransform BigStar1Image;
    public RectTransform BigStar2Image;
    public RectTransform Star1Image;
    public RectTransform Star2Image;
    public GameObject MultiBigStarObject;
    public GameObject MultiStarObject;

    public RectTransform RankRibbonImage;
    public RectTransform RankLauelImage;

    public RectTransform BoxTopRect;
    public RectTransform GemRect;
    public RectTransform GoldRect;
    public RectTransform VitaminRect;

    public void OpenEffectStart()
    {
        StopCoroutine("OnAirEffect");

        // These four rects are reset for every name, so they must be assigned on every instance;
        // they are the start poses FreeRewardEffect animates from.
        BoxTopRect.rotation = Quaternion.Euler(0f, 0f, 15f);
        GemRect.anchoredPosition = new Vector2(-1.6f, -119.7f);
        GoldRect.anchoredPosition = new Vector2(-22.6f, -85.2f);
        VitaminRect.anchoredPosition = new Vector2(15.1f, -38f);

        if (name.Equals("Single_Button"))
        {
            SingleStarImage.DOScale(0, 0);
        }
        else if (name.Equals("Multi_Button"))
        {
            // Start poses for MultiEffect: the crown at y 490, the big stars together at x 0, and
            // the small stars at (±84, 242).
            MultiCrownImage.DOAnchorPosY(490, 0);
            BigStar1Image.DOAnchorPosX(0, 0);
            BigStar2Image.DOAnchorPosX(0, 0);
            Star1Image.DOAnchorPos(new Vector2(-84, 242), 0);
            Star2Image.DOAnchorPos(new Vector2(84, 242), 0);

            MultiBigStarObject.SetActive(false);
            MultiStarObject.SetActive(false);
        }
        else if (name.Equals("Ranking_Button"))
        {
            RankRibbonImage.DOScale(0, 0);
            // The laurel keeps width 313 and starts at height 0, so RankEffect grows it to height
            // 259.
            RankLauelImage.DOSizeDelta(new Vector2(313, 0), 0);
        }
        else if (name.Equals("FreeReward_Button"))
        {
            GemRect.anchoredPosition = new Vector2(-1.6f, -119.7f);
            GoldRect.anchoredPosition = new Vector2(-22.6f, -85.2f);
            VitaminRect.anchoredPosition = new Vector2(15.1f, -38f);
        }

        StartCoroutine("OnAirEffect");
        StartCoroutine("StartEffect");
    }

    private IEnumerator OnAirEffect()
    {
        UnityEngine.UI.Image LeftImage = LeftOnAirObject.GetComponent<Image>();
        UnityEngine.UI.Image RightImage = RightOnAirObject.GetComponent<Image>();

        LeftOnAirObject.SetActive(true);
        RightOnAirObject.SetActive(true);

        // Crossfades the two images every 0.25 s, so each one is fully lit once per 0.5 s cycle.
        while (gameObject.activeSelf == true)
        {
            LeftImage.DOFade(1, 0.25f);
            RightImage.DOFade(0, 0.25f);
            yield return new WaitForSeconds(0.25f);

            LeftImage.DOFade(0, 0.25f);
            RightImage.DOFade(1, 0.25f);
            yield return new WaitForSeconds(0.25f);
        }
    }

    private IEnumerator StartEffect()
    {
        // Multi_Button drops from y 120 and the others from y 200. Both overshoot to -50 in 0.1 s,
        // then settle at 0 in 0.16 s and call OnComplete.
        if (name == "Multi_Button")
        {
            OpenEffectRect.DOAnchorPosY(120, 0);
            OpenEffectRect.DOAnchorPosY(-50, 0.1f);

            yield return new WaitForSeconds(0.1f);

            OpenEffectRect.DOAnchorPosY(0, 0.16f).OnComplete(OnComplete);

        }
        else
        {
            OpenEffectRect.DOAnchorPosY(200, 0);
            OpenEffectRect.DOAnchorPosY(-50, 0.1f);

            yield return new WaitForSeconds(0.1f);

            OpenEffectRect.DOAnchorPosY(0, 0.16f).OnComplete(OnComplete);
        }

    }


    public void OnComplete()
    {
        if (name.Equals("Single_Button"))
        {
            SingleStarImage.DOScale(1, 0.3f);
        }
        else if (name.Equals("Multi_Button"))
        {
            StartCoroutine("MultiEffect");
        }
        else if (name.Equals("Ranking_Button"))
        {
            StartCoroutine("RankEffect");
        }
        else if (name.Equals("FreeReward_Button"))
        {
            StartCoroutine("FreeRewardEffect");
        }
    }

    private IEnumerator MultiEffect()
    {
        // The crown rises to 606, then the big stars spread from 0 to ±84, then the small stars
        // move out to (±123.5, 226.5); each step waits for the previous tween.
        MultiCrownImage.DOAnchorPosY(606, 0.1f);
        yield return new WaitForSeconds(0.1f);
        MultiBigStarObject.SetActive(true);
        BigStar1Image.DOAnchorPosX(-84, 0.12f);
        BigStar2Image.DOAnchorPosX(84, 0.12f);
        yield return new WaitForSeconds(0.12f);
        MultiStarObject.SetActive(true);
        Star1Image.DOAnchorPos(new Vector2(-123.5f, 226.5f), 0.12f);
        Star2Image.DOAnchorPos(new Vector2(123.5f, 226.5f), 0.12f);
    }

    private IEnumerator RankEffect()
    {
        RankRibbonImage.DOScale(1, 0.25f);
        yield return new WaitForSeconds(0.25f);
        RankLauelImage.DOSizeDelta(new Vector2(313, 259), 0.25f);
    }

    private IEnumerator FreeRewardEffect()
    {
        // The lid turns from 15° back to level in 0.06 s. The gem, gold and vitamin then rise 0.12
        // s apart, and since each tween lasts 0.15 s, they overlap slightly.
        BoxTopRect.DORotateQuaternion(Quaternion.identity, 0.06f);
        yield return new WaitForSeconds(0.07f);
        GemRect.DOAnchorPosY(-26, 0.15f);
        yield return new WaitForSeconds(0.12f);
        GoldRect.DOAnchorPos(new Vector2(-48.7f, 12.3f), 0.15f);
        yield return new WaitForSeconds(0.12f);
        VitaminRect.DOAnchorPos(new Vector2(30, 25.5f), 0.15f);
    }
}
