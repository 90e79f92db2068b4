/*
 * Shows a text message from a run-away response. When the player presses go, it stops the current
 * game's pending move to the login scene and then returns to the lobby, or shows a connection
 * error if the API socket is down.
 */
using System;
using Spine.Unity;
using UnityEngine;
using DG.Tweening;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RunAwayTurnPopup : MonoBehaviour {

	public Text ContentText;					// 텍스트 출력 고정
	public RES_RunAwayPopup RunAwayResponse;

	public void RunAwayTurn_Popup(RES_RunAwayPopup res)
	{
		ContentText.text = res.content;
	}

	public void GoClick()
	{
		switch(Helper.GetGameType())
		{
			case GAME_TYPE.VS:
			{
				OneVsOneGameAgent.Instance.StopMoveToLoginScene();
			} break;
			case GAME_TYPE.MultiBingo:
			{
				MultiBingoGameAgent.Instance.StopMoveToLoginScene();
			} break;
		}

		// The room id, socket URL and playing flag are cleared before the Lobby scene loads.
		if (MasterAgent.Instance.IS_ApiSocket())
		{
			switch(Helper.GetGameType())
			{
				case GAME_TYPE.VS:
				case GAME_TYPE.MultiBingo:
				{
					GameInfo.roomId = string.Empty;
					GameInfo.gameSocketUrl = string.Empty;
					GameInfo.IS_Playing = false;
					StartCoroutine(Helper.GoToMoveScene ("Lobby", true));
				} break;
			}
		}
		else
		{
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("invite.connectionError")
				, false, POPUP_TYPE.OK_ONLY, () =>
				{
				});
		}
	}
}
