/*
 * Counts down each time its object is enabled, showing sprites 8 down to 0 of NumberImageList one
 * at a time, each popping in from zero scale, and then deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Com.Selreria.Game;
using Com.Selreria.Game.Support;

public class CategoryCount : MonoBehaviour
{
    public Sprite[] NumberImageList;
    public Image NumberImage;

    private void OnEnable(){
        StartCoroutine(ShowCount());
    }

    IEnumerator ShowCount(){
        // NumberImageList needs at least nine sprites because index 8 is shown first.
        for(int i=8; i >= 0; i--){
            NumberImage.sprite = NumberImageList[i];
            NumberImage.SetNativeSize();
            SelreriaChain.rectTransform(NumberImage).localScale = Vector3.zero;
            SelreriaChain.rectTransform(NumberImage).DOPunchScale(Vector3.one, 0.8f, 2, 0.014f);
            // The wait is slightly longer than the 0.8 s punch, so each pop ends before the next
            // sprite appears.
            yield return new WaitForSeconds(0.805f);
        }

        EndShow();
    }

    private void EndShow(){
        this.gameObject.SetActive(false);
    }
}
