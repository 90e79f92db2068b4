/*
 * On each enable both ribbons reset to 184 wide and both texts to zero scale. The coroutine widens
 * the ribbons to 380 over 0.1s, then pops both texts to 1.5x and eases them back to 1x over 0.4s.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Com.Selreria.Game.Support;

public class RunAwayFirst : MonoBehaviour {
	public RectTransform UserRibbon;
	public RectTransform TargetRibbon;

	public RectTransform UserText;
	public RectTransform TargetText;

	public bool isFirst = false;

	void OnEnable() {
		UserRibbon.sizeDelta = new Vector2 (184, 91);
		TargetRibbon.sizeDelta = new Vector2 (184, 91);

		UserText.localScale = Vector3.zero;
		TargetText.localScale = Vector3.zero;

		// The coroutine is started by its method name as a string, so renaming FirstAnimation
		// means this literal must change too.
		StartCoroutine ("FirstAnimation");
	}

	private IEnumerator FirstAnimation() {
		UserRibbon.DOSizeDelta (new Vector2 (380, 91), 0.1f, false);
		TargetRibbon.DOSizeDelta (new Vector2 (380, 91), 0.1f, false);
		yield return new WaitForSeconds (0.1f);
		UserText.localScale = Vector3.one * 1.5f;
		TargetText.localScale = Vector3.one * 1.5f;
		UserText.DOScale (1, 0.4f);
		TargetText.DOScale (1, 0.4f);
	}
}
