/*
 * Shows one gift item's icon and count and, on request, plays its pickup effect. ResourceIndex
 * selects the sprite, the lobby particle prefab and the lobby position for the floating text.
 * PlusValue is the amount. EffetInit spawns the particle under the icon, starts PlusTextEffect and
 * tells Gift_Popup the effect has ended. After 0.5 s, PlusTextEffect creates a floating amount
 * text styled by sign, refreshes the lobby's user info and drifts the text upward.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoPrefab : MonoBehaviour {

	public Image ItemImage;
	public Text ItemText;
	public Sprite[] ItemSprite;

	[HideInInspector]
	public GiftPopup Gift_Popup;
	[HideInInspector]
	public int ResourceIndex;
	[HideInInspector]
	public long PlusValue;

	public void Init()
	{
		ItemImage.sprite = ItemSprite [ResourceIndex];
		ItemText.text = "X" + Helper.FormatComma<long> (PlusValue, 0);
	}

	public void EffetInit()
	{
		// A zero amount plays no effect at all.
		if (PlusValue == 0)
			return;
		
		// When the lobby reference is unset, it is found by the scene object named "LobbyManager".
		if (PopupManager.Instance.Lobby == null)
			PopupManager.Instance.Lobby = GameObject.Find ("LobbyManager").GetComponent<LobbyManager> ();

		GameObject newEffect = Instantiate (PopupManager.Instance.Lobby.EffectParticles [ResourceIndex]);
		newEffect.SetParent (ItemImage.gameObject);
		newEffect.rectTransform ().anchoredPosition = Vector3.zero;
		newEffect.rectTransform ().anchoredPosition = new Vector3 (0, -10, 0);
		newEffect.localScale (Vector3.one);

		StartCoroutine ("PlusTextEffect");
		Gift_Popup.EndRewardEffect ();
	}

	IEnumerator PlusTextEffect()
	{
		yield return new WaitForSeconds (0.5f);

		GameObject chipPrefab = Instantiate (PopupManager.Instance.Lobby.PlusTextObject);
		chipPrefab.SetParent (PopupManager.Instance.Lobby.PlusTextPosition [ResourceIndex]);
		chipPrefab.transform.localScale = Vector3.one;
		chipPrefab.rectTransform().sizeDelta = new Vector2 (121, 50);

		// Resource 2 is centred. Every other resource pivots on the bottom-right corner.
		if (ResourceIndex != 2)
			chipPrefab.rectTransform ().pivot = new Vector2 (1, 0);
		else
		{
			chipPrefab.rectTransform ().pivot = new Vector2 (0.5f, 0.5f);
			chipPrefab.GetComponent<Text> ().alignment = TextAnchor.MiddleCenter;
		}

		chipPrefab.rectTransform().anchoredPosition = Vector3.zero;

		// Destroy is scheduled at 0.9 s, and the 0.8 s drift tween also destroys the text on
		// completion, whichever comes first.
		Destroy (chipPrefab, 0.9f);

		// Positive amounts get a "+" prefix. Negative amounts use the minus text and outline
		// colours, and a zero amount never reaches here.
		if (PlusValue > 0) {
			chipPrefab.GetComponent<Text> ().text = "+" + Helper.FormatComma<long> (PlusValue, 0);
		} else if (PlusValue < 0) {
			chipPrefab.GetComponent<Text> ().text = Helper.FormatComma<long> (PlusValue, 0);
			chipPrefab.GetComponent<Text> ().color = Helper.MinusTextColor;
			chipPrefab.GetComponent<Outline> ().effectColor = Helper.MinusOutColor;
		}

		PopupManager.Instance.Lobby.GetUserInfoRefresh ();

		chipPrefab.rectTransform().DOAnchorPos(new Vector2(0,25),0.8f).OnComplete(() =>
			{
				Destroy(chipPrefab);
			});


	}
}
