/*
 * Flashes a two-panel sign. StartSignBoardAnimation runs two endless coroutines: one swaps both
 * panels between two sprites every 0.1s, and the other alternates the left and right lights
 * between dim and full alpha. StopSignBoardAnimation ends both coroutines and leaves both lights
 * dim.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SignBoard : MonoBehaviour {
	public Image[] SignBoardImages;
	public Image[] SignBoardLights;

	public Sprite[] SignBG_Sprites;

	private Color Light_Color_L;
	private Color Light_Color_R;

	private float Light_OFF = 0.25f;
	private float Light_ON = 1f;

	/// <summary>
	/// Color is a struct, so these fields are copies of the lights' colors; the coroutines change
	/// only their alpha and assign them back. This needs at least two lights.
	/// </summary>
	void OnEnable() {
		Light_Color_L = SignBoardLights [0].color;
		Light_Color_R = SignBoardLights [1].color;
	}

	public void StartSignBoardAnimation() {
		// Both coroutines are started by name so that StopSignBoardAnimation can stop them with
		// the same strings.
		StartCoroutine ("SignBoardBGAnimation");
		StartCoroutine ("SignBoardLightAnimation");
	}

	public void StopSignBoardAnimation() {
		StopCoroutine ("SignBoardBGAnimation");
		Light_Color_L.a = Light_OFF;
		SignBoardLights [0].color = Light_Color_L;
		Light_Color_R.a = Light_OFF;
		SignBoardLights [1].color = Light_Color_R;
		StopCoroutine ("SignBoardLightAnimation");
	}

	public IEnumerator SignBoardBGAnimation() {
		while (true) {
			SignBoardImages [0].sprite = SignBG_Sprites [0];
			SignBoardImages [1].sprite = SignBG_Sprites [0];
			yield return new WaitForSeconds (0.1f);
			SignBoardImages [0].sprite = SignBG_Sprites [1];
			SignBoardImages [1].sprite = SignBG_Sprites [1];
			yield return new WaitForSeconds (0.1f);
		}
	}

	public IEnumerator SignBoardLightAnimation() {
		while (true) {
			Light_Color_L.a = Light_OFF;
			SignBoardLights [0].color = Light_Color_L;
			Light_Color_R.a = Light_ON;
			SignBoardLights [1].color = Light_Color_R;

			yield return new WaitForSeconds (0.1f);

			Light_Color_L.a = Light_ON;
			SignBoardLights [0].color = Light_Color_L;
			Light_Color_R.a = Light_OFF;
			SignBoardLights [1].color = Light_Color_R;

			yield return new WaitForSeconds (0.1f);
		}
	}
}
