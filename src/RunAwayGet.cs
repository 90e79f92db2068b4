/*
 * Shows a reward reveal. OnEnable hides every icon, the title, the effect and the amount text, and
 * enables only the chosen icon. The coroutine then widens the ribbon and pops that icon in
 * together with the rest.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Com.Selreria.Game.Support;
using UnityEngine.UI;

public class RunAwayGet : MonoBehaviour {
	public GameObject Ribbon;
	public GameObject TitleObject;
	public Image[] IconImages;
	public GameObject EffectObejct;
	public Text GetText;

	/// <summary>
	/// IconIndex and GetValue must be set by code before the object is enabled, because OnEnable
	/// reads them. IconIndex must fall within IconImages, and a GetValue of 5 is shown as +5.
	/// </summary>
	[HideInInspector]
	public int IconIndex;
	[HideInInspector]
	public int GetValue;

	void OnEnable() {
		SelreriaChain.rectTransform (Ribbon).sizeDelta = new Vector2 (184, 91);
		TitleObject.SetActive (false);
		for (int i = 0; i < IconImages.Length; ++i) {
			IconImages [i].enabled = false;
			SelreriaChain.rectTransform (IconImages [i]).localScale = Vector3.zero;
		}
		IconImages [IconIndex].enabled = true;
		EffectObejct.SetActive (false);
		GetText.enabled = false;
		GetText.text = "+" + GetValue;
		StartCoroutine (ResultWinAnimation ());
	}

	private IEnumerator ResultWinAnimation() {
		SelreriaChain.rectTransform (Ribbon).DOSizeDelta (new Vector2 (380, 91), 0.1f, false);
		yield return new WaitForSeconds (0.1f);
		TitleObject.SetActive (true);
		SelreriaChain.rectTransform (IconImages [IconIndex]).DOScale (1f, 0.4f);
		EffectObejct.SetActive (true);
		GetText.enabled = true;
	}
}
