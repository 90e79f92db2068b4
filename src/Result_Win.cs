/*
 * On each enable this resets the ribbon to 184 wide, the win image to 108 below rest and the crown
 * to zero scale. It then widens the ribbon to 380 in 0.1s, and after that slides the image up to y
 * 0 while the crown grows to full size over 0.4s.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class Result_Win : MonoBehaviour {
	public GameObject Ribbon;
	public GameObject WinImage;
	public GameObject CrownImage;

	void OnEnable() {
		SelreriaChain.rectTransform (Ribbon).sizeDelta = new Vector2 (184, 91);
		SelreriaChain.rectTransform (WinImage).anchoredPosition = new Vector2 (-0.7f, -108);
		SelreriaChain.rectTransform (CrownImage).localScale = Vector3.zero;
		StartCoroutine (ResultWinAnimation ());
	}

	private IEnumerator ResultWinAnimation() {
		SelreriaChain.rectTransform (Ribbon).DOSizeDelta (new Vector2 (380, 91), 0.1f, false);
		yield return new WaitForSeconds (0.1f);
		SelreriaChain.rectTransform (WinImage).DOAnchorPosY (0, 0.4f, false);
		SelreriaChain.rectTransform (CrownImage).DOScale (1f, 0.4f);
	}
}
