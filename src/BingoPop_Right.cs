/*
 * Slides a bingo notice in from the right each time its object is enabled, shows a number image
 * and text, holds them for two seconds, slides back out and then deactivates itself. OnEnable puts
 * the three rects back in a fixed start pose and hides the number and text before it starts
 * ShowBingoPop, so every enable replays the same sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class BingoPop_Right : MonoBehaviour
{
    public GameObject BingoPopBG;
    public GameObject NumberImage;
    public GameObject BingoText;

    private void OnEnable() {
        StopCoroutine(ShowBingoPop());
        // Pauses tweens still running on the three rects, so they cannot move them after the start
        // pose below is set.
        SelreriaChain.rectTransform(BingoPopBG).DOPause();
        SelreriaChain.rectTransform(NumberImage).DOPause();
        SelreriaChain.rectTransform(BingoText).DOPause();
        SelreriaChain.rectTransform(BingoPopBG).anchoredPosition = new Vector2(131, 10.2f);
        SelreriaChain.rectTransform(NumberImage).localScale = Vector3.one;
        SelreriaChain.rectTransform(NumberImage).localPosition = new Vector2(210, 25f);
        NumberImage.SetActive(false);
        SelreriaChain.rectTransform(BingoText).localPosition = new Vector2(260, -53.8f);
        BingoText.SetActive(false);
        StartCoroutine(ShowBingoPop());
    }

    IEnumerator ShowBingoPop(){
        // The background moves from x 131 to -213 in 0.2 s, and the 0.3 s wait lets it land before
        // the contents appear.
        SelreriaChain.rectTransform(BingoPopBG).DOAnchorPos(new Vector2(-213f, 10.2f), 0.2f).SetEase(Ease.InOutBack);
        yield return new WaitForSeconds(0.3f);

        NumberImage.SetActive(true);
        // Scale is set to 0.4 before SetNativeSize, so the image takes its sprite's pixel size and
        // is drawn at 40% of it.
        SelreriaChain.rectTransform(NumberImage).localScale = new Vector3(0.4f, 0.4f, 0.4f);
        NumberImage.GetComponent<Image>().SetNativeSize();

        BingoText.SetActive(true);

        // The number moves from x 210 to -24.2 and the text from x 260 to -24, both in 0.07 s.
        SelreriaChain.rectTransform(NumberImage).DOAnchorPos(new Vector2(-24.2f, 25f), 0.07f).SetEase(Ease.OutCubic);
        SelreriaChain.rectTransform(BingoText).DOAnchorPos(new Vector2(-24f, -53.8f), 0.07f).SetEase(Ease.OutCubic);

        yield return new WaitForSeconds(2f);
        // The background returns to 131 in 0.3 s, and the 1 s wait covers that slide before the
        // object hides itself.
        SelreriaChain.rectTransform(BingoPopBG).DOAnchorPos(new Vector2(131f, 10.2f), 0.3f).SetEase(Ease.InOutBack);
        yield return new WaitForSeconds(1f);
        this.gameObject.SetActive(false);
    }
}
