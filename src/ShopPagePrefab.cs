/*
 * Hides all shop light objects on enable, then runs loops that switch on a random light every 3 to
 * 9 whole seconds. The plain light loop runs only when LightObjects is non-empty, and the quiz
 * lights are hidden but never switched back on here.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShopPagePrefab : MonoBehaviour
{
    public GameObject[] LightObjects;
    public GameObject[] Light1Objects;
    public GameObject[] QuizLight1Objects;

    void OnEnable()
    {
        // The loop is bounded by Light1Objects, so LightObjects and QuizLight1Objects, when
        // non-empty, must have at least as many entries.
        for (int i = 0; i < Light1Objects.Length; i++)
        {
            if(LightObjects.Length > 0)
            {
                LightObjects[i].SetActive(false);
            }
            Light1Objects[i].SetActive(false);
            if(QuizLight1Objects.Length > 0)
                QuizLight1Objects[i].SetActive(false);
        }
        if (LightObjects.Length > 0)
        {
            StartCoroutine("LightEnable");
        }
        StartCoroutine("Light1Enable");
    }

    IEnumerator LightEnable()
    {
        while (this.gameObject.activeSelf)
        {
            // The integer overload of Random.Range excludes its maximum, so the wait is 3 to 9
            // seconds.
            yield return new WaitForSeconds(UnityEngine.Random.Range(3, 10));
            LightObjects[UnityEngine.Random.Range(0, LightObjects.Length)].SetActive(true);

        }
    }
    IEnumerator Light1Enable()
    {
        while (this.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(3, 10));
            Light1Objects[UnityEngine.Random.Range(0, Light1Objects.Length)].SetActive(true);

        }
    }
}    
