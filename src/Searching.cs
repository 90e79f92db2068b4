/*
 * Runs the matchmaking search indicator while enabled. An image circles a closed loop of 58 points
 * while the label cycles trailing dots, and a search sound starts on enable. Both animations are
 * endless coroutines, and the path one shares the index field with OnEnable.
 */
using UnityEngine;
using System.Collections;
using Com.Selreria.Game.Support;
using DG.Tweening;
using UnityEngine.UI;

public class Searching : MonoBehaviour {

	public GameObject SearChingImage;
	public Text SearChingText;

	/// <summary>
	/// Holds the next PathList point to tween to; OnEnable resets it, and SearchingAnimation
	/// advances it and wraps it.
	/// </summary>
	private int index = 0;
	/// <summary>
	/// The Vector2 literals convert to Vector3 with z set to 0. The last point sits near the first,
	/// so wrapping back to index 0 is only a small step.
	/// </summary>
	private Vector3[] PathList = new Vector3[] {
		new Vector2 (64.8f, 148.8f),
		new Vector2 (63.8f, 154.6f),
		new Vector2 (63f, 160f),
		new Vector2 (61.8f, 165.2f),
		new Vector2 (60f, 170.5f),
		new Vector2 (57.2f, 175f),
		new Vector2 (53.8f, 180.4f),
		new Vector2 (50.4f, 184.6f),
		new Vector2 (46f, 188.4f),
		new Vector2 (41.1f, 192f),
		new Vector2 (35.6f, 194.4f),
		new Vector2 (29.3f, 197.4f),
		new Vector2 (23.2f, 197.8f),
		new Vector2 (16.3f, 198.6f),
		new Vector2 (9.8f, 198.2f),
		new Vector2 (4.1f, 196.6f),
		new Vector2 (-0.8f, 194.6f),
		new Vector2 (-5.4f, 191.2f),
		new Vector2 (-9.4f, 188.4f),
		new Vector2 (-12f, 186.6f),
		new Vector2 (-14.8f, 184f),
		new Vector2 (-18f, 180.6f),
		new Vector2 (-20.8f, 176.6f),
		new Vector2 (-23.8f, 171.1f),
		new Vector2 (-26f, 166.2f),
		new Vector2 (-27.6f, 161.1f),
		new Vector2 (-28.4f, 156.5f),
		new Vector2 (-28.6f, 152.7f),
		new Vector2 (-28.8f, 148.7f),
		new Vector2 (-28.6f, 143.6f),
		new Vector2 (-27.6f, 139.2f),
		new Vector2 (-26.6f, 135.6f),
		new Vector2 (-24.8f, 131.4f),
		new Vector2 (-22.8f, 127.2f),
		new Vector2 (-20.6f, 124.2f),
		new Vector2 (-18.2f, 120.8f),
		new Vector2 (-15f, 117.4f),
		new Vector2 (-11.4f, 114.2f),
		new Vector2 (-7.2f, 111f),
		new Vector2 (-1.7f, 108.2f),
		new Vector2 (2.7f, 106.4f),
		new Vector2 (8.4f, 105f),
		new Vector2 (13.5f, 104.4f),
		new Vector2 (17.7f, 104f),
		new Vector2 (23.8f, 104.8f),
		new Vector2 (29.1f, 106f),
		new Vector2 (34.2f, 107.6f),
		new Vector2 (39.5f, 110f),
		new Vector2 (44.4f, 113.4f),
		new Vector2 (48.2f, 116.6f),
		new Vector2 (52.2f, 120.6f),
		new Vector2 (54.8f, 123.6f),
		new Vector2 (57.4f, 127.2f),
		new Vector2 (60.4f, 132.7f),
		new Vector2 (62f, 138.4f),
		new Vector2 (63f, 142f),
		new Vector2 (63.8f, 145.6f),
		new Vector2 (64.2f, 146.6f)
	};

	void OnEnable() {
		index = 0;
		// Snaps the image to point 0 and leaves index at 1, so the first tween heads to point 1
		// instead of standing still.
		SelreriaChain.rectTransform (SearChingImage).anchoredPosition = PathList[index++];
		StartCoroutine (SearchingAnimation ());
		StartCoroutine (SearchingTextAnimation ());
		MasterAgent.Instance.audioAgent.PlayAudio ("findUser", 1);
	}

	void Disable() {
		StopCoroutine (SearchingAnimation ());
		StopCoroutine (SearchingTextAnimation ());
	}

	private IEnumerator SearchingAnimation() {
		while (true) {
			// After point 57 the index wraps to 0; at 0.03s per point, one lap takes 58 × 0.03 =
			// 1.74s.
			if (index >= PathList.Length)
				index = 0;
			// Each tween lasts as long as the wait below it, so one move ends at about the moment
			// the next one starts.
			SelreriaChain.rectTransform (SearChingImage).DOAnchorPos (PathList [index++], 0.03f, false);
			yield return new WaitForSeconds (0.03f);
		}
	}

	private IEnumerator SearchingTextAnimation() {
		while (true) {
			// Four text states of 0.3s each make a 1.2s cycle.
			SearChingText.text = "Searching";
			yield return new WaitForSeconds (0.3f);
			SearChingText.text = "Searching.";
			yield return new WaitForSeconds (0.3f);
			SearChingText.text = "Searching..";
			yield return new WaitForSeconds (0.3f);
			SearChingText.text = "Searching...";
			yield return new WaitForSeconds (0.3f);
		}
	}
}
