/*
 * Animates three loading dots while enabled. Each 2 s cycle dims every dot to alpha 0.33, then
 * lights DotList[0], [1] and [2], one every 0.5 s. The lit colour reuses the RGB of the last image
 * in DotList, and DotList needs at least three entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class Inviting : MonoBehaviour
{
    public Image[] DotList;

    private bool IsStopAnimation;

    private void OnEnable()
    {
        StartCoroutine(DotAnimation());
    }

    private IEnumerator DotAnimation()
    {
        Color color = new Color();

        while (true)
        {
            // When IsStopAnimation is set, it is cleared and the loop ends at the top of a cycle.
            if (IsStopAnimation)
            {
                IsStopAnimation = false;
                yield break;
            }

            foreach( Image img in DotList)
            {
                color = img.color;
                color.a = 0.33f;
                img.color = color;
            }

            yield return new WaitForSeconds(0.5f);

            color.a = 1;
            DotList[0].color = color;

            yield return new WaitForSeconds(0.5f);

            DotList[1].color = color;

            yield return new WaitForSeconds(0.5f);

            DotList[2].color = color;

            yield return new WaitForSeconds(0.5f);
        }
    }
}
