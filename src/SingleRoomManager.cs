/*
 * Scene component for the single-player quiz room. In Awake it hands every serialized UI reference
 * to the SingleGameAgent singleton; its public methods are button handlers. Picking an answer
 * recolors the pressed button and sends the answer index to the agent. The lobby, report and
 * setting handlers delegate to PopupManager and Helper.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;
using Spine.Unity;
using I2.Loc;
using DG.Tweening;
using BestHTTP;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using UnityEngine.EventSystems;

public class SingleRoomManager : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake from SingleGameAgent.Instance; SelectExample and the lobby popup callback
    /// both call through it.
    /// </summary>
    SingleGameAgent gameAgent;
    public Camera mainCamera;
    public Slider StarPointSlider;
    public Text StarPointText;
    public Transform[] StarPointTransformList;
    public LevelPrefab UserLevelPrefab;
    public Text UserNameText;
    public SkeletonGraphic Skeleton_Graphic;
    public Button ProfileCover;
    public TakeCount TakeCounts;
    public Text QuizText;
    public GameObject[] ExampleList;
    public QuizCategory QuizCategory;
    public Slider QuizTimeSlider;
    public Image QuizTimeSliderFillImage;
    public GameObject Clock_Object;
    public GameObject Start_Object;
    public GameObject O_Object;
    public GameObject X_Object;
    public Sprite BlueButtonSprite;
    public Sprite YellowButtonSprite;
    public GameObject ResultPopup;
    public GameObject GameStartPanel;
    public GameObject GameSetPanel;
    public GameObject Combo;
    public ScoreBoard ScoreBoard;

    //=============================================================//
    void Awake()
    {
        // Common.
        gameAgent = SingleGameAgent.Instance;
        // Every serialized field of this component is copied onto the agent here.
        // YellowButtonSprite is also read locally by SelectExample.
        gameAgent.mainCamera = mainCamera;

        gameAgent.ProfileCover = ProfileCover;
        gameAgent.TakeCounts = TakeCounts;

        gameAgent.QuizText = QuizText;
        gameAgent.ExampleList = ExampleList;
        gameAgent.QuizCategory = QuizCategory;
        gameAgent.QuizTimeSlider = QuizTimeSlider;
        gameAgent.QuizTimeSliderFillImage = QuizTimeSliderFillImage;
        gameAgent.Clock_Object = Clock_Object;
        gameAgent.Start_Object = Start_Object;
        gameAgent.BlueButtonSprite = BlueButtonSprite;
        gameAgent.YellowButtonSprite = YellowButtonSprite;
        gameAgent.ResultPopup = ResultPopup;

        gameAgent.StarPointSlider = StarPointSlider;
        gameAgent.StarPointText = StarPointText;
        gameAgent.StarPointTransformList = StarPointTransformList;
        gameAgent.UserLevelPrefab = UserLevelPrefab;
        gameAgent.UserNameText = UserNameText;
        gameAgent.Skeleton_Graphic = Skeleton_Graphic;
        gameAgent.O_Object = O_Object;
        gameAgent.X_Object = X_Object;
        gameAgent.GameSetPanel = GameSetPanel;
        gameAgent.GameStartPanel = GameStartPanel;
        gameAgent.Combo = Combo;
        gameAgent.ScoreBoard = ScoreBoard;
    }

    public void SelectExample(GameObject obj)
    {
        string tag = obj.tag;
        // Takes the tag's final character as the answer index, so a tag ending in "2" gives
        // selectIndex 2. Only one digit is read, so the range is 0 to 9. A non-digit final
        // character throws FormatException, and an empty tag throws ArgumentOutOfRangeException.
        int selectIndex = int.Parse(tag.Substring(tag.Length - 1, 1));
        // The pressed button turns yellow with dark text before the answer request is sent.
        obj.GetComponent<Image>().sprite = YellowButtonSprite;
        obj.GetComponentInChildren<Text>().color = new Color(0.15f, 0.25f, 0.35f);
        gameAgent.RequestSingleGameAnswer(selectIndex);
    }

    // Lobby Button.
    public void LobbyButton()
    {
        // The popup text comes from the localization key "room.out". Its delegate clears
        // Helper.isNextStage first and then asks the agent to load the lobby.
        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("room.out"),3,true,POPUP_TYPE.OK_CLOSE, delegate { Helper.isNextStage = false; gameAgent.LoadLobby(); });
    }

    public void QuizReport(Button button)
    {
        // Forwards the clicked Button unchanged to Helper.RequestQuizReport.
        Helper.RequestQuizReport(button);
    }

    public void SettingPopupON()
    {
        // The parent comes from GameObject.Find, which returns null when no active object named UI
        // exists.
        Helper.PrefabLoad("Prefabs/Popup/Setting_Popup", GameObject.Find("UI"), false);
    }
}
