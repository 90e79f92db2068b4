/*
 * Slides an ability panel in and out horizontally with a brief overshoot and turns an arrow to
 * match. isOpen holds the state. ButtonClick toggles it, ObjectClose forces it closed, and
 * ObjectDisable slides the panel to DisableVectorX. Each first stops both effect coroutines so
 * tweens from an earlier call do not fight the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CharacterAbilityObject : MonoBehaviour
{
	public PopupManager Popup;
	public CharacterPopup Character_Popup;
	public Button OpenButton;
	public RectTransform AbilityRect, ArrowRect;
	public float EffectVectorX,OpenVectorX, CloseVectorY, DisableVectorX;
	public float OpenArrow,CloseArrow;

	private bool isOpen;

	public void Init()
	{
		isOpen = false;
		// isOpen is cleared and then toggled, so Init always ends with the panel opening.
		ButtonClick ();
	}

	public void ObjectClose()
	{
		isOpen = false;
		StopCoroutine ("AbilityOpenEffect");
		StopCoroutine ("AbilityCloseEffect");
		StartCoroutine ("AbilityCloseEffect",CloseVectorY);
	}
	public void ButtonClick()
	{
		isOpen = !isOpen;
		StopCoroutine ("AbilityOpenEffect");
		StopCoroutine ("AbilityCloseEffect");

		if (isOpen) {
			StartCoroutine ("AbilityOpenEffect");
		}
		else {
			StartCoroutine ("AbilityCloseEffect",CloseVectorY);
		}
	}

	public void ObjectDisable()
	{
		StopCoroutine ("AbilityOpenEffect");
		StopCoroutine ("AbilityCloseEffect");
		StartCoroutine ("AbilityCloseEffect",DisableVectorX);
	}

	/// <summary>
	/// Overshoots to EffectVectorX over 0.15 s, then settles at OpenVectorX over 0.05 s.
	/// </summary>
	IEnumerator AbilityOpenEffect()
	{
		ArrowRect.localRotation = Quaternion.Euler (0,0,OpenArrow);
		AbilityRect.DOAnchorPosX (EffectVectorX, 0.15f);
		yield return new WaitForSeconds (0.15f);
		AbilityRect.DOAnchorPosX (OpenVectorX, 0.05f);
		yield return new WaitForSeconds (0.05f);
	}

	IEnumerator AbilityCloseEffect(float endPosition)
	{
		ArrowRect.localRotation = Quaternion.Euler (0,0,CloseArrow);
		// The overshoot step is skipped only when sliding to the disabled position while closed.
		if(!endPosition.Equals(DisableVectorX) || isOpen == true)
		{
			AbilityRect.DOAnchorPosX (EffectVectorX, 0.05f);
			yield return new WaitForSeconds (0.05f);
		}
		AbilityRect.DOAnchorPosX (endPosition, 0.15f);
		yield return new WaitForSeconds (0.15f);

		// The equipped character's right ability panel is shown again only after a disabled slide
		// while closed.
		if(endPosition.Equals(DisableVectorX) && isOpen == false)
		{
			Character_Popup.EquipCharacter_Info.EquipAbilityRight.SetActive(true);
		}
	}

	/// <summary>
	/// Clears the flag without animating, so the next ButtonClick opens the panel.
	/// </summary>
	public void SetOpenFalse()
	{
		isOpen = false;
	}
}
