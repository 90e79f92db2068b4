/*
 * Holds a category item's background image, two objects and three sprites set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniCategoryItem : MonoBehaviour {
	public Image CategoryBG;
	public GameObject O_Object_L;
	public GameObject O_Object_R;
	public Sprite Green_Btn;
	public Sprite Orange_Btn;
	public Sprite Blue_Btn;
}
