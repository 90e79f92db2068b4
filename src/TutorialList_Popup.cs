/*
 * Maps a tutorial-list button's title string to a TUTORIAL value and asks the lobby's
 * TutorialManager to show it. Only the 1vs1 and bingo entries are flagged as opened from the list.
 * That flag makes those tutorials close themselves instead of moving to another scene.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Com.Selreria.Game.Common;

public class TutorialList_Popup : MonoBehaviour
{
    private TutorialManager Tutorial_Manager;

    public ScrollRect Scroll;
    public Scrollbar ScrollBar;

    public GameObject ShadowImage;

    /// <summary>
    /// Finds the object named "LobbyManager" and follows its TuTorial_Manager to the
    /// TutorialManager component. ViewButton depends on this having run first.
    /// </summary>
    void Start()
    {
        Tutorial_Manager = GameObject.Find("LobbyManager").GetComponent<LobbyManager>().TuTorial_Manager.GetComponent<TutorialManager>();
    }

    /// <summary>
    /// Titles must match the case labels exactly, including case. Any other string keeps the
    /// defaults, SINGLE with isTutorialList false, so the single-game tutorial opens.
    /// </summary>
    public void ViewButton(string title)
    {
        TUTORIAL tutorial = TUTORIAL.SINGLE;
        bool isTutorialList = false;
        switch (title)
        {
            case "SingleGame":
                tutorial = TUTORIAL.SINGLE;
                break;
            case "1VS1Game":
                tutorial = TUTORIAL.VS;
                isTutorialList = true;
                break;
            case "BingoGame":
                tutorial = TUTORIAL.MULTIBINGO;
                isTutorialList = true;
                break;
            case "Ranking":
                tutorial = TUTORIAL.RANKING;
                break;
            case "Profile":
                tutorial = TUTORIAL.PROFILE;
                break;
            case "Character":
                tutorial = TUTORIAL.CHARACTER;
                break;
            case "Message":
                tutorial = TUTORIAL.MESSAGE;
                break;
            case "Friend":
                tutorial = TUTORIAL.FRIEND;
                break;
            case "Quest":
                tutorial = TUTORIAL.QUEST;
                break;
            case "Achievement":
                tutorial = TUTORIAL.ACHIEVEMENT;
                break;
            case "Runaway":
                tutorial = TUTORIAL.RUNAWAY;
                break;
        }

        Tutorial_Manager.ShowTutorial(tutorial, isTutorialList);
    }
}
