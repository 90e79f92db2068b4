/*
 * Holds one GameObject per tutorial and activates the one matching a TUTORIAL value. The chosen
 * tutorial's own OnEnable then starts it. Awake deactivates every object in TuTorialList so none
 * starts on scene load.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using Com.Selreria.Game.Common;

public class TutorialManager : MonoBehaviour
{
    public GameObject[] TuTorialList;

    public GameObject Tuto_Message;
    public GameObject Tuto_MultiBingo;
    public GameObject Tuto_SingleGame;
    public GameObject Tuto_Quest;
    public GameObject Tuto_Character;
    public GameObject Tuto_Friend;
    public GameObject Tuto_Profile;
    public GameObject Tuto_1vs1Game;
    public GameObject Tuto_Ranking;
    public GameObject Tuto_Achievement;
    public GameObject Tuto_Runaway;

    /// <summary>
    /// Only objects placed in TuTorialList are hidden here. The individually assigned Tuto_ fields
    /// are not touched unless they are also in that array.
    /// </summary>
    void Awake()
    {
        foreach (GameObject obj in TuTorialList)
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// isTutorialList defaults to false, so callers that omit it get each tutorial's scene-changing
    /// ending. A TUTORIAL value with no case activates nothing.
    /// </summary>
    public void ShowTutorial(TUTORIAL title, bool isTutorialList = false)
    {
        switch (title)
        {
            case TUTORIAL.MESSAGE:
                Tuto_Message.SetActive(true);
                break;
            case TUTORIAL.MULTIBINGO:
                // The flag is set before SetActive so it is already in place when the tutorial
                // runs. It is read when that tutorial ends or is skipped.
                Tuto_MultiBingo.GetComponent<Tutorial_MultiGame>().IsTutorialList = isTutorialList;
                Tuto_MultiBingo.SetActive(true);
                break;
            case TUTORIAL.SINGLE:
                Tuto_SingleGame.SetActive(true);
                break;
            case TUTORIAL.QUEST:
                Tuto_Quest.SetActive(true);
                break;
            case TUTORIAL.CHARACTER:
                Tuto_Character.SetActive(true);
                break;
            case TUTORIAL.FRIEND:
                Tuto_Friend.SetActive(true);
                break;
            case TUTORIAL.PROFILE:
                Tuto_Profile.SetActive(true);
                break;
            case TUTORIAL.VS:
                Tuto_1vs1Game.GetComponent<Tutorial_1vs1Game>().IsTutorialList = isTutorialList;
                Tuto_1vs1Game.SetActive(true);
                break;
            case TUTORIAL.RANKING:
                Tuto_Ranking.SetActive(true);
                break;
            case TUTORIAL.ACHIEVEMENT:
                Tuto_Achievement.SetActive(true);
                break;
            case TUTORIAL.RUNAWAY:
                Tuto_Runaway.SetActive(true);
                break;
        }
    }
}
