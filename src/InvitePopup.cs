/*
 * Shows an incoming game invitation built from an RES_InviteSend response and lets the user accept
 * or decline it. InitInvitePopup stores the response, fills the view and activates the object, and
 * OnEnable then schedules the popup to destroy itself after 60 seconds. Accepting stops the
 * current game agent's pending move to the login scene, copies the invite's room details into the
 * static GameInfo, shows a loading panel and sends REQ_InviteGo over the api socket. Declining
 * restarts that move, clears the room fields in GameInfo and destroys the popup. InviteGo reads
 * the stored response, so InitInvitePopup must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Support;
using I2.Loc;

public class InvitePopup : MonoBehaviour
{
    public GameObject Popup;
    public Button ProfileArea;
    public Text TitleText;

    public Text InviteUserId;
    public LevelPrefab UserLevelPrefab;
    public Text InviteNickname;
    public Image InviteCharacter;
    public Button InviteGoButton;
    public Button InviteCancelButton;
    public Text VitaminText;
    public GameObject CancelButtonOFF;
    public GameObject GoButtonOFF;

    /// <summary>
    /// Set by InitInvitePopup; InviteGo reads its gameType, roomId, socket URL and server id from
    /// here.
    /// </summary>
    private RES_InviteSend InviteResponse;

    private void OnEnable()
    {
        // Invoke by method name runs ClosePopup 60 seconds after each enable, so an unanswered
        // invite removes itself.
        Invoke("ClosePopup", 60);
    }

    public void ClosePopup()
    {
        Destroy(gameObject);
    }

    public void InitInvitePopup(RES_InviteSend res)
    {
        InviteResponse = res;

        InviteUserId.text = res.sendUserId.ToString();
        UserLevelPrefab.SetLevel(res.userGrade, res.iconCount, true, true);
        InviteNickname.text = res.sendUserNickname;
        // Shown as a cost with a leading minus, e.g. vitaminCount 3 displays "-3".
        VitaminText.text = "-" + res.vitaminCount.ToString();
        // Clearing first keeps exactly one profile handler, pointing at the latest sender, even if
        // InitInvitePopup runs again.
        ProfileArea.onClick.RemoveAllListeners();
        ProfileArea.onClick.AddListener(() => Helper.ProfileShow(res.sendUserId));
        Helper.CharacterLoad(InviteCharacter, res.sendUserCharacter.characterName);
        Helper.CharacterImageRePosition(InviteCharacter, res.sendUserCharacter.characterName); 

        // Any other game type leaves TitleText unchanged.
        switch(res.gameType)
        {
            case GAME_TYPE.VS:
                TitleText.text = "1vs1 Game Invite";
                break;
            case GAME_TYPE.MultiBingo:
                TitleText.text = "Bingo Game Invite";
                break;
            case GAME_TYPE.Runaway:
                TitleText.text = "RUNAWAY Game Invite";
                break;
        }
        MasterAgent.Instance.audioAgent.PlayAudio("invitePop", 1);
        // Activating last means OnEnable's timeout starts only after every field is filled.
        gameObject.SetActive(true);
    }
	
	public void InviteGo(Text userId)
    {
        // Chooses the agent from Helper.GetGameType(), the current game, not from the invite's
        // game type; InviteCancel restarts the same move with StartMoveToLoginScene.
        switch (Helper.GetGameType())
        {
            case GAME_TYPE.VS:
                OneVsOneGameAgent.Instance.StopMoveToLoginScene();
                break;
            case GAME_TYPE.MultiBingo:
                MultiBingoGameAgent.Instance.StopMoveToLoginScene();
                break;
            case GAME_TYPE.Runaway:
                RunAwayGameAgent.Instance.StopMoveToLoginScene();
                break;
        }

        // Without an api socket connection nothing is sent, and the error popup's OK button closes
        // this invite.
        if(MasterAgent.Instance.IS_ApiSocket())
        {
            // The OFF overlays cover both buttons against repeated taps; CancelButtonActive
            // removes only the cancel overlay after 5 seconds, so Go stays blocked.
            GoButtonOFF.SetActive(true);
            CancelButtonOFF.SetActive(true);
            StartCoroutine("CancelButtonActive");

            REQ_InviteGo reqInviteGo = new REQ_InviteGo();

            // long.Parse throws if the text is not a number; InitInvitePopup fills this text from
            // sendUserId.
            reqInviteGo.sendUserId = long.Parse(userId.text);
            reqInviteGo.gameType = InviteResponse.gameType;
            reqInviteGo.roomId = InviteResponse.roomId;

            // GameInfo is filled before the request goes out so the response handling finds the
            // target room, socket URL and server id.
            GameInfo.IS_InviteGo = true;
            GameInfo.IS_InviteUser = true;
            GameInfo.gameType = InviteResponse.gameType;
            GameInfo.roomId = InviteResponse.roomId;
            GameInfo.gameSocketUrl = InviteResponse.gameSocketUrl;
            GameInfo.serverId = InviteResponse.serverId;

            // The loading panel is parented under the scene object named "UI".
            GameObject Loading_obj = Helper.PrefabLoad("Prefabs/Popup/Loading_Panel", GameObject.Find("UI"), false);

            Loading_obj.name = "LoadingPanel";

            SelreriaChain.localScale(Loading_obj, Vector3.one);

            // The reply is not handled here; it goes straight to ApiService.Instance.ProcessRun.
            MasterAgent.Instance.ApiSocketSend(reqInviteGo, (res)=> {
                ApiService.Instance.ProcessRun(res);
            });     
        }
        else
        {
            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("invite.connectionError"), false, POPUP_TYPE.OK_ONLY, ()=>
            {
                ClosePopup();
            });
        }
    }

    /// <summary>
    /// Started by name from InviteGo; it re-enables Cancel after 5 seconds so the user can back out
    /// of a stalled join.
    /// </summary>
    public IEnumerator CancelButtonActive()
    {
        yield return new WaitForSeconds(5);
        CancelButtonOFF.SetActive(false);
    }

    public void InviteCancel()
    {
        switch (Helper.GetGameType())
        {
            case GAME_TYPE.VS:
                OneVsOneGameAgent.Instance.StartMoveToLoginScene();
                break;
            case GAME_TYPE.MultiBingo:
                MultiBingoGameAgent.Instance.StartMoveToLoginScene();
                break;
            case GAME_TYPE.Runaway:
                RunAwayGameAgent.Instance.StartMoveToLoginScene();
                break;
        }

        // Resets the room fields that InviteGo fills; IS_InviteGo is not touched here.
        GameInfo.gameType = GAME_TYPE.None;
        GameInfo.roomId = string.Empty;
        GameInfo.gameSocketUrl = string.Empty;
        GameInfo.serverId = 0;
        GameInfo.IS_InviteUser = false;

        Destroy(gameObject);
    }


    /// <summary>
    /// The text must hold a numeric user id, as in InviteGo.
    /// </summary>
    public void ShowProfile(Text userId)
    {
        Com.Selreria.Game.Support.Helper.ProfileShow(long.Parse(userId.text));
    }
}
