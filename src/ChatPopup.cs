/*
 * Emoticon chat panel shared by VS and MultiBingo games. Start caches the agent for the current
 * game type. SendChat shows the emoticon through that agent when no game socket is open; otherwise
 * it sends a REQ_Chat and passes the reply to GameService. Either way it starts the cooldown cover
 * and slides the panel off screen. The panel is opened and closed by moving its anchored position,
 * not by activating it.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;
using Com.Selreria.Game.Support;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChatPopup : MonoBehaviour {
    // Game Agent
    private OneVsOneGameAgent oneVsOneGameAgent;
    private MultiBingoGameAgent multiBingoGameAgent;

    public Button[] ChatButtonList;

    public GameObject CoolTimeCover;
    public Image CoolTimeImage;
    public Text CoolTimeText;

    /// <summary>
    /// Only the agent for the current game type is cached; the other stays null, so later calls
    /// assume the game type has not changed since Start.
    /// </summary>
    void Start () {
        switch (Helper.GetGameType()) {
            case GAME_TYPE.VS:
                oneVsOneGameAgent = OneVsOneGameAgent.Instance;
                break;
            case GAME_TYPE.MultiBingo:
                multiBingoGameAgent = MultiBingoGameAgent.Instance;
                break;
        }
    }

    private void OnDisable () {
        CoolTimeCover.SetActive (false);
    }

    public void OpenPopup () {
        SelreriaChain.rectTransform (this.gameObject).anchoredPosition = new Vector2 (0f, 0f);
    }

    public void SendChat (string chat) {
        if (!MasterAgent.Instance.IS_GameSocket ()) {
            switch (Helper.GetGameType ()) {
                case GAME_TYPE.VS:
                oneVsOneGameAgent.SetMyEmoticon (chat);
                break;
                case GAME_TYPE.MultiBingo:
                multiBingoGameAgent.SetMyEmoticon (chat);
                break;
            }

            ShowCoolTime ();
            CloseChatPopup ();
            return;
        }

        REQ_Chat req = new REQ_Chat ();
        // Enum.Parse is case-sensitive and throws if chat does not name a CHAT_TYPE member, so the
        // button strings must match the enum names exactly.
        req.chatType = (CHAT_TYPE) System.Enum.Parse (typeof (CHAT_TYPE), chat);
        MasterAgent.Instance.GameSocketSend (req, res => {
            GameService.Instance.ProcessRun (res);
        });
        ShowCoolTime ();
        CloseChatPopup ();
    }

    public void AllButtonInActive () {
        for (int i = 0; i < ChatButtonList.Length; i++) {
            ChatButtonList[i].interactable = false;
        }
    }
    public void CloseChatPopup () {
        MasterAgent.Instance.audioAgent.PlayAudio ("popup", 1);
        // An x of 1300 moves the panel out of view, and OpenPopup puts it back at (0, 0).
        SelreriaChain.rectTransform (this.gameObject).anchoredPosition = new Vector2 (1300f, 0f);
    }

    /// <summary>
    /// Resets the fill to 0 and the text to "3" and raises the agent's cooldown flag; nothing in
    /// this class advances the fill or text.
    /// </summary>
    public void ShowCoolTime () {
        CoolTimeImage.fillAmount = 0;
        CoolTimeText.text = "3";
        switch (Helper.GetGameType ()) {
            case GAME_TYPE.VS:
                oneVsOneGameAgent.IsChatCoolTime = true;
                break;
            case GAME_TYPE.MultiBingo:
                multiBingoGameAgent.IsChatCoolTime = true;
                break;
        }
        CoolTimeCover.SetActive (true);
    }

    /// <summary>
    /// Hides the cover after 0.1 s but does not clear the agent's IsChatCoolTime flag.
    /// </summary>
    public IEnumerator StopCoolTime () {
        yield return new WaitForSeconds (0.1f);
        CoolTimeCover.SetActive (false);
    }
}
