/*
 * Lets the player look up another user by nickname and send them a text message. When nickname
 * editing ends, an HTTP find request runs, and the first result that is not the current user
 * becomes `friend`. InfoInit then fills the selected-user view from `friend`, and a coroutine
 * hides that view again as soon as the nickname field regains focus. The send button stays off
 * until a friend is chosen and content is entered. MessageSend posts the content to `friend` and
 * closes the popup on an OK result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using I2.Loc;

public class MessageSendFindPopup : MonoBehaviour {
	MasterAgent Master;
	public PopupManager Popup;
	public InputField NicknameInputField;
	public RectTransform SearchResultRect;
	public GameObject SelectViewObject;
	public Image UserImage;
	public RectTransform CharacterImageRect;
	public LevelPrefab Level_Prefab;
	public Text UserLevelText;
	public Text UserNameText;
	public InputField ContentInputField;
	public Text ContentText;
	public LayoutElement ContentLayout;
	public ButtonPress SendButton;
	public GameObject ListPanel;
	public GameObject ListPrefab;
	public Sprite[] CharacterSprites;
	float ListHeight;
	long TargetId;
	[HideInInspector]
	public Friend friend;

	void Awake(){
		Master = MasterAgent.Instance;
		// Any edit end drops the current selection first, so even a rejected nickname leaves no
		// stale target to send to.
		NicknameInputField.onEndEdit.AddListener(delegate(string nickname) {
			friend = null;
			SendButton.SetButton (false);
			if(string.IsNullOrEmpty(nickname))
				return;
			// Only 1 to 12 characters trigger a request; a 13-character name just clears the
			// selection and keeps its text.
			if(nickname.Length > 0 && nickname.Length < 13){
				Master.HttpGetSend<RES_FriendList>("friend/find/" + UserInfo.userId + "/" + nickname,
					delegate(RES_FriendList res, int code){
						if(code == 200){
							// The previous result list and panel are reset to zero height before
							// the new response is shown.
							SelreriaChain.Clear(ListPanel);
							SelreriaChain.SetActive(SearchResultRect, false);
							SearchResultRect.sizeDelta = new Vector2(540, 0);
							if( res.friends.Count > 0 ){
								for(int i = 0; i < res.friends.Count; i++){
									// If the only match is the current user, the loop ends with
									// `friend` still null and no popup is shown.
									if(res.friends[i].userId.Equals(UserInfo.userId)) 
										continue;

									friend = res.friends[i];
									InfoInit();
									SelreriaChain.SetActive(SearchResultRect, false);
									SelectViewObject.SetActive(true);
									// The watcher coroutine is restarted because the selected view
									// was just made active.
									CheckNickNameInput ();
									SendButton.SetButton(!string.IsNullOrEmpty(ContentInputField.text));
									break;
								}
							}else{
								Popup.CustomPopupOpen(ScriptLocalization.Get("friend.nicknameCheck"), false);
							}
						}else {
							Popup.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
						}
						// The typed nickname is cleared after every response, whether it succeeded
						// or failed.
						NicknameInputField.text = string.Empty;
						res = null;
					});
			}
		});
		ContentInputField.onValueChanged.AddListener (delegate(string content) {
			ContentText.text = content;
			// The layout grows with the wrapped text, plus 10 units of padding.
			ContentLayout.minHeight = ContentText.preferredHeight + 10;
		});
		ContentInputField.onEndEdit.AddListener (delegate(string content) {
			SendButton.SetButton (!string.IsNullOrEmpty (content) && friend != null);
		});
	}

	void OnEnable(){
		if(Popup == null){
			Popup = PopupManager.Instance;
		}

		ContentInputField.text = string.Empty;
		UserImage.enabled = UserImage.sprite != null;
		SelreriaChain.SetActive (SearchResultRect, false);
		// A `friend` kept from an earlier opening is shown again instead of being reset.
		SelectViewObject.SetActive (friend != null);
		SendButton.SetButton (friend != null && !string.IsNullOrEmpty (ContentInputField.text));
		CheckNickNameInput ();
		if(friend != null)InfoInit ();
	}

	public void CheckNickNameInput(){
		StartCoroutine ("NicknameInputCheck");
	}

	/// <summary>
	/// Runs once per frame while the selected view is active, and ends as soon as something hides
	/// it. Each call to CheckNickNameInput starts another instance.
	/// </summary>
	IEnumerator NicknameInputCheck(){
		while(SelectViewObject.activeSelf){
			if(NicknameInputField.isFocused){
				SendButton.SetButton (false);
				SelectViewObject.SetActive (false);
			}
			yield return null;
		}
	}

	void InfoInit(){
		UserNameText.text = friend.userNickname;
		Level_Prefab.SetLevel (friend.userGrade, friend.iconCount, false, false);

		// The names "male" and "female" use sprites 0 and 1 at scale 0.3. The other four names use
		// sprites 2 to 5 at scale 0.37. For example, "Ryan" gives sprite 4 at position (7, -82).
		// An unknown name changes only the scale and keeps the previous sprite.
		if (friend.userCharacter != null && !string.IsNullOrEmpty (friend.userCharacter.characterName)) {
			if (friend.userCharacter.characterName.Equals ("male") || friend.userCharacter.characterName.Equals ("female")) {
				if (friend.userCharacter.characterName.Equals("male"))
					UserImage.sprite = CharacterSprites [0];
				else
					UserImage.sprite = CharacterSprites [1];
				CharacterImageRect.localScale = Vector2.one * 0.3f;
				CharacterImageRect.anchoredPosition = new Vector2 (13.0f, -68.0f);
			} else {
				CharacterImageRect.localScale = Vector2.one * 0.37f;
				if (friend.userCharacter.characterName.Equals ("Dino-Ryan")) {
					UserImage.sprite = CharacterSprites [2];
					CharacterImageRect.anchoredPosition = new Vector2 (13.0f, -74.0f);
				} else if (friend.userCharacter.characterName.Equals ("Singer-Ryan")) {
					UserImage.sprite = CharacterSprites [3];
					CharacterImageRect.anchoredPosition = new Vector2 (19.0f, -82.0f);
				} else if (friend.userCharacter.characterName.Equals ("Ryan")) {
					UserImage.sprite = CharacterSprites [4];
					CharacterImageRect.anchoredPosition = new Vector2 (7.0f, -82.0f);
				} else if (friend.userCharacter.characterName.Equals ("Doctor-Ryan")) {
					UserImage.sprite = CharacterSprites [5];
					CharacterImageRect.anchoredPosition = new Vector2 (2.0f, -82.0f);
				}
			}
		}
		UserImage.enabled = UserImage.sprite != null;
	}

	public void BackgroundClick(){
		SelreriaChain.SetActive (SearchResultRect, false);
	}

	/// <summary>
	/// Clears the selection and moves focus to the nickname field, which also lets the watcher
	/// coroutine end.
	/// </summary>
	public void SearchClick(){
		friend = null;
		SendButton.SetButton (false);
		SelectViewObject.SetActive (false);
		NicknameInputField.Select ();
		NicknameInputField.ActivateInputField ();
	}

	/// <summary>
	/// Needs a non-null `friend`. The button is off during the request and turns back on for any
	/// response. A result of "SLANG" shows a warning, and other results do nothing.
	/// </summary>
	public void MessageSend(){
		MasterAgent.Instance.ButtonSoundPlay();
		SendButton.SetButton (false);
		REQ_MessageSend send = new REQ_MessageSend ();
		send.targetUserId = friend.userId;
		send.targetNickName = friend.userNickname;
		send.content = ContentInputField.text;
		MasterAgent.Instance.HttpPostSend<RES_NoteSend> ("message", send, delegate(RES_NoteSend res, int code) {
			SendButton.SetButton (true);
			if (code == 200) {
				if(res.result != null && res.result.Equals("OK")){
					Popup.CustomPopupOpenNone(ScriptLocalization.Get("message.sendOk"), 1, false);
					Popup.PopupClose(gameObject);
				}else if(res.result != null && res.result.Equals("SLANG")){
					Popup.CustomPopupOpen(ScriptLocalization.Get("common.slang"), false);
				}
			}
			res = null;
		});
	}

	public void ClosePopup(){
		Popup.ButtonSoundPlay ();
		Popup.PopupClose ();
	}
}
