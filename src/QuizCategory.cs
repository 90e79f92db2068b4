/*
 * Shows the icon sprite matching a category code on one shared image.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuizCategory : MonoBehaviour {
	public Image IconImage;

	public Sprite EDU_Icon;
	public Sprite ENT_Icon;
	public Sprite GNK_Icon;
	public Sprite SOC_Icon;
	public Sprite SPO_Icon;

	/// <summary>
	/// Only these five exact, case-sensitive codes change the sprite; any other string, including
	/// null, matches no case and leaves the current icon in place.
	/// </summary>
	public void ShowCategory(string category){
		switch (category) {
		case "EDU":
			IconImage.sprite = EDU_Icon;
			break;
		case "ENT":
			IconImage.sprite = ENT_Icon;
			break;
		case "GNK":
			IconImage.sprite = GNK_Icon;
			break;
		case "SOC":
			IconImage.sprite = SOC_Icon;
			break;
		case "SPO":
			IconImage.sprite = SPO_Icon;
			break;
		}
	}
}
