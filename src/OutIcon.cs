/*
 * Pops the object in whenever it is enabled: it snaps to triple scale, holds for 0.05 seconds,
 * then tweens back to unit scale over 0.05 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class OutIcon : MonoBehaviour {
	void OnEnable(){
		StartCoroutine (ShowAnimation());
	}

	IEnumerator ShowAnimation(){
		SelreriaChain.rectTransform (this.gameObject).localScale = new Vector3 (3, 3, 3);
		yield return new WaitForSeconds (0.05f);
		SelreriaChain.rectTransform (this.gameObject).DOScale (new Vector3 (1, 1, 1), 0.05f);
			
	}
}
