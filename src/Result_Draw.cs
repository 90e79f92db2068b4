/*
 * Plays the draw-result intro each time the object is enabled. OnEnable resets both positions so
 * that every enable starts from the same pose, then the draw text zigzags down to rest and the
 * ribbon widens.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class Result_Draw : MonoBehaviour {
	public GameObject DrawText;
	public GameObject Ribbon;

	void OnEnable() {
		SelreriaChain.rectTransform (DrawText).anchoredPosition = new Vector2 (-155, 641);
		SelreriaChain.rectTransform (Ribbon).sizeDelta = new Vector2 (0, 91);
		StartCoroutine (ResultDrawAnimation ());
	}

	private IEnumerator ResultDrawAnimation() {
		Sequence s = DOTween.Sequence ();
		// The eight appended tweens run back to back, seven of 0.2s and one of 0.3s, for 1.7s in
		// total, ending at (0, 460).
		s.Append(SelreriaChain.rectTransform (DrawText).DOAnchorPos (new Vector2 (80, 561), 0.2f, false));
		s.Append (SelreriaChain.rectTransform (DrawText).DOAnchorPos (new Vector2 (117, 561), 0.2f, false).SetEase (Ease.OutCubic));
		s.Append (SelreriaChain.rectTransform (DrawText).DOAnchorPos (new Vector2 (-109, 535), 0.2f, false));
		s.Append (SelreriaChain.rectTransform (DrawText).DOAnchorPos (new Vector2 (-133, 535), 0.2f, false).SetEase (Ease.OutCubic));
		s.Append (SelreriaChain.rectTransform (DrawText).DOAnchorPos (new Vector2 (93, 502), 0.2f, false));
		s.Append (SelreriaChain.rectTransform (DrawText).DOAnchorPos (new Vector2 (127, 502), 0.3f, false).SetEase (Ease.OutCubic));
		s.Append (SelreriaChain.rectTransform (DrawText).DOAnchorPos (new Vector2 (-101, 471), 0.2f, false).SetEase (Ease.OutCubic));
		s.Append (SelreriaChain.rectTransform (DrawText).DOAnchorPos (new Vector2 (0, 460), 0.2f, false).SetEase (Ease.OutCubic));

		// This wait runs alongside the sequence, so the ribbon starts widening from 0 to 544 at
		// 1.5s, which is 0.2s before the text's last tween ends.
		yield return new WaitForSeconds (1.5f);
		SelreriaChain.rectTransform (Ribbon).DOSizeDelta (new Vector2 (544, 91), 0.1f, false);
	}
}
