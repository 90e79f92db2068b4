/*
 * Slides a quest notification panel in and out and routes a click to that quest's game mode.
 * Init_QuestAlarm fills the texts, snaps the panel to the hidden position and tweens it to the
 * shown position over 1 second. When that tween finishes, a coroutine waits 5 seconds and then
 * calls AlarmClose. AlarmClose slides the panel back, and if MasterAgent's quest queue is not
 * empty it dequeues the next quest when the hide tween ends. This lets queued alarms play one
 * after another.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using System.Collections;

public class QuestAlarm : MonoBehaviour
{
    public LobbyActionManager LobbyAction_Manager;
    public Text titleText;
    public Text contentText;
    [HideInInspector]
    public int questId;
    private Quest quest;
    /// <summary>
    /// Both positions share y = -315, so the panel only slides horizontally, 310 units from x -330
    /// to x -20.
    /// </summary>
    private Vector2 hideVector = new Vector2(-330, -315);
    private Vector2 showVector = new Vector2(-20, -315);
    private const float PanelCloseTime = 5.0f;

    public void Init_QuestAlarm(Quest questAlarm)
    {
        gameObject.SetActive(true);
        quest = questAlarm;
        questId = quest.questId;
        titleText.text = quest.questName;
        contentText.text = quest.questMode + " " + quest.questType + " " + quest.totalValue;
        SelreriaChain.anchoredPosition(gameObject, hideVector);
        SelreriaChain.rectTransform(gameObject).DOAnchorPos(showVector, 1.0f).OnComplete(() =>
        {
            // The 5-second countdown starts only once the panel is fully shown.
            SelreriaChain.rectTransform(gameObject).DOKill();
            StartCoroutine("AlarmCloseTimer");
        });
    }

    IEnumerator AlarmCloseTimer()
    {
        yield return new WaitForSeconds(PanelCloseTime);
        AlarmClose();
    }

    public void AlarmClose()
    {
        // Killing running tweens first stops a slide-in still in progress, for example after an
        // early click, from fighting the hide tween.
        SelreriaChain.rectTransform(gameObject).DOKill();
        if (MasterAgent.Instance.QuestQueue.Count > 0)
        {
            SelreriaChain.rectTransform(gameObject).DOAnchorPos(hideVector, 1.0f).OnComplete(() =>
            {
                // Init_QuestAlarm snaps the panel back to the hidden position before sliding the
                // next quest in.
                Init_QuestAlarm(MasterAgent.Instance.QuestQueue.Dequeue());
            });
        }
        else
        {
            SelreriaChain.rectTransform(gameObject).DOAnchorPos(hideVector, 1.0f);
        }
    }

    public void QuestClick()
    {
        // quest is set only by Init_QuestAlarm, so a click before any alarm has been shown has no
        // quest to read.
        if (quest.questMode.Equals("Single"))
        {
            PopupManager.Instance.PopupOpen(LobbyAction_Manager.SinglePopup, true);
        }
        else if (quest.questMode.Equals("VS"))
        {
            LobbyAction_Manager.MultiJoin("1vs1Game");
        }
        else if (quest.questMode.Equals("Bingo"))
        {
            LobbyAction_Manager.MultiJoin("MultiBingoGame");
        }
        else if (quest.questMode.Equals("RunAway") || quest.questMode.Equals("Runaway"))
        {
            LobbyAction_Manager.MultiJoin("RunAwayGame");
        }
        else if (quest.questMode.Equals("Quest"))
        {
            PopupManager.Instance.PopupOpen(SelreriaChain.FindChild(GameObject.Find("Popups"),"Top").FindChild("Quest_Popup").gameObject, true);
        }
        // The alarm closes after a click whatever the mode, including modes that match no branch.
        AlarmClose();
    }
}
