/*
 * Gives a UI Button a pressed look with more colour options than a single dim colour. Pointer down
 * shifts buttonObject by downVector and dims texts and images. Pointer up, or exit while pressed,
 * restores them. SetButton sets interactable and applies a lasting enabled or disabled look. Any
 * colour equal to CheckColor, with all channels zero, counts as unassigned and falls through to
 * the next option. Awake and SetButton derive EnableColor and DisableColor from the text's own
 * colour when none was set, and the press handlers act only while the Button is enabled and
 * interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Com.Selreria.Game.Support;

public class ButtonPress : MonoBehaviour , IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
	[HideInInspector]public RectTransform buttonObject;
	private bool isPress;
	public Vector2 downVector = new Vector2(0, -3f);
	[HideInInspector]public Button button;
	[HideInInspector]public Text text;
	[HideInInspector]public Text[] Texts;
	/// <summary>
	/// Optional per-text overrides matched to Texts by index; when non-empty, this array needs at
	/// least as many entries as Texts.
	/// </summary>
	[HideInInspector]public Color[] TextEnableColors;
	[HideInInspector]public Color[] TextDisableColors;
	[HideInInspector]public Image image;
	[HideInInspector]public Image[] Images;
	/// <summary>
	/// When set, texts keep their own RGB and only their alpha switches between 1 and 0.4.
	/// </summary>
	[HideInInspector]public bool Is_TextAlpha;
	[HideInInspector]public Color EnableColor;
	[HideInInspector]public Color DisableColor;
	[HideInInspector]public Color EnableColor1;
	[HideInInspector]public Color DisableColor1;
	/// <summary>
	/// Chooses Color.gray for disabled or pressed images; when false they get DefaultDisablecolor,
	/// white at 40% alpha, instead.
	/// </summary>
	[HideInInspector]public bool Is_ImageGray = true;
	Color DefaultDisablecolor = new Color (1, 1, 1, 0.4f);
	Color CheckColor = new Color (0, 0, 0, 0);
	// Use this for initialization
	void Awake ()
	{
		button = GetComponent<Button> ();
		isPress = false;
		// Example: a text colour of (1, 0.5, 0, 1) gives EnableColor (1, 0.5, 0, 1) and
		// DisableColor (1, 0.5, 0, 0.4).
		if (text != null && EnableColor == CheckColor) {
			EnableColor = text.color;
			DisableColor = new Color (EnableColor.r, EnableColor.g, EnableColor.b, EnableColor.a * 0.4f);
		}
	}
	
	public void SetButton(bool isEnable=false)
	{
		button.interactable = isEnable;
		// Repeats the Awake fallback so that a text assigned after Awake still gets derived
		// colours before they are used.
		if (text != null && EnableColor == CheckColor) {
			EnableColor = text.color;
			DisableColor = new Color (EnableColor.r, EnableColor.g, EnableColor.b, EnableColor.a * 0.4f);
		}
		if (buttonObject != null){
			buttonObject.anchoredPosition = isEnable ? Vector2.zero : downVector;
		}
		if (text != null){
			if (isEnable){
				if (EnableColor != CheckColor){
					text.color = EnableColor;
				}else{
					text.color = Color.white;
				}
			}else{
				if (DisableColor != CheckColor){
					text.color = DisableColor;
				}else{
					text.color = Helper.DisableColor;
				}
			}	
		}
		for (int i = 0; i<Texts.Length ; i++){
			if (isEnable){
				if (Is_TextAlpha){
					Texts[i].color = new Color(Texts[i].color.r,Texts[i].color.g,Texts[i].color.b,1);
				}else if (EnableColor1 != CheckColor){
					Texts[i].color = EnableColor1;
				}else{
					Texts[i].color = Color.white;
				}
				// Applied after the branch above, so in SetButton a per-index colour overrides
				// even Is_TextAlpha.
				if (TextEnableColors.Length>0 && TextEnableColors[i] != CheckColor){
					Texts[i].color = TextEnableColors[i];
				}
			}else{
				if (Is_TextAlpha){
					Texts[i].color = new Color(Texts[i].color.r,Texts[i].color.g,Texts[i].color.b,0.4f);
				}else if(DisableColor1 != CheckColor){
					Texts[i].color = DisableColor1;
				}else{
					Texts[i].color = Helper.DisableColor;
				}
				if (TextDisableColors.Length>0 && TextDisableColors[i] != CheckColor){
					Texts[i].color = TextDisableColors[i];
				}
			}
		}
		if (image != null){
			image.color = isEnable ? Color.white : Is_ImageGray ? Color.gray : DefaultDisablecolor ;
		}
		for (int i = 0; i<Images.Length ; i++){
			Images[i].color = isEnable ? Color.white : Is_ImageGray ? Color.gray : DefaultDisablecolor ;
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
			if (buttonObject != null && buttonObject.anchoredPosition == Vector2.zero){
				buttonObject.anchoredPosition = downVector;
			}
			if (text != null){
				if (EnableColor != CheckColor){
					text.color = DisableColor;
				}else{
					text.color = DefaultDisablecolor;
				}
			}
			for (int i = 0; i<Texts.Length ; i++){
				// Here the order is Is_TextAlpha first, then the per-index colour, then
				// DisableColor1, then Helper.DisableColor.
				if (Is_TextAlpha){
					Texts[i].color = new Color(Texts[i].color.r,Texts[i].color.g,Texts[i].color.b,0.4f);
				}else if(TextDisableColors.Length>0 && TextDisableColors[i] != CheckColor){
					Texts[i].color = TextDisableColors[i];
				}else if (DisableColor1 != CheckColor){
					Texts[i].color = DisableColor1;
				}else{
					Texts[i].color = Helper.DisableColor;
				}
			}
			if (image != null){
				if (Is_ImageGray){
					image.color = Color.gray;
				}else{
					image.color = DefaultDisablecolor;
				}
			}
			for (int i = 0; i<Images.Length ; i++){
				if (Is_ImageGray){
					Images[i].color = Color.gray;
				}else{
					Images[i].color = DefaultDisablecolor;
				}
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
		// PointUp also runs from OnPointerExit. Clearing isPress first stops a later exit from
		// restoring the look again, and a button disabled mid-press keeps the look SetButton gave
		// it.
		if (button.enabled && button.interactable){
			if (buttonObject != null){
				buttonObject.anchoredPosition = Vector2.zero;
			}
			if (text != null){
				if (EnableColor != CheckColor){
					text.color = EnableColor;
				}else{
					text.color = Color.white;
				}
			}
			for (int i = 0; i<Texts.Length ; i++){
				if (Is_TextAlpha){
					Texts[i].color = new Color(Texts[i].color.r,Texts[i].color.g,Texts[i].color.b,1);
				}else if (TextEnableColors.Length>0 && TextEnableColors[i] != CheckColor){
					Texts[i].color = TextEnableColors[i];
				}else if (EnableColor1 != CheckColor){
					Texts[i].color = EnableColor1;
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
