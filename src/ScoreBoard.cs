/*
 * Tracks one slot per question, indexed by a 1-based quiz count. InitScoreBoard dims every slot
 * and hides all marks, OnScoreBoard highlights the current question, and ResultScoreBoard marks a
 * question right or wrong.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoard : MonoBehaviour {
	
	public Image[] ImageList;
	public Text[] TextList;

	public GameObject[] O_List;
	public GameObject[] X_List;

	public Sprite ActiveSprite;
	public Sprite InActiveSprite;

	public Color ActiveColor;
	public Color InActiveColor;

	public void InitScoreBoard() {
		foreach(Text t in TextList)
			t.color = InActiveColor;
		
		foreach(Image i in ImageList)
			i.sprite = InActiveSprite;

		foreach (GameObject o in O_List)
			o.SetActive (false);

		foreach (GameObject x in X_List)
			x.SetActive (false);
	}
		
	public void OnScoreBoard(int quizCount) {
		int index = quizCount - 1;
			
		// For quizCount 3 (index 2), slot 1 is dimmed and gets an X if no result was recorded for
		// it. A quizCount of 1 skips this step, and a quizCount of 0 or one above the array
		// lengths indexes out of range.
		if (index > 0) {
			if (!O_List [index - 1].activeSelf && !X_List [index - 1].activeSelf)
				X_List [index - 1].SetActive (true);
			
			ImageList [index - 1].sprite = InActiveSprite;
			TextList [index - 1].color = InActiveColor;
		}

		ImageList [index].sprite = ActiveSprite;
		TextList [index].color = ActiveColor;

		O_List [index].SetActive (false);
		X_List [index].SetActive (false);
	}

	public void ResultScoreBoard(int quizCount, bool isRight) {
		int index = quizCount - 1;

		if (isRight)
			O_List [index].SetActive (true);
		else		
			X_List [index].SetActive (true);
	}
}
