/*
 * Shows the combo badge for ComboCount when the object is enabled, then hides itself. ComboCount
 * must be set before activation; counts below 2 show nothing, and count n uses ComboList[n - 2],
 * e.g. 3 shows ComboList[1].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class Combo : MonoBehaviour
{
    public List<GameObject> ComboList;

    public float SizeTime_1;
    public float SizeTime_2;
    public float Size;

    [HideInInspector]
    public int ComboCount;

    private void OnEnable()
    {
        foreach(GameObject obj in ComboList)
        {
            obj.SetActive(false);
        }
        
        if( ComboCount - 2 < 0)
        {
            return;
        }

        ComboList[ComboCount - 2].SetActive(true);
        StartCoroutine("ShowAnimation");
    }

    private void OnDisable()
    {
        ComboCount = 0;

        StopCoroutine("ShowAnimation");
    }

    IEnumerator ShowAnimation()
    {
        // Pops to Size, shrinks to 0.8, then settles at 1. With SizeTime_1 0.1 and SizeTime_2 0.2,
        // the object hides itself 2.4 s after enabling, and OnDisable then resets ComboCount to 0.
        ComboList[ComboCount - 2].localScale(Vector3.one * Size);

        yield return new WaitForSeconds(SizeTime_1);
        ComboList[ComboCount - 2].rectTransform().DOScale(0.8f, SizeTime_1);

        yield return new WaitForSeconds(SizeTime_1);
        ComboList[ComboCount - 2].rectTransform().DOScale(1f, SizeTime_2);

        yield return new WaitForSeconds(SizeTime_2 + 2);

        gameObject.SetActive(false);
    }

}
