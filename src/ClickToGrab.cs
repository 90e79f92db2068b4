/*
 * Swings the Vitamin object back and forth between two rotations, RepeatTime times in a row, then
 * pauses for WaitTime and repeats. OnEnable first snaps the object to the start rotation, so every
 * run begins from the same pose.
 */
using System.Collections;
using Com.Selreria.Game.Support;
using DG.Tweening;
using UnityEngine;

public class ClickToGrab : MonoBehaviour
{
    public GameObject   Vitamin;
    public Vector3      From_RotVec;
    public Vector3      To_RotVec;
    public float        DurationTime;
    public float        WaitTime;
    public int          RepeatTime;

    void OnEnable()
    {
        SelreriaChain.rectTransform(Vitamin).localRotation = Quaternion.Euler(From_RotVec);
        StartCoroutine("Animaiton");
    }
    void OnDisable()
    {
        StopCoroutine("Animaiton");
    }

    IEnumerator Animaiton()
    {
        while(true)
        {
            // Each swing has two legs of DurationTime each, so a full cycle lasts 2 × RepeatTime ×
            // DurationTime + WaitTime.
            for (int i = 0; i < RepeatTime; i++)
            {
                SelreriaChain.rectTransform(Vitamin).DORotate(To_RotVec, DurationTime);
                yield return new WaitForSeconds(DurationTime);
                SelreriaChain.rectTransform(Vitamin).DORotate(From_RotVec, DurationTime);
                yield return new WaitForSeconds(DurationTime);
            }
            yield return new WaitForSeconds(WaitTime);
        }
    }
}
