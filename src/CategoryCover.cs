/*
 * Runs two looping UI animations while enabled: a pencil that slides and wobbles every 1.7 s, and
 * a row of dots that dim together and then light up one at a time. InvokeRepeating drives the
 * pencil and OnDisable cancels it, while the dot coroutine stops when the object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Com.Selreria.Game;
using Com.Selreria.Game.Support;

public class CategoryCover : MonoBehaviour
{
    public GameObject PencilImage;
    public Image[] DotList;
    bool IsStopAnimation;

    public Vector2 PencilPos = new Vector2(-15f, -22f);
    public Vector2 PencilAnimPos = new Vector2(40f, -22f);

    private void OnEnable(){
        InvokeRepeating("PencilAnimation",0,1.7f);
        StartCoroutine(DotAnimation());
    }

    private void OnDisable(){
        CancelInvoke("PencilAnimation");
    }

    private void PencilAnimation(){
        // Each cycle first resets the pencil to PencilPos with zero rotation, so every cycle
        // starts from the same pose.
        SelreriaChain.rectTransform(PencilImage).anchoredPosition = PencilPos;
        SelreriaChain.rectTransform(PencilImage).DORotate(Vector3.zero, 0f);
        SelreriaChain.rectTransform(PencilImage).DOAnchorPos(PencilAnimPos, 1f);
        // Three 0.2 s swings toward 15 degrees take 0.6 s, which fits inside the 1 s slide.
        SelreriaChain.rectTransform(PencilImage).DORotate(new Vector3(0,0,15), 0.2f).SetEase(Ease.InOutBounce).SetLoops(3);
    }

    IEnumerator DotAnimation(){
        Color color = default(Color);
        while(true){
            if(IsStopAnimation){IsStopAnimation = false; yield break;}
            // All dots drop to alpha 0.33 and keep their own RGB.
            foreach(Image a in DotList){
                color = a.color;
                color.a = 0.33f;
                a.color = color;
            }
            yield return new WaitForSeconds(0.7f);
            // color still holds the last dot's RGB, so the first three dots are lit one every 0.7
            // s in that colour at full alpha. A full cycle takes 2.8 s, and DotList needs at least
            // three entries.
            color.a = 1f;
            DotList[0].color = color;
            yield return new WaitForSeconds(0.7f);
            DotList[1].color = color;
            yield return new WaitForSeconds(0.7f);
            DotList[2].color = color;
            yield return new WaitForSeconds(0.7f);
        }
    }
}
