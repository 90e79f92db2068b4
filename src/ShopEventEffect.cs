/*
 * Pulses its own transform's scale back and forth forever while enabled, restarting the loop on
 * each enable.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShopEventEffect : MonoBehaviour {

    public float duration = 1f;
    public float size1 = 0.9f;
    public float size2 = 1.1f;

    void OnEnable()
    {
        StopCoroutine("EventEffect");
        StartCoroutine("EventEffect");
    }

    IEnumerator EventEffect()
    {
        while (true)
        {
            // An object named Event_Image ignores the fields and stretches only horizontally,
            // between 0.9 and 1.1 over 1.5 seconds a leg; others scale uniformly between size1 and
            // size2 over duration.
            if (this.name.Equals("Event_Image"))
            {
                this.transform.DOScaleX(0.9f, 1.5f);
                yield return new WaitForSeconds(1.5f);
                this.transform.DOScaleX(1.1f, 1.5f);
                yield return new WaitForSeconds(1.5f);
            } else
            {
                this.transform.DOScale(size1, duration);
                yield return new WaitForSeconds(duration);
                this.transform.DOScale(size2, duration);
                yield return new WaitForSeconds(duration);
            }
        }
    }
}
