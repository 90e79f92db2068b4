/*
 * Plays the lose-result animation on every enable. OnEnable returns the pieces to their start
 * pose, using zero-duration rotations to snap LO and SE upright. The coroutine then drops the LOSE
 * text, tilts the two pieces and reveals a slowly moving effect.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class Result_Lose : MonoBehaviour {
	public GameObject LOSE_object;
	public GameObject LO_object;
	public GameObject SE_object;
	public GameObject LoseEffect;

	void OnEnable() {
		SelreriaChain.rectTransform (LOSE_object).anchoredPosition = new Vector2 (165, -230);
		SelreriaChain.rectTransform (LO_object).DOLocalRotate (Vector3.zero, 0, RotateMode.Fast);
		SelreriaChain.rectTransform (SE_object).DOLocalRotate (Vector3.zero, 0, RotateMode.Fast);
		SelreriaChain.rectTransform (LoseEffect).anchoredPosition = new Vector2 (-163, 425);
		LoseEffect.SetActive (false);

		StartCoroutine (ResultLoseAnimation ());
	}

	private IEnumerator ResultLoseAnimation() {
		// The drop takes 0.2s and the wait is 0.3s, so the tilting begins just after the drop
		// settles.
		SelreriaChain.rectTransform (LOSE_object).DOAnchorPosY (-425, 0.2f, false).SetEase (Ease.InOutBack);
		yield return new WaitForSeconds (0.3f);
		SelreriaChain.rectTransform (SE_object).anchoredPosition = new Vector2 (-165, 396);
		SelreriaChain.rectTransform (LO_object).DOLocalRotate (new Vector3 (0, 0, 15), 0.5f, RotateMode.Fast);
		SelreriaChain.rectTransform (SE_object).DOLocalRotate (new Vector3 (0, 0, -27.5f), 0.3f, RotateMode.Fast).OnComplete(() => {
			// Once SE reaches -27.5 degrees it swings between that angle and -32 degrees without
			// end, because a loop count of -1 means infinite loops.
			SelreriaChain.rectTransform (SE_object).DOLocalRotate (new Vector3 (0, 0, -32), 1f, RotateMode.Fast).SetLoops(-1, LoopType.Yoyo);
		});
		LoseEffect.SetActive(true);
		SelreriaChain.rectTransform (LoseEffect).DOAnchorPosY (284, 3f, false);
	}
}
