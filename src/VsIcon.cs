/*
 * Each time it is enabled, the icon appears at 3x scale, shrinks to 1x over 0.07s after a 0.05s
 * wait, and deactivates itself about 0.95s after being enabled.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class VsIcon : MonoBehaviour {
	
	void OnEnable () {
		StartCoroutine (ShowAnimation ());
	}

	private IEnumerator ShowAnimation() {
		SelreriaChain.rectTransform (gameObject).localScale = new Vector3 (3f, 3f, 3f);

		yield return new WaitForSeconds (0.05f);
		SelreriaChain.rectTransform (gameObject).DOScale (new Vector3 (1f, 1f, 1f), 0.07f);

		yield return new WaitForSeconds (0.9f);
		gameObject.SetActive (false);
	}
}
