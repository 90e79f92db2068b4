using Com.Selreria.Game.Support;
using DG.Tweening;
using System.Collections;
using UnityEngine;

/// <summary>
/// 대회에서 상금이 재화(골드)로 보여질 때 애니메이션 효과를 시켜주는 스크립트.
/// </summary>
public class GoldTime : MonoBehaviour
{
    /// <summary>
    /// 상금이 출력될 Text 오브젝트.
    /// </summary>
    public GameObject Text;


    private void OnEnable()
    {
        // The coroutine is started by name so OnDisable can stop it with the same string. Each
        // cycle runs three 0.4 second pulses, then rests 5 seconds, 6.2 seconds in total.
        StartCoroutine("Animation");
    }
    private void OnDisable()
    {
        StopCoroutine("Animation");
    }

    private IEnumerator Animation()
    {
        while (true)
        {
            for(int i =0; i<3; i++)
            {
                Text.rectTransform().DOScale(1.1f, 0.2f);
                yield return new WaitForSeconds(0.2f);
                Text.rectTransform().DOScale(1f, 0.2f);
                yield return new WaitForSeconds(0.2f);
            }
            // Sets the scale back to exactly 1 before the pause.
            Text.localScale(Vector3.one);
            yield return new WaitForSeconds(5f);
        }
    }
}
