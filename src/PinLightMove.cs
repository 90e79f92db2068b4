/*
 * Swings a light back and forth about its z axis between move1 and move2 while enabled. OnEnable
 * snaps it to move1 and starts the loop, which alternates tweens of moveSpeed seconds. OnDisable
 * snaps it back and stops the loop.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PinLightMove : MonoBehaviour
{
    public RectTransform LightRect;
    public float moveSpeed;
    public float move1;
    public float move2;
    bool isLeft;

    Vector3 Move1;
    Vector3 Move2;

    void OnEnable()
    {
        Move1 = new Vector3(0, 0, move1);
        Move2 = new Vector3(0, 0, move2);
        LightRect.DORotate(Move1, 0f, RotateMode.FastBeyond360);
        StartCoroutine("CloudObjectMove");
    }

    void OnDisable()
    {
        LightRect.DORotate(Move1, 0f, RotateMode.FastBeyond360);
        StopCoroutine("CloudObjectMove");
    }

    IEnumerator CloudObjectMove()
    {
        // The object named LightObject2 waits a random 0.25 to moveSpeed seconds first, so it
        // swings out of step with the others.
        if (name.Equals("LightObject2"))
        {
            yield return new WaitForSeconds(Random.Range(0.25f, moveSpeed));
        }

        while (true)
        {
            // isLeft is not reset on enable, so after a restart the first swing may go either way.
            isLeft = !isLeft;
            if (isLeft)
            {
                LightRect.DORotate(Move2, moveSpeed, RotateMode.FastBeyond360);
            }
            else
            {
                LightRect.DORotate(Move1, moveSpeed, RotateMode.FastBeyond360);
            }

            yield return new WaitForSeconds(moveSpeed);
        }
    }
}
