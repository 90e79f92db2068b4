/*
 * Shows the final combo number with a scale tween each time the object is enabled. OnEnable sets
 * the whole object to StartSize and picks the digit. Animation then waits Time_01 and tweens to
 * FinishSize over Time_02, and OnDisable resets ComboCount to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class ComboResult : MonoBehaviour
{
    public Sprite[] NumberList;
    public Image Number;
    public GameObject Number_10;

    public float StartSize;
    public float FinishSize;

    public float Time_01;
    public float Time_02;

    [HideInInspector]
    public int ComboCount;

    private void OnEnable()
    {
        StopCoroutine("Animation");
        gameObject.localScale(Vector3.one * StartSize );
        // Counts 0 to 9 use NumberList[ComboCount], e.g. 7 shows NumberList[7]; 10 or more show
        // the fixed Number_10 object instead.
        if ( ComboCount < 10)
        {            
            Number.gameObject.SetActive(true);
            Number_10.SetActive(false);
            Number.sprite = NumberList[ComboCount];
            Number.SetNativeSize();
            Number.gameObject.localScale(Vector3.one * 0.3f);
        }
        else
        {            
            Number.gameObject.SetActive(false);
            Number_10.SetActive(true);
            Number_10.localScale(Vector3.one * 0.3f);
        }

        StartCoroutine("Animation");
    }

    private void OnDisable()
    {
        ComboCount = 0;

        StopCoroutine("Animation");
    }

    private IEnumerator Animation()
    {                
        yield return new WaitForSeconds(Time_01);
        gameObject.rectTransform().DOScale(FinishSize, Time_02);
        
    }
}
