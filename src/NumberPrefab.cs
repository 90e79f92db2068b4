/*
 * Holds the image and layout element of one number display.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberPrefab : MonoBehaviour {
	public Image NumberImage;
	public LayoutElement layout;
}
