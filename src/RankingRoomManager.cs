/*
 * Hands this scene's UI objects to the RankingGameAgent singleton and relays button presses to it.
 * Awake copies each inspector field into the agent. After that, answer picks, lobby exits,
 * retries, quiz reports and the settings popup are all forwarded to the agent or to Helper. The
 * one piece of local UI work is recolouring the chosen answer button.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RankingRoomManager : MonoBehaviour
{
    private RankingGameAgent gameAgent;

    public Camera mainCamera;

    public LevelPrefab UserLevelPrefab;

    public Text UserNameText;

    public SkeletonGraphic Skeleton_Graphic;

    public Button ProfileCover;

    public TakeCount TakeCounts;

    public Text QuizText;

    public GameObject[] ExampleList;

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

    public Text TimeSecText;

    private void Awake()
    {
        gameAgent = RankingGameAgent.Instance;
        gameAgent.mainCamera = mainCamera;
        gameAgent.ProfileCover = this.ProfileCover;
        gameAgent.TakeCounts = TakeCounts;
        gameAgent.QuizText = QuizText;
        gameAgent.ExampleList = ExampleList;
        gameAgent.QuizTimeSlider = QuizTimeSlider;
        gameAgent.QuizTimeSliderFillImage = QuizTimeSliderFillImage;
        gameAgent.Clock_Object = Clock_Object;
        gameAgent.Start_Object = Start_Object;
        gameAgent.BlueButtonSprite = BlueButtonSprite;
        gameAgent.YellowButtonSprite = YellowButtonSprite;
        gameAgent.ResultPopup = ResultPopup;
        gameAgent.UserLevelPrefab = UserLevelPrefab;
        gameAgent.UserNameText = UserNameText;
        gameAgent.Skeleton_Graphic = Skeleton_Graphic;
        gameAgent.O_Object = O_Object;
        gameAgent.X_Object = X_Object;
        gameAgent.GameStartPanel = GameStartPanel;
        gameAgent.GameSetPanel = GameSetPanel;
        gameAgent.TimeSecText = TimeSecText;
    }

    /// <summary>
    /// The choice number comes from the last character of the button's tag. For example, a tag
    /// ending in "3" gives selectNum 3. int.Parse throws if that character is not a digit. The
    /// button turns yellow with dark text before the answer request goes out.
    /// </summary>
    public void SelectExample(GameObject obj)
    {
        string tag = obj.tag;
        int selectNum = int.Parse(tag.Substring(tag.Length - 1, 1));

        obj.GetComponent<Image>().sprite = YellowButtonSprite;
        obj.GetComponentInChildren<Text>().color = new Color(0.15f, 0.25f, 0.35f);

        gameAgent.RequestRankingGameAnswer(selectNum);
    }

    public void LobbyButton(GameObject obj)
    {
        // Opens a localized confirm popup. Isn't.NextStage is cleared and the lobby loads only
        // from its OK callback.
        PopupManager.Instance.CustomPopupOpen(I2.Loc.ScriptLocalization.Get("room.out"), 3, true, POPUP_TYPE.OK_CLOSE, () =>
        {
            Helper.isNextStage = false;
            gameAgent.LoadLobby();
        });
    }
    public void ExitButton(GameObject obj)
    {
        // Leaves without confirmation, stopping the agent's pending login-scene move first. A
        // non-null obj is made non-interactable so it can't be pressed again.
        gameAgent.StopMoveToLoginScene();
        if (obj != null)
        {
            obj.GetComponent<Button>().interactable = false;
        }
        Helper.isNextStage = false;
        gameAgent.LoadLobby();
    }

    public void QuizReport(Button button)
    {
        Helper.RequestQuizReport(button);
    }

    public void SettingPopupON()
    {
        // The prefab is parented under the object named "UI", which is looked up by name on every
        // call.
        Helper.PrefabLoad("Prefabs/Popup/Setting_Popup", GameObject.Find("UI"));
    }

    public void RetryButton(GameObject obj)
    {
        // The pending login-scene move is stopped before the agent handles the retry with the
        // pressed object.
        gameAgent.StopMoveToLoginScene();
        gameAgent.Retry(obj);
    }
}
