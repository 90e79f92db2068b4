/*
 * Dispatches server messages that arrive as JSON to game action handlers. Instance is a lazy
 * singleton shared by callers. ProcessRun logs the raw text and reads only the status field from
 * it. The first four characters of that status choose both the response type that the same JSON is
 * deserialized into again and the action object that handles it, and a new action object is
 * created for each message.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using Com.Selreria.game.Agent;
using Com.Selreria.Game.Action;
using Com.Selreria.Game.MessageSet;

namespace Com.Selreria.Game.Service {
	public class ApiService : MonoBehaviour {

		private static ApiService instance = null;
		/// <summary>
		/// Reuses an ApiService already in the scene if one exists; otherwise it creates a
		/// GameObject named ApiService to host a new one, so callers get a component even when none
		/// was placed in the scene.
		/// </summary>
		public static ApiService Instance {
			get {
				if (instance == null) {
					instance = FindObjectOfType (typeof(ApiService)) as ApiService;
				}

				if (instance == null) {
					var go = new GameObject ("ApiService");
					instance = go.AddComponent (typeof(ApiService)) as ApiService;
				}

				return instance;
			}
		}

		public void ProcessRun (String json) {
			StartCoroutine (LoggingAgent.WebLog (json));
			RES_Socket_BaseMessage socket = JsonConvert.DeserializeObject<RES_Socket_BaseMessage> (json);
			// A null result or an empty status means nothing is dispatched. A status shorter than
			// four characters makes Substring throw, and any prefix other than the five below is
			// ignored.
			if (socket != null && !string.IsNullOrEmpty (socket.serverStatus)) {
				switch (socket.serverStatus.Substring(0, 4)) {
				case "QMCS":
					RES_Matching matchingResponseMessage = JsonConvert.DeserializeObject<RES_Matching>(json);
					MatchingAction matchingAction = new MatchingAction ();
					matchingAction.Action (matchingResponseMessage);
					break;
				case "QISS":
					RES_InviteSend inviteSendResponseMessage = JsonConvert.DeserializeObject<RES_InviteSend>(json);
					InviteSendAction inviteSendAction = new InviteSendAction ();
					inviteSendAction.Action (inviteSendResponseMessage);
					break;
				case "QIGS":
					RES_InviteGo inviteGoResponseMessage = JsonConvert.DeserializeObject<RES_InviteGo>(json);
					InviteGoAction inviteGoAction = new InviteGoAction ();
					inviteGoAction.Action (inviteGoResponseMessage);
					break;
				case "QNSS":
					RES_ServerNotice serverNoticeResponseMessage = JsonConvert.DeserializeObject<RES_ServerNotice>(json);
					ServerNoticeAction serverNoticeAction = new ServerNoticeAction ();
					serverNoticeAction.Action (serverNoticeResponseMessage);
					break;
				case "QRSS":
					RES_RunAwayPopup runAwayPopupResponseMessage = JsonConvert.DeserializeObject<RES_RunAwayPopup>(json);
					RunAwayMessageAction runAAwayMessageAction = new RunAwayMessageAction ();
					runAAwayMessageAction.Action (runAwayPopupResponseMessage);
					break;
				}
			}
		}
	}
}
