/*
 * Formats one character ability as a row: a title from the ability code, a point value and an
 * added value. The colour and units depend on the ability type. Init must run after
 * characterAbility is set.
 */
using Com.Selreria.Game.MessageSet;
using UnityEngine;
using UnityEngine.UI;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class ProfileAbilityPrefab : MonoBehaviour
{
	public LayoutElement layoutElement;
	public Text TitleText;
	public Text PointText;
	public Text ValueText;
	public Image CompareImage;
	public GameObject PointObject;
	Color ExpAbilityColor = new Color(1f, 0.49803922f, 0.2509804f);
	Color VitaminAbilityColor = new Color(0.2f, 1f, 0.40784314f);

	[HideInInspector]
	public Ability characterAbility;

	public void Init()
	{
        if (CompareImage != null)
        {
            CompareImage.enabled = false;
        }
        // Reset on each call, so a row reused after a two-line title returns to normal height.
        layoutElement.minHeight = 30;
		switch (characterAbility.ability.ToUpper())
		{
			case "EXP_INC":
				TitleText.text = "Exp";
				break;
			case "GOLD_INC":
				TitleText.text = "Gold";
				break;
			case "VIT_DEC":
				TitleText.text = "Vitamin";
				break;
			case "EDU_PT":
				TitleText.text = "Education";
				break;
			case "ENT_PT":
				TitleText.text = "Enter\ntainment";
				layoutElement.minHeight = 45;
				break;
			case "GNK_PT":
				TitleText.text = "General Knowledge";
				layoutElement.minHeight = 45;
				break;
			case "SCT_PT":
			case "SOC_PT":
				TitleText.text = "Society";
				break;
			case "SPO_PT":
				TitleText.text = "Sports";
				break;
		}
		PointText.text = "+" + characterAbility.abilityValue.ToString("N0");

		ValueText.text = "<size=20>+</size>" + characterAbility.addValue.ToString();

		// These checks are case-sensitive, unlike the upper-cased switch. For example, VIT_DEC
		// with abilityValue 1200 and addValue 3 shows "1,200 sec" in green and "- 3". EDU_PT with
		// the same values shows "+1,200 POINT" and "+3".
		if (characterAbility.ability.Equals("EXP_INC") || characterAbility.ability.Equals("GOLD_INC"))
		{
			PointText.color = ExpAbilityColor;
        }
		else if (characterAbility.ability.Equals("VIT_DEC"))
		{
			PointText.text = characterAbility.abilityValue.ToString("N0") + " <size=15>sec</size>";
			PointText.color = VitaminAbilityColor;
			ValueText.text = "- " + characterAbility.addValue.ToString();
		}
		else
		{
            PointText.text += " <size=10>POINT</size>";
        }
	}
}
