/*
 * Loading indicator whose behaviour depends on Is_Animation at enable time. When it is set, two
 * coroutines loop until disable: one shakes a microphone icon and sends two wifi arcs outward from
 * it, the other cycles the "Loading" text through zero to three dots. When it is not set, the
 * icons and text are hidden and the background made fully transparent, leaving the panel active
 * but showing nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LoadingPanel : MonoBehaviour
{
    public bool Is_Animation = false;
    public GameObject Wifi_L;
    public GameObject Wifi_R;
    public GameObject Mic;
    public Text LoadingText;
    public Image BG_Image;

    /// <summary>
    /// The arcs start close to the microphone and end higher and further out; left and right mirror
    /// each other on x.
    /// </summary>
    private Vector2 Start_Position_L = new Vector2(-13.7f, 49.9f);
    private Vector2 Start_Position_R = new Vector2(13.7f, 49.9f);
    private Vector2 End_Position_L = new Vector2(-68.4f, 96.6f);
    private Vector2 End_Position_R = new Vector2(68.4f, 96.6f);
    /// <summary>
    /// Seconds per dot step; the four texts make one 1.2 second cycle.
    /// </summary>
    private float LoadingTextAnimaitonTime = 0.3f;

    private void OnEnable()
    {
        if(Is_Animation)
        {
            StartCoroutine("LoadingPanelAnimation");
            StartCoroutine("LoadingTextAnimation");
        }
        else
        {

            Wifi_L.SetActive(false);
            Wifi_R.SetActive(false);
            Mic.SetActive(false);
            LoadingText.gameObject.SetActive(false);
            // Alpha 0 hides the background without deactivating the object.
            BG_Image.color = new Color(0, 0, 0, 0);
        }
    }

    private void OnDisable()
    {
        if(Is_Animation)
        {
            // Stopped by the same string names they were started with.
            StopCoroutine("LoadingPanelAnimation");
            StopCoroutine("LoadingTextAnimation");
        }
    }

    private IEnumerator LoadingPanelAnimation()
    {
        while(true)
        {
            // Each pass puts the microphone upright and the arcs back at their start position, at
            // zero scale and hidden, so every cycle starts from the same state.
            Com.Selreria.Game.Support.SelreriaChain.rectTransform(Mic).localRotation = Quaternion.identity;
            Com.Selreria.Game.Support.SelreriaChain.anchoredPosition(Wifi_L, Start_Position_L);
            Com.Selreria.Game.Support.SelreriaChain.anchoredPosition(Wifi_R, Start_Position_R);
            Com.Selreria.Game.Support.SelreriaChain.localScale(Wifi_L, Vector3.zero);
            Com.Selreria.Game.Support.SelreriaChain.localScale(Wifi_R, Vector3.zero);
            Wifi_L.SetActive(false);
            Wifi_R.SetActive(false);

            Sequence sequence = DOTween.Sequence();

            // Three shakes of plus and minus 3 degrees at 0.05 seconds each take 0.3 seconds,
            // matching the wait below; the zero-length tween then sets the microphone upright.
            for (int i = 0; i < 3; i++)
            {
                sequence.Append(Com.Selreria.Game.Support.SelreriaChain.rectTransform(Mic).DORotate(new Vector3(0, 0, 3), 0.05f));
                sequence.Append(Com.Selreria.Game.Support.SelreriaChain.rectTransform(Mic).DORotate(new Vector3(0, 0, -3), 0.05f));
            }

            sequence.Append(Com.Selreria.Game.Support.SelreriaChain.rectTransform(Mic).DORotate(new Vector3(0, 0, 0), 0));

            yield return new WaitForSeconds(0.3f);

            Wifi_L.SetActive(true);
            Com.Selreria.Game.Support.SelreriaChain.rectTransform(Wifi_L).DOAnchorPos(End_Position_L, 0.5f);
            Com.Selreria.Game.Support.SelreriaChain.rectTransform(Wifi_L).DOScale(1, 0.5f);

            yield return new WaitForSeconds(0.5f);

            Wifi_R.SetActive(true);
            Com.Selreria.Game.Support.SelreriaChain.rectTransform(Wifi_R).DOAnchorPos(End_Position_R, 0.5f);
            Com.Selreria.Game.Support.SelreriaChain.rectTransform(Wifi_R).DOScale(1, 0.5f);

            // One pass lasts 0.3 + 0.5 + 1 = 1.8 seconds, and the right arc's 0.5 second tween
            // ends halfway through this wait.
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator LoadingTextAnimation()
    {
        while(true)
        {
            LoadingText.text = "Loading";
            yield return new WaitForSeconds(LoadingTextAnimaitonTime);
            LoadingText.text = "Loading.";
            yield return new WaitForSeconds(LoadingTextAnimaitonTime);
            LoadingText.text = "Loading..";
            yield return new WaitForSeconds(LoadingTextAnimaitonTime);
            LoadingText.text = "Loading...";
            yield return new WaitForSeconds(LoadingTextAnimaitonTime);
        }
    }
}
