/*
 * Binds an evaluation quiz scene to the EvaluateGameAgent singleton. Awake copies the Inspector
 * references into the agent, and the public methods are button targets that update the clicked
 * button and forward to the agent.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class EvaluateRoomManager : MonoBehaviour {
    private EvaluateGameAgent gameAgent;

    public GAME_STATE GameState;
    public Text UserLevelText;
    public Text UserNameText;
    public SkeletonGraphic Skeleton_Graphic;
    public Button ProfileCover;
    public TakeCount TakeCounts;
    public Text QuizText;
    public GameObject[] ExampleList;

    public Slider QuizTimeSlider;
    public Image QuizTimeSliderFillImage;
    public GameObject Clock_Object;
    public QuizCategory QuizCategory;
    public Sprite BlueButtonSprite;
    public Sprite YellowButtonSprite;

    public GameObject GameStartPanel;
    public GameObject ReportQuizPopup;
    public GameObject Skip_Button_OFF;

    private void Awake()
    {
        gameAgent = EvaluateGameAgent.Instance;

        gameAgent.ProfileCover = ProfileCover;
        gameAgent.TakeCounts = TakeCounts;

        gameAgent.QuizText = QuizText;
        gameAgent.ExampleList = ExampleList;
        gameAgent.QuizCategory = QuizCategory;

        gameAgent.QuizTimeSlider = QuizTimeSlider;
        gameAgent.QuizTimeSliderFillImage = QuizTimeSliderFillImage;
        gameAgent.Clock_Object = Clock_Object;
        gameAgent.BlueButtonSprite = BlueButtonSprite;
        gameAgent.YellowButtonSprite = YellowButtonSprite;

        gameAgent.ReportQuizPopup = ReportQuizPopup;
        gameAgent.UserLevelText = UserLevelText;
        gameAgent.UserNameText = UserNameText;

        gameAgent.Skeleton_Graphic = Skeleton_Graphic;

        gameAgent.GameStartPanel = GameStartPanel;

        gameAgent.Skip_Button_OFF = Skip_Button_OFF;
    }

    public void SelectExample(GameObject obj)
    {
        string value = obj.tag;
        // The answer number is the last character of the button's tag, so a tag ending in 3 gives
        // 3. A tag not ending in a digit throws FormatException, and an empty tag makes Substring
        // throw.
        int userAnswer = int.Parse(value.Substring(value.Length-1,1));

        // The chosen button turns yellow with dark text before the agent is told. Nothing in this
        // method resets the other buttons.
        obj.GetComponent<Image>().sprite = YellowButtonSprite;
        obj.GetComponentInChildren<Text>().color = new Color(0.15f, 0.25f, 0.35f);

        gameAgent.SelectAnswer(userAnswer);
    }

    //퀴즈 스킵
    public void SkipQuiz_Button()
    {
        // The off-state skip button is shown before the next quiz is requested.
        gameAgent.Skip_Button_OFF.SetActive(true);
        gameAgent.RequestNextQuiz();
    }

    //평가 중지
    public void StopEvaluate()
    {
        gameAgent.StopEvaluateQuiz();
    }

    public void SettingPopupON()
    {
        // The popup is loaded under the object named UI. GameObject.Find returns null when no
        // active object has that name.
        Helper.PrefabLoad("Prefabs/Popup/Setting_Popup", GameObject.Find("UI"), false);
    }
}
