/*
 * Plays a level-up banner each time this object is enabled and closes it once its intro and the
 * character popup's experience effect have both finished. OnEnable resets the ribbon and text,
 * starts an endlessly spinning light, plays the sound and starts LevelUpAnimation. EffectClose
 * starts CloseCheck, which waits on both flags before sliding the banner out and closing the touch
 * block and this popup.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

public class CharLevelUpPrefab : MonoBehaviour
{
	public CharacterPopup Character_Popup;
	public GameObject LevelUpObject;
	public GameObject LevelRibon;
	public GameObject LevelUpTextImage;
	public GameObject LevelLightBG;

	public GameObject PlusParent, Plus2Parent;
	public RectTransform[] PlusEffects;
	public GameObject EndEffect;
	public Sprite[] Sprites;

	public GameObject EffectTextObejct;
	public RectTransform[] TextEffectRects;
	public RectTransform[] Row1Rects,Row2Rects;
	public RectTransform ExpToRect;

	public RectTransform[] SellObjectRects;
	public RectTransform SellRect, SellToRect;

	[HideInInspector]
	public bool isEffectEnd;

	void OnEnable()
	{
		// While true, the intro is still running. LevelUpAnimation sets it false about 2.3 seconds
		// later, and CloseCheck waits for that.
		isEffectEnd = true;
		LevelRibon.rectTransform ().sizeDelta = new Vector2 (0, 91);
		LevelUpTextImage.rectTransform ().anchoredPosition = new Vector2 (0, -100);
		LevelUpObject.SetActive (true);
		LevelLightBG.SetActive (true);
		// Linear 360-degree turn every 5 seconds; -1 loops it forever.
		LevelLightBG.rectTransform().DORotate(new Vector3(0,0,360),5,RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
		MasterAgent.Instance.audioAgent.PlayAudio("levelUp", 1.0f);
		StartCoroutine ("LevelUpAnimation");
	}

	void OnDisable()
	{
		// Stopping by name works because the coroutine was started by its string name.
		StopCoroutine ("LevelUpAnimation");
		LevelUpObject.SetActive (false);
		PopupManager.Instance.PopupClose (PopupManager.Instance.TouchBlockObject);
	}

	IEnumerator LevelUpAnimation()
	{

		// The ribbon widens from 0 to 470 in 0.05 s. After 0.3 s the text rises from -100 to -5.
		LevelRibon.rectTransform ().DOSizeDelta (new Vector2 (470, 91), 0.05f);
		yield return new WaitForSeconds (0.3f);
		LevelUpTextImage.rectTransform ().DOAnchorPosY (-5, 0.3f);

		yield return new WaitForSeconds (2);

		isEffectEnd = false;
	}

	public void EffectClose()
	{
		StartCoroutine ("CloseCheck");
	}

	IEnumerator CloseCheck()
	{
		// Polled once per frame until both the intro and the popup's experience effect are done.
		while(isEffectEnd || Character_Popup.isExpEffect == true)
		{
			yield return 0;
		}
		LevelUpTextImage.rectTransform ().DOAnchorPosY (-100, 0.15f);
		yield return new WaitForSeconds (0.1f);
		// Each wait slightly exceeds or matches the tween before it, so the object is hidden only
		// after the ribbon has shrunk.
		LevelRibon.rectTransform ().DOSizeDelta (new Vector2 (0, 91), 0.15f);
		yield return new WaitForSeconds (0.21f);

		LevelUpObject.SetActive (false);
		PopupManager.Instance.PopupClose (PopupManager.Instance.TouchBlockObject);
		PopupManager.Instance.PopupClose (this.gameObject);
	}
}
