/*
 * Each time the object is enabled, three buttons bounce one after another. Each rises 50 units
 * over 0.12 s and drops back over 0.03 s before the next starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MultiPopup : MonoBehaviour {
	public RectTransform[] ButtonRects;

	void OnEnable(){
		StartCoroutine ("MultiPopupOpen");
	}

	IEnumerator MultiPopupOpen(){
		// Each down tween reads the position after the wait, so the button lands back where it
		// started. Needs at least three ButtonRects.
		ButtonRects[0].DOAnchorPosY(ButtonRects[0].anchoredPosition.y + 50f, 0.12f);
		yield return new WaitForSeconds(0.12f);
		ButtonRects[0].DOAnchorPosY(ButtonRects[0].anchoredPosition.y - 50f, 0.03f);
		yield return new WaitForSeconds(0.03f);
		ButtonRects[1].DOAnchorPosY(ButtonRects[1].anchoredPosition.y + 50f, 0.12f);
		yield return new WaitForSeconds(0.12f);
		ButtonRects[1].DOAnchorPosY(ButtonRects[1].anchoredPosition.y - 50f, 0.03f);
		yield return new WaitForSeconds(0.03f);
		ButtonRects[2].DOAnchorPosY(ButtonRects[2].anchoredPosition.y + 50f, 0.12f);
		yield return new WaitForSeconds(0.12f);
		ButtonRects[2].DOAnchorPosY(ButtonRects[2].anchoredPosition.y - 50f, 0.03f);
		yield return new WaitForSeconds(0.03f);
	}
}
