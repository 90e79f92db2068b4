/*
 * Plays a looping double-tap on HandImage while the component is enabled: OnEnable shows the
 * resting sprite and starts HandClick, and OnDisable stops it. After a 0.2 s delay, each cycle
 * swaps HandSpriteList[1] and [0] twice, speed seconds apart, then rests 1.5 s; with speed 0.1 a
 * cycle lasts 1.8 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickHand : MonoBehaviour
{
    public Image HandImage = null;
    public Sprite[] HandSpriteList;

    public float speed = 0.1f;

    private Coroutine handClickCoroutine;

    private void OnEnable()
    {
        HandImage.sprite = HandSpriteList[0];
        handClickCoroutine = StartCoroutine(HandClick());
    }

    private void OnDisable()
    {
        if (handClickCoroutine != null)
        {
            StopCoroutine(handClickCoroutine);
            handClickCoroutine = null;
        }
    }

    private IEnumerator HandClick()
    {
        yield return new WaitForSeconds(0.2f);

        while (true)
        {
            HandImage.sprite = HandSpriteList[1];
            yield return new WaitForSeconds(speed);

            HandImage.sprite = HandSpriteList[0];
            yield return new WaitForSeconds(speed);

            HandImage.sprite = HandSpriteList[1];
            yield return new WaitForSeconds(speed);

            HandImage.sprite = HandSpriteList[0];
            yield return new WaitForSeconds(1.5f);
        }
    }
}
