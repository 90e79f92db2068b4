/*
 * Plays the game-set animation each time the panel is enabled. The curtains start apart at ±768
 * and slide in to ±384 over 0.2 s. The game-set image then appears at triple size, shrinks to
 * normal with an elastic ease, and is hidden after one second while the curtains stay closed.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class GameSetPanel : MonoBehaviour
{
    public GameObject Cutain_L;
    public GameObject Cutain_R;
    public GameObject GameSetImage;

    private void OnEnable()
    {
        StartCoroutine(GameSetAnimation());
    }

    public IEnumerator GameSetAnimation()
    {
        Cutain_L.rectTransform().anchoredPosition = new Vector2(-768, 0);
        Cutain_R.rectTransform().anchoredPosition = new Vector2(+768, 0);
        GameSetImage.SetActive(false);

        gameObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        MasterAgent.Instance.audioAgent.PlayAudio("curtainOpen");
        Cutain_L.rectTransform().DOAnchorPosX(-384, 0.2f);
        Cutain_R.rectTransform().DOAnchorPosX(+384, 0.2f);

        yield return new WaitForSeconds(0.4f);
        // The image is scaled before it is activated, so its first visible frame is already
        // enlarged.
        GameSetImage.localScale(Vector3.one * 3f);
        GameSetImage.SetActive(true);

        yield return new WaitForSeconds(0.05f);
        MasterAgent.Instance.audioAgent.PlayAudio("gameSet_Pow");
        GameSetImage.rectTransform().DOScale(1f, 0.3f).SetEase(Ease.OutElastic);

        yield return new WaitForSeconds(1f);
        GameSetImage.SetActive(false);
    }
}
