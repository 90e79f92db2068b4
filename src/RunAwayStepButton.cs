/*
 * Holds the UI references and state for one step button on the run-away board. The hidden fields
 * are set from outside, and clicking the button only plays the shared button sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;

public class RunAwayStepButton : MonoBehaviour {
    public RunAwayRoomManager RunAwayRoom_Manager;

    public Image StepImages;
    public Text StepText;
    public GameObject OpenLevelObject;
    public Text OpenLevelText;
    public GameObject OpenGradeObject;
    public Image OpenGradeImage;
    public Text OpenGradeText;
    public GameObject OpenStarObject;
    public Text OpenStarText;
    public Image EffectImage;


    [HideInInspector]
    public bool isPlayStep;
    [HideInInspector]
    public bool isNotStar;
    [HideInInspector]
    public bool isNotLevel;
    [HideInInspector]
    public int StepNum;
    [HideInInspector]
    public PopupManager Popup;
    [HideInInspector]
    public SingleStage stage;

    public void StepClick()
    {
        MasterAgent.Instance.ButtonSoundPlay();
    }
}
