/*
 * Sets up one chapter of a stage map from chapter data and the user's grade, then places avatars.
 * PrefabInit walks the Stage buttons alongside chapter.stageInfo, marking each stage cleared,
 * current or locked, and shares progress through ListPopup: its isLastOpen flag records that the
 * current stage has been found, and StageCloudRect receives the two cloud rects. If this chapter
 * is ListPopup.lastChapter, it then spawns the user's avatar at the last stage and ranker markers
 * at neighbouring stages. OnStageEffect is a coroutine a caller can run to pulse a stage image's
 * alpha.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingleStagePrefab : MonoBehaviour {
	    
	public Image ChapterBGImage;
	public GameObject RankerL;
	public GameObject RankerR;
	public GameObject Avatar;
	public GameObject lastChain;
	/// <summary>
	/// One button per stage, filled by index from chapter.stageInfo, so stageInfo needs at least
	/// Stage.Length entries; ranker placement indexes Stage[9], so ten buttons are expected.
	/// </summary>
	public SingleStageButton[] Stage;
	/// <summary>
	/// StageOnImage marks cleared stages, StageOnMeImage the current stage or a first stage whose
	/// requirements fail, and StarOnImage each earned star.
	/// </summary>
	public Sprite StageOnImage;
	public Sprite StarOnImage;
	public Sprite StageOnMeImage;
	/// <summary>
	/// Shown at the start of PrefabInit and hidden by each cleared stage, it is shown again
	/// whenever a later stage in this chapter is placed as current.
	/// </summary>
	public GameObject OpenCloudObject;
	public RectTransform CloudObject1;
	public RectTransform CloudObject2;
	public SingleListPopup ListPopup;

	/// <summary>
	/// chapterNumber and chapter are set by the caller before PrefabInit; chapterNumber counts from
	/// 1, and chapter 1's first stage always opens.
	/// </summary>
	[HideInInspector]
	public int chapterNumber;
	[HideInInspector]
	public string chapterName;
	[HideInInspector]
	public SingleChapter chapter;

	/// <summary>
	/// Run with ListPopup.isLastOpen false until the current stage is reached; because that flag is
	/// shared by every chapter prefab, the first chapter to find an open uncleared stage claims it.
	/// </summary>
	public void PrefabInit()
	{
		OpenCloudObject.SetActive (true);
		for (int i = 0; i < Stage.Length; i++) {
			Stage [i].Popup = ListPopup.Popup;
			Stage [i].SingleList_Popup = ListPopup;
			// The label joins chapter and stage number, e.g. chapter 2 stage 7 gives "2 - 7".
			Stage [i].StageText.text = chapterNumber.ToString () + " - " + chapter.stageInfo [i].stageNumber.ToString ();
			Stage[i].chapterNum = chapterNumber;
			Stage[i].stage = chapter.stageInfo[i];
			// Both lock badges start hidden; the lock checks after the opening logic turn one on
			// when a requirement is unmet.
			Stage[i].OpenGradeObject.SetActive(false);
			Stage [i].OpenStarObject.SetActive (false);
			// At least one star counts as cleared; the star loop lights entries 0 to
			// acquiredStar-1, e.g. 2 stars light StarImages[0] and [1], so acquiredStar must not
			// exceed StarImages.Length.
			if (chapter.stageInfo [i].acquiredStar > 0) {
				OpenCloudObject.SetActive (false);
				Stage [i].isChapterOpen = true;
				Stage [i].StageImages.sprite = StageOnImage;
				for (int k = 0; k < chapter.stageInfo [i].acquiredStar; k++) {
					Stage [i].StarImages [k].sprite = StarOnImage;
				}
			} else if(!ListPopup.isLastOpen){
				// A chapter's first stage opens unconditionally in chapter 1; in later chapters it
				// needs chapter.chapterStar of at least limitStar and, if limitGrade is set, the
				// grade rule below.
				if (chapter.stageInfo [i].stageNumber == 1) {
					if (chapterNumber == 1) {
						ListPopup.isLastOpen = true;
					} else if ( chapterNumber > 1) {
						if (chapter.chapterStar >= chapter.stageInfo [i].limitStar) {
							if (string.IsNullOrEmpty(chapter.stageInfo [i].limitGrade)) {
								ListPopup.isLastOpen = true;
							} else {
								// Grades rank Newbie, Moderate, Intermediate, Advanced, Expert: a
								// user above limitGrade passes, one at it passes only with
								// iconCount at least limitIconCount, one below fails. E.g.
								// limitGrade Moderate with 3 icons: an Intermediate user passes, a
								// Moderate user with 2 icons fails. An unlisted limitGrade never
								// opens the stage.
								if (chapter.stageInfo[i].limitGrade == "Newbie") {
									if (!UserInfo.userGrade.Equals ("Newbie") || (UserInfo.userGrade.Equals ("Newbie") && UserInfo.iconCount >= chapter.stageInfo [i].limitIconCount)) {
										ListPopup.isLastOpen = true;
									}
								} else if (chapter.stageInfo[i].limitGrade == "Moderate") {
									if (!UserInfo.userGrade.Equals ("Newbie")) {
										if ((UserInfo.userGrade.Equals ("Moderate") && UserInfo.iconCount >= chapter.stageInfo [i].limitIconCount) || !UserInfo.userGrade.Equals ("Moderate")) {
											ListPopup.isLastOpen = true;
										}
									}
								} else if (chapter.stageInfo[i].limitGrade == "Intermediate") {
									if (!UserInfo.userGrade.Equals ("Newbie") && !UserInfo.userGrade.Equals ("Moderate")) {
										if ((UserInfo.userGrade.Equals ("Intermediate") && UserInfo.iconCount >= chapter.stageInfo [i].limitIconCount) || !UserInfo.userGrade.Equals ("Intermediate")) {
											ListPopup.isLastOpen = true;
										}
									}
								} else if (chapter.stageInfo[i].limitGrade == "Advanced" && (UserInfo.userGrade.Equals ("Advanced") || UserInfo.userGrade.Equals ("Expert"))) {
									if ((UserInfo.userGrade.Equals ("Advanced") && UserInfo.iconCount >= chapter.stageInfo [i].limitIconCount) || UserInfo.userGrade.Equals ("Expert")) {
										ListPopup.isLastOpen = true;
									}
								} else if (chapter.stageInfo[i].limitGrade == "Expert" && UserInfo.userGrade.Equals ("Expert") && UserInfo.iconCount >= chapter.stageInfo [i].limitIconCount) {
									ListPopup.isLastOpen = true;
								}
							}
						}
						// StageCloudRect is emptied first; a failed first stage of a later chapter
						// still gets the clouds and the current-stage sprite, and the lock checks
						// below then clear isChapterOpen and show the unmet star or grade
						// requirement.
						if (!ListPopup.isLastOpen) {
							ListPopup.StageCloudRect.RemoveRange (0, ListPopup.StageCloudRect.Count);
							if (i == 0 && chapterNumber >1) {
								OpenCloudObject.SetActive (true);
								CloudObject1.DOAnchorPosX (356.5f, 0, false);
								CloudObject2.DOAnchorPosX (-365.5f, 0, false);
								ListPopup.StageCloudRect.Add (CloudObject1);
								ListPopup.StageCloudRect.Add (CloudObject2);
								Stage [i].StageImages.sprite = StageOnMeImage;
								Stage [i].isChapterOpen = true;
							}
						}
					}
				}
				// A later stage becomes current when the entry before it was cleared; the i-1
				// index relies on stageInfo being ordered so a stage number above 1 never sits at
				// index 0.
				if (!ListPopup.isLastOpen &&  chapter.stageInfo [i].stageNumber > 1 && chapter.stageInfo [i-1].acquiredStar > 0) {
					ListPopup.isLastOpen = true;
				}
				// Either branch shows the cloud object, snaps the clouds to x 356.5 and -365.5
				// with zero-duration tweens and makes them the only StageCloudRect entries.
				if (ListPopup.isLastOpen) {
					ListPopup.StageCloudRect.RemoveRange (0, ListPopup.StageCloudRect.Count);
					if (i == 0 && chapterNumber >1) {
						OpenCloudObject.SetActive (true);
						CloudObject1.DOAnchorPosX (356.5f, 0, false);
						CloudObject2.DOAnchorPosX (-365.5f, 0, false);
						ListPopup.StageCloudRect.Add (CloudObject1);
						ListPopup.StageCloudRect.Add (CloudObject2);
					} else {
						OpenCloudObject.SetActive (true);
						CloudObject1.DOAnchorPosX (356.5f, 0, false);
						CloudObject2.DOAnchorPosX (-365.5f, 0, false);
						ListPopup.StageCloudRect.Add (CloudObject1);
						ListPopup.StageCloudRect.Add (CloudObject2);
					}
					Stage [i].StageImages.sprite = StageOnMeImage;
					Stage [i].isChapterOpen = true;
				}
			}
			// Lock checks run for every stage, cleared or not, and override isChapterOpen; the
			// star lock comes first, sets isNotStar and skips the grade checks through continue.
			if (Stage [i].stage.limitStar > chapter.chapterStar) {
				Stage [i].OpenStarObject.SetActive (true);
				Stage [i].OpenStarText.text = Stage [i].stage.limitStar.ToString ();
				Stage [i].isChapterOpen = false;
				Stage [i].isNotStar = true;
				continue;
			}
			// Grade locks apply the opening rule in reverse: a stage locks when the user's grade
			// is below limitGrade or equal to it with fewer than limitIconCount icons. The badge
			// loads its sprite from Image/Level/ plus the grade name and shows the count, e.g.
			// "x3".
			if (chapter.stageInfo [i].limitGrade == "Newbie" && UserInfo.userGrade.Equals ("Newbie") && chapter.stageInfo [i].limitIconCount > UserInfo.iconCount) {
				Stage [i].OpenGradeObject.SetActive (true);
				Stage [i].OpenGradeImage.sprite = Helper.ResourceLoad<Sprite> ("Image/Level/" + Stage [i].stage.limitGrade);
				Stage [i].OpenGradeText.text = "x" + Stage [i].stage.limitIconCount;
				Stage [i].isChapterOpen = false;
				Stage [i].isNotLevel = true;
				continue;
			}

			if (chapter.stageInfo[i].limitGrade == "Moderate") {
				if(UserInfo.userGrade.Equals ("Newbie") || (UserInfo.userGrade.Equals ("Moderate") && chapter.stageInfo [i].limitIconCount > UserInfo.iconCount)){
					Stage [i].OpenGradeObject.SetActive (true);
					Stage [i].OpenGradeImage.sprite = Helper.ResourceLoad<Sprite> ("Image/Level/" + Stage [i].stage.limitGrade);
					Stage [i].OpenGradeText.text = "x" + Stage [i].stage.limitIconCount;
					Stage [i].isChapterOpen = false;
					Stage [i].isNotLevel = true;
					continue;
				}
			}

			if (chapter.stageInfo[i].limitGrade == "Intermediate") {
				if(UserInfo.userGrade.Equals ("Newbie") || UserInfo.userGrade.Equals ("Moderate") || (UserInfo.userGrade.Equals ("Intermediate") && chapter.stageInfo [i].limitIconCount > UserInfo.iconCount) ){
					Stage [i].OpenGradeObject.SetActive (true);
					Stage [i].OpenGradeImage.sprite = Helper.ResourceLoad<Sprite> ("Image/Level/" + Stage [i].stage.limitGrade);
					Stage [i].OpenGradeText.text = "x" + Stage [i].stage.limitIconCount;
					Stage [i].isChapterOpen = false;
					Stage [i].isNotLevel = true;
					continue;
				}
			}

			// The Advanced and Expert branches need no continue, since nothing follows them in the
			// loop body.
			if (chapter.stageInfo[i].limitGrade == "Advanced" && !UserInfo.userGrade.Equals ("Expert")) {
				if((UserInfo.userGrade.Equals ("Advanced") && chapter.stageInfo [i].limitIconCount > UserInfo.iconCount) || !UserInfo.userGrade.Equals ("Advanced")){
					Stage [i].OpenGradeObject.SetActive (true);
					Stage [i].OpenGradeImage.sprite = Helper.ResourceLoad<Sprite> ("Image/Level/" + Stage [i].stage.limitGrade);
					Stage [i].OpenGradeText.text = "x" + Stage [i].stage.limitIconCount;
					Stage [i].isChapterOpen = false;
					Stage [i].isNotLevel = true;
				}
			} else if (chapter.stageInfo[i].limitGrade == "Expert") {
				if((!UserInfo.userGrade.Equals ("Expert")) ||( UserInfo.userGrade.Equals ("Expert") && chapter.stageInfo [i].limitIconCount > UserInfo.iconCount) ){
					Stage [i].OpenGradeObject.SetActive (true);
					Stage [i].OpenGradeImage.sprite = Helper.ResourceLoad<Sprite> ("Image/Level/" + Stage [i].stage.limitGrade);
					Stage [i].OpenGradeText.text = "x" + Stage [i].stage.limitIconCount;
					Stage [i].isChapterOpen = false;
					Stage [i].isNotLevel = true;
				}
			}
		}

		// Only the chapter holding the user's last stage places markers; lastStage counts from 1,
		// so Stage[lastStage-1] is that stage's button.
		if (ListPopup.lastChapter.Equals (chapterNumber)) {
			ListPopup.MyAvatarRect = Instantiate (Avatar);
			// The Avatar_Image child is kept on ListPopup both as MyAvatar and, through its
			// RectTransform, as UserCharacterRect.
			ListPopup.MyAvatar = ListPopup.MyAvatarRect.transform.FindChild ("Avatar_Image").gameObject;
			SelreriaChain.SetParent (ListPopup.MyAvatarRect, Stage [ListPopup.lastStage-1].gameObject, false);
			ListPopup.UserCharacterRect = SelreriaChain.rectTransform(ListPopup.MyAvatarRect.transform.FindChild ("Avatar_Image").gameObject);
			// A zero-duration fade makes the last stage's effect image fully opaque at once.
			Stage [ListPopup.lastStage-1].EffectImage.DOFade(1, 0.0f);
			// The prefab's own avatar image stays when the user has no character or an empty
			// character name.
			if (UserInfo.userCharacter != null && !string.IsNullOrEmpty (UserInfo.userCharacter.characterName)) {
				Helper.CharacterChange(ListPopup.MyAvatar.GetComponent<Image>(), null, UserInfo.userCharacter.characterName);
			}
			// A previous-ranker marker is placed only when previousLevel is above zero.
			if (ListPopup.previousLevel > 0) {
				// On a chapter's first stage the marker goes on the tenth stage of
				// Chapters[lastChapter-2], the previous chapter when Chapters holds chapter 1 at
				// index 0; chapter 1 stage 1 gets no marker.
				if (ListPopup.lastStage == 1) {
					if (ListPopup.lastChapter > 1) {
						if (ListPopup.lastChapter == 4) {
							ListPopup.PreviousRanker = Instantiate (RankerL);
						} else {
							ListPopup.PreviousRanker = Instantiate (RankerR);
						}
						// The marker is first parented under that stage button, then moved to the
						// button's grandparent after its nickname is set.
						SelreriaChain.SetParent (ListPopup.PreviousRanker, ListPopup.Chapters [ListPopup.lastChapter - 2].Stage [9].gameObject, false);
						SelreriaChain.FindChild (ListPopup.PreviousRanker, "Nickname_Text").GetComponent<Text> ().text = ListPopup.previousNickname;
						SelreriaChain.SetParent (ListPopup.PreviousRanker, ListPopup.PreviousRanker.transform.parent.parent);
						Helper.CharacterChange (SelreriaChain.FindChild (ListPopup.PreviousRanker, "Character_Image").GetComponent<Image>(), null, ListPopup.previousImage);
					}
				}
				else {
					// Stages 3 to 8 and chapter 3 stage 10 get RankerL, others RankerR, and
					// chapter 3 stage 3 destroys its RankerL for RankerR; e.g. chapter 2 stage 5
					// gets RankerL on Stage[3], stage 4's button.
					if(ListPopup.lastChapter == 3 && ListPopup.lastStage == 10 ){
						ListPopup.PreviousRanker = Instantiate (RankerL);
					}else if(ListPopup.lastChapter == 4 && ListPopup.lastStage == 1 ){
						ListPopup.PreviousRanker = Instantiate (RankerL);
					}
					else if(ListPopup.lastStage > 2 && ListPopup.lastStage < 9 ){
						ListPopup.PreviousRanker = Instantiate (RankerL);
					} 
					else {
						ListPopup.PreviousRanker = Instantiate (RankerR);
					}
					if(ListPopup.lastChapter == 3 && ListPopup.lastStage == 3){
						Destroy(ListPopup.PreviousRanker);
						ListPopup.PreviousRanker = Instantiate (RankerR);
					}
					SelreriaChain.SetParent (ListPopup.PreviousRanker, Stage [ListPopup.lastStage-2].gameObject, false);
					if(ListPopup.lastChapter == 5 && ListPopup.lastStage == 3){
						// A fixed offset applied only for chapter 5 stage 3.
						SelreriaChain.rectTransform(ListPopup.PreviousRanker).anchoredPosition = new Vector2(-54.5f, -22.3f);
					}
					SelreriaChain.FindChild (ListPopup.PreviousRanker, "Nickname_Text").GetComponent<Text> ().text = ListPopup.previousNickname;
					// Unlike the cross-chapter case, this marker is moved three levels up from the
					// stage button.
					SelreriaChain.SetParent (ListPopup.PreviousRanker, ListPopup.PreviousRanker.transform.parent.parent.parent);
					Helper.CharacterChange (SelreriaChain.FindChild (ListPopup.PreviousRanker, "Character_Image").GetComponent<Image>(), null, ListPopup.previousImage);
				}
			}

			// A next-ranker marker is placed only when isNextRanker is false and nextLevel is
			// above zero.
			if (!ListPopup.isNextRanker) {
				if (ListPopup.nextLevel > 0) {
					// From a chapter's tenth stage the marker goes on
					// Chapters[lastChapter].Stage[0], the next chapter's first stage; after
					// chapter 5 none is placed.
					if (ListPopup.lastStage == 10) {
						if (ListPopup.lastChapter < 5) {
							ListPopup.NextRanker = Instantiate (RankerL);
							SelreriaChain.SetParent (ListPopup.NextRanker, ListPopup.Chapters [ListPopup.lastChapter].Stage [0].gameObject, false);
							SelreriaChain.FindChild (ListPopup.NextRanker, "Nickname_Text").GetComponent<Text> ().text = ListPopup.nextNickname;
							SelreriaChain.SetParent (ListPopup.NextRanker, ListPopup.NextRanker.transform.parent.parent);
							Helper.CharacterChange (SelreriaChain.FindChild (ListPopup.NextRanker, "Character_Image").GetComponent<Image>(), null, ListPopup.nextImage);
						}
					}
					else{
						// Otherwise it sits on Stage[lastStage], the next stage's button: RankerR
						// for stages 1, 4 and 9, stage 3 outside chapter 3 and chapter 3 stage 5,
						// RankerL elsewhere, e.g. chapter 3 stage 3 gets RankerL on stage 4.
						if(ListPopup.lastChapter == 3 && ListPopup.lastStage == 5 ){
							ListPopup.NextRanker = Instantiate (RankerR);
						}else if(ListPopup.lastChapter == 4 && ListPopup.lastStage == 10 ){
							ListPopup.NextRanker = Instantiate (RankerR);
						} else if(ListPopup.lastStage == 1 ){
							ListPopup.NextRanker = Instantiate (RankerR);
						} else if(ListPopup.lastChapter != 3 && ListPopup.lastStage == 3 ){
							ListPopup.NextRanker = Instantiate (RankerR);
						} else if(ListPopup.lastStage == 4 ){
							ListPopup.NextRanker = Instantiate (RankerR);
						}else if(ListPopup.lastStage > 8 ){
							ListPopup.NextRanker = Instantiate (RankerR);
						} else {
							ListPopup.NextRanker = Instantiate (RankerL);
						}
						SelreriaChain.SetParent (ListPopup.NextRanker, Stage [ListPopup.lastStage].gameObject, false);
						// Fixed offsets for four chapter and stage combinations, set before the
						// marker moves up the hierarchy.
						if(ListPopup.lastChapter == 3 && ListPopup.lastStage == 4){
							SelreriaChain.rectTransform(ListPopup.NextRanker).anchoredPosition = new Vector2(175, -26);
						}else if(ListPopup.lastChapter == 3 && ListPopup.lastStage == 5){
							SelreriaChain.rectTransform(ListPopup.NextRanker).anchoredPosition = new Vector2(154, -14);
						} else if(ListPopup.lastChapter == 3 && ListPopup.lastStage == 7){
							SelreriaChain.rectTransform(ListPopup.NextRanker).anchoredPosition = new Vector2(-54.5f, -32f);
						} else if(ListPopup.lastChapter == 5 && ListPopup.lastStage == 5){
							SelreriaChain.rectTransform(ListPopup.NextRanker).anchoredPosition = new Vector2(-54.5f, -1.2f);
						}

						SelreriaChain.FindChild (ListPopup.NextRanker, "Nickname_Text").GetComponent<Text> ().text = ListPopup.nextNickname;
						SelreriaChain.SetParent (ListPopup.NextRanker, ListPopup.NextRanker.transform.parent.parent.parent);
						Helper.CharacterChange (SelreriaChain.FindChild (ListPopup.NextRanker, "Character_Image").GetComponent<Image>(), null, ListPopup.nextImage);
					}
				}
			}
			// Finally the avatar leaves the stage button for that button's great-grandparent, as
			// the markers did.
			SelreriaChain.SetParent (ListPopup.MyAvatarRect, ListPopup.MyAvatarRect.transform.parent.parent.parent);
		}
	}

	/// <summary>
	/// Pulses an image's alpha forever, fading to 0.1 over one second and back to 0.7 over the
	/// next; each wait matches its fade, so fades never overlap. It must be started with
	/// StartCoroutine and keeps running until stopped or its host object is disabled or destroyed.
	/// </summary>
	public IEnumerator OnStageEffect(Image StageOutImage){
		while (true) {
			StageOutImage.DOFade (0.1f, 1);
			yield return new WaitForSeconds (1);
			StageOutImage.DOFade (0.7f, 1);
			yield return new WaitForSeconds (1);
		}
	}
}
