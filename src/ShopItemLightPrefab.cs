/*
 * Chases three lights in turn, each fading in and then out over timer seconds, with the matching
 * quiz lights mirroring them. After delayTimer the object is set active to isEnable. With isEnable
 * true the chase loops; with false it runs once and hides, and OnEnable resets all fades and
 * restarts it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class ShopItemLightPrefab : MonoBehaviour {
    public Image[] LightImages;
    public Image[] QuizPointLightImages;
    public bool isEnable;

    public float timer = 0.25f;
    public float delayTimer = 0.25f;


    void OnEnable()
    {
        // All lights start transparent; a quiz light is reset only where its index exists.
        for(int i = 0;i < LightImages.Length; i++)
        {
            LightImages[i].DOFade(0, 0);
            if(QuizPointLightImages.Length > i)
            {
                QuizPointLightImages[i].DOFade(0, 0);
            }
        }
        StartCoroutine("LightEffect");
    }

    IEnumerator LightEffect()
    {
        // Needs at least three LightImages, and at least three QuizPointLightImages whenever any
        // are given. With the default 0.25 timers one cycle takes 6 × 0.25 = 1.5 seconds.
        while(this.gameObject.activeSelf)
        {


            LightImages[0].DOFade(1F, timer);
            if (QuizPointLightImages.Length > 0)
            {
                QuizPointLightImages[0].DOFade(1F, timer);
            }
            yield return new WaitForSeconds(timer);


            LightImages[0].DOFade(0F, timer);
            if (QuizPointLightImages.Length > 0)
            {
                QuizPointLightImages[0].DOFade(0F, timer);
            }
            yield return new WaitForSeconds(timer);

            LightImages[1].DOFade(1F, timer);
            if (QuizPointLightImages.Length > 0)
            {
                QuizPointLightImages[1].DOFade(1F, timer);
            }
            yield return new WaitForSeconds(timer);

            LightImages[1].DOFade(0F, timer);
            if (QuizPointLightImages.Length > 0)
            {
                QuizPointLightImages[1].DOFade(0F, timer);
            }
            yield return new WaitForSeconds(timer);

            LightImages[2].DOFade(1F, timer);
            if (QuizPointLightImages.Length > 0)
            {
                QuizPointLightImages[2].DOFade(1F, timer);
            }
            yield return new WaitForSeconds(timer);

            LightImages[2].DOFade(0F, timer);
            if (QuizPointLightImages.Length > 0)
            {
                QuizPointLightImages[2].DOFade(0F, timer);
            }
            yield return new WaitForSeconds(delayTimer);
            // With isEnable false this deactivation ends the coroutine.
            this.gameObject.SetActive(isEnable);
        }
    }
}
