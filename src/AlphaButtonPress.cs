/*
 * Gives a UI Button a pressed look. On pointer down it shifts buttonObject by downVector and dims
 * the assigned texts and images. On pointer up, or on exit while still pressed, it moves
 * buttonObject back to the origin and restores their colours. SetButton sets interactable and
 * applies the same look as a lasting enabled or disabled state. The press handlers act only while
 * the Button is enabled and interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Com.Selreria.Game.Support;

public class AlphaButtonPress : MonoBehaviour , IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
	[HideInInspector]public RectTransform buttonObject;
	/// <summary>
	/// Set on an accepted pointer down and cleared by PointUp, so OnPointerExit restores the look
	/// only for a press that began on this button.
	/// </summary>
	private bool isPress;
	public Vector2 downVector = new Vector2(0, -3f);
	[HideInInspector]public Button button;
	[HideInInspector]public Text text;
	[HideInInspector]public Text[] Texts;
	[HideInInspector]public Image image;
	[HideInInspector]public Image[] Images;
	[HideInInspector]public Color EnableColor;
	[HideInInspector]public Color DisableColor;
	/// <summary>
	/// White at 40% alpha, used as the fallback dim colour for texts and as the only dim colour for
	/// images.
	/// </summary>
	Color Disable1color = new Color(1, 1, 1, 0.4f);
	
	// Use this for initialization
	void Awake ()
	{
		button = GetComponent<Button> ();
		isPress = false;
	}
	
	public void SetButton(bool isEnable=false)
	{
		button.interactable = isEnable;
		if (buttonObject != null){
			buttonObject.anchoredPosition = isEnable ? Vector2.zero : downVector;
		}
		if (text != null){
			if (isEnable){
				// A colour with zero alpha counts as unassigned, so an EnableColor left at its
				// default gives white text instead of invisible text.
				if (EnableColor.a>0){
					text.color = EnableColor;
				}else{
					text.color = Color.white;
				}
			}else{
				if (DisableColor.a>0){
					text.color = DisableColor;
				}else{
					text.color = Disable1color;
				}
			}
		}
		// Texts and Images are looped without a null check, so both arrays must be assigned, even
		// if they are empty.
		for (int i = 0; i<Texts.Length ; i++){
			if (isEnable){
				if (EnableColor.a>0){
					Texts[i].color = EnableColor;
				}else{
					Texts[i].color = Color.white;
				}
			}else{
				if (DisableColor.a>0){
					Texts[i].color = DisableColor;
				}else{
					Texts[i].color = Disable1color;
				}
			}
		}
		if (image != null){
			image.color = isEnable ? Color.white : Disable1color;
		}
		for (int i = 0; i<Images.Length ; i++){
			Images[i].color = isEnable ? Color.white : Disable1color;
		}
	}
	
	public void OnPointerExit(PointerEventData eventData)
	{
		if (isPress && eventData.selectedObject == gameObject){
			PointUp();
		}
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		if (button.enabled && button.interactable){
			isPress = true;
			// Only lowers a button that sits at the origin, so a repeated down event never shifts
			// it twice by downVector.
			if (buttonObject != null && buttonObject.anchoredPosition == Vector2.zero){
				buttonObject.anchoredPosition = downVector;
			}
			if (text != null){
				if (EnableColor.a>0){
					text.color = DisableColor;
				}else{
					text.color = Disable1color;
				}
			}
			for (int i = 0; i<Texts.Length ; i++){
				if (DisableColor.a>0){
					Texts[i].color = DisableColor;
				}else{
					Texts[i].color = Disable1color;
				}
			}
			if (image != null){
				image.color = Disable1color;
			}
			for (int i = 0; i<Images.Length ; i++){
				Images[i].color = Disable1color;
			}
		}
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		PointUp ();
	}

	void PointUp()
	{
		isPress = false;
		// Checked after isPress is cleared: if the button was disabled during the press, the
		// disabled look from SetButton stays.
		if (button.enabled && button.interactable){
			if (buttonObject != null){
				buttonObject.anchoredPosition = Vector2.zero;
			}
			if (text != null){
				if (EnableColor.a>0){
					text.color = EnableColor;
				}else{
					text.color = Color.white;
				}
			}
			for (int i = 0; i<Texts.Length ; i++){
				if (EnableColor.a>0){
					Texts[i].color = EnableColor;
				}else{
					Texts[i].color = Color.white;
				}
			}
			if (image != null){
				image.color = Color.white;
			}
			for (int i = 0; i<Images.Length ; i++){
				Images[i].color = Color.white;
			}
		}
	}
}
