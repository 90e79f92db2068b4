/*
 * Runs the two-player bingo quiz scene, from the waiting room and matchmaking through the board,
 * the rematch countdown and the exits to the lobby or login. Start joins the game socket when
 * GameInfo already holds a room, and otherwise starts the idle timeout. Every socket or HTTP reply
 * is passed to GameService.Instance.ProcessRun. State is shared through the static GameInfo,
 * PlayerInfo and UserInfo objects, so the Init methods must run before a new match reuses those
 * fields. FixedUpdate counts the quiz time down and drives the chat cooldown. The MoveToLoginScene
 * coroutine is a restartable idle timeout that most button handlers stop or restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;

public class MultiBingoGameAgent : GameAgent
{
    /// <summary>
    /// Cached in Awake and used for audio, sockets and HTTP. It also hosts some coroutines, so
    /// those keep running on that object rather than on this one.
    /// </summary>
    private MasterAgent masterAgent;

    public Camera mainCamera;

    /// <summary>
    /// Only PLAY lets the quiz timer run and lets SelectCategory and SelectAnswer act. FixedUpdate
    /// switches it to RESULT when time runs out. This field is separate from GameInfo.GameState,
    /// which GameStateChage sets.
    /// </summary>
    public GAME_STATE GameState;

    public GameObject QuizPanel;

    public GameObject UserProfile_Left;
    public GameObject UserProfile_Right;
    public GameObject MyBingoPanel;
    public GameObject O_Object;
    public GameObject X_Object;
    public GameObject ChatPanel;
    public ChatPopup ChatPopup;
    public GameObject VS_and_BingoPanel;
    public GameObject VS_Image;
    public GameObject WaitingRoomPanel;
    public WaitRoomProfile waitRoomProfile;
    public GameObject ProfilePanel;
    public MultiBingoProfile Profile;
    public GameObject BingoPanel;
    /// <summary>
    /// Board cells. GetCategoryItem reads them with 1-based indices, while BingoNumberList holds
    /// 0-based indices into the same array.
    /// </summary>
    public CategoryItem[] CategoryList;
    /// <summary>
    /// Looked up by object name "Bingo_&lt;digits&gt;". SetPopupBingo pairs them by position with
    /// PopupBingoLineList.
    /// </summary>
    public GameObject[] BingoLineList;
    public GameObject MiniBingoPanel;
    public MiniCategoryItem[] MiniBingoCategoryList;
    public GameObject[] MiniBingoLineList;
    public Sprite Line_Blue;
    public Sprite Line_Red;
    public GameObject GameStartPanel;
    public GameObject GameSetPanel;
    public GameObject PopupBingoPanel;
    public CategoryItem[] PopupCategoryList;
    public GameObject[] PopupBingoLineList;

    /// <summary>
    /// Indexed by count: [0] on reset, by a user's line count, and by RetryCount from 5 down to 0,
    /// so it needs at least six sprites.
    /// </summary>
    public Sprite[] NumberSpriteList;

    public Sprite MyPencil_Sprite;
    public Sprite UserPencil_Sprite;

    /// <summary>
    /// Zero-based cell indices taken from the most recent completed lines. Star animations are
    /// started and stopped on these cells.
    /// </summary>
    private List<int> BingoNumberList = new List<int>();

    /// <summary>
    /// Cached by the Instance getter after the first lookup or creation.
    /// </summary>
    private static MultiBingoGameAgent instance = null;

    /// <summary>
    /// While true, FixedUpdate fills the chat cooldown image and steps through CoolTimeText.
    /// </summary>
    public bool IsChatCoolTime;
    /// <summary>
    /// Index of the next CoolTimer threshold. It wraps to 0 when the cooldown ends.
    /// </summary>
    private int CoolTimeIndex;

    /// <summary>
    /// Fill thresholds paired index-for-index with CoolTimeText. The fill grows by 0.3 per second,
    /// so from an empty fill they are crossed after about 1.1 s, 2.2 s and 3.3 s.
    /// </summary>
    private float[] CoolTimer = new float[] { 0.333f, 0.666f, 0.999f };
    private string[] CoolTimeText = new string[] { "2", "1", "0" };

    /// <summary>
    /// Set true only inside the REQ_Out reply in GotoWaitingRoom. InitGame resets it.
    /// </summary>
    public bool Is_GotoWaitingRoom;

    /// <summary>
    /// Rematch countdown value, shown as NumberSpriteList[RetryCount]. At a one-second repeat it
    /// shows 5 down to 0, then the next tick finds -1 and ends the countdown, about six seconds in
    /// all.
    /// </summary>
    private int RetryCount = 5;

    public Button Out_Button;

    public GameObject GoldTime;

    public GameObject RetryGold;
    public Text RetryGoldText;
    public Image RetryGoldImage;

    /// <summary>
    /// Finds the component in the scene on first use. If none exists, it creates a new GameObject
    /// with the component added, and that object has none of the inspector references set.
    /// </summary>
    public static MultiBingoGameAgent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(MultiBingoGameAgent)) as MultiBingoGameAgent;
            }

            if (instance == null)
            {
                GameObject container = new GameObject("BingoGameAgent");
                instance = container.AddComponent(typeof(MultiBingoGameAgent)) as MultiBingoGameAgent;
            }

            return instance;
        }
    }

    /// <summary>
    /// Runs before Start, so masterAgent is set when Start plays audio and sends the join.
    /// </summary>
    private void Awake()
    {
        masterAgent = MasterAgent.Instance;
    }

    /// <summary>
    /// Plays the enter sound and resets the waiting room, then either joins the invited room or
    /// starts the idle timeout.
    /// </summary>
    private void Start()
    {
        masterAgent.audioAgent.PlayAudio("enterRoom", 1);

        InitWaitingRoom();
        // Drops any pending delayed WaitRoomAllButtonON call, which would otherwise cancel
        // matching later.
        if (IsInvoking("WaitRoomAllButtonON"))
        {
            CancelInvoke("WaitRoomAllButtonON");
        }



        REQ_Join join;
        // All three values are needed to join. The join is flagged as an invite, and
        // GameInfo.IS_InviteUser records that for later handlers.
        if (!string.IsNullOrEmpty(GameInfo.roomId) &&
            !string.IsNullOrEmpty(GameInfo.gameSocketUrl) &&
            GameInfo.serverId > 0)
        {
            Debug.Log("씬전환 후 Awake 에서 조인 요청");

            join = new REQ_Join(GameInfo.serverId);
            join.gameType = GAME_TYPE.MultiBingo;
            join.isInvite = true;
            GameInfo.IS_InviteUser = true;

            MasterAgent.Instance.GameSocketSend(join, (string response) =>
            {
                GameService.Instance.ProcessRun(response);
            });
        }
        else
        {
            // With no room to join, the login timeout starts counting at once.
            StartMoveToLoginScene();
        }


    }

    /// <summary>
    /// Per physics step: the quiz countdown while playing, then the chat cooldown.
    /// </summary>
    private void FixedUpdate()
    {
        if (GameState == GAME_STATE.PLAY)
        {
            // The clock animation starts once the slider drops to 40 or below.
            // IsTimeOutAnimationPlay keeps it from restarting every step.
            if (QuizTimeSlider.value <= 40f && !IsTimeOutAnimationPlay)
            {
                ClockAndTimeBarAnimationON();
            }

            // When time is up, answers are locked and the state moves to RESULT. The return also
            // skips the chat cooldown for this step.
            if (QuizTimeSlider.value <= 0)
            {
                AllButtonInActive();
                ClockAndTimeBarAnimationOFF();
                GameState = GAME_STATE.RESULT;
                return;
            }
            else
            {
                // Subtracting Time.deltaTime means the slider value is measured in seconds.
                QuizTimeSlider.value -= Time.deltaTime;
            }
        }

        if (IsChatCoolTime)
        {
            ChatPopup.CoolTimeImage.fillAmount += Time.deltaTime * 0.3f;

            // Each crossed threshold shows the next label and advances the index. After the third
            // label the index reaches CoolTimer.Length, the cooldown stops and the popup's stop
            // coroutine runs.
            if (CoolTimer[CoolTimeIndex] < ChatPopup.CoolTimeImage.fillAmount)
            {
                ChatPopup.CoolTimeText.text = CoolTimeText[CoolTimeIndex];
                CoolTimeIndex++;
                if (CoolTimeIndex == CoolTimer.Length)
                {
                    CoolTimeIndex = 0;
                    IsChatCoolTime = false;
                    StartCoroutine(ChatPopup.StopCoolTime());
                }
            }
        }

    }

    /// <summary>
    /// Rebuilds the waiting room: the local profile on the left, an empty "?" opponent slot on the
    /// right, then a full InitGame before the panel is shown.
    /// </summary>
    public void InitWaitingRoom()
    {
        InitProfile();
        ShowNotice();

        waitRoomProfile.AllButtonON();
        waitRoomProfile.UserNickname_R.text = "?";
        waitRoomProfile.UserLevelPrefab_R.gameObject.SetActive(false);
        waitRoomProfile.Skeleton_Graphic_R.skeletonDataAsset = null;
        waitRoomProfile.Skeleton_Graphic_R.enabled = false;
        waitRoomProfile.NoUserImage.SetActive(true);
        // Clears the opponent button so it no longer opens the last opponent's profile.
        waitRoomProfile.ProfileButton_R.onClick.RemoveAllListeners();
        InitGame();
        Show_WaitingRoom();
    }

    /// <summary>
    /// Fills the left waiting-room slot from UserInfo. The button opens the local user's own
    /// profile.
    /// </summary>
    public void InitProfile()
    {
        waitRoomProfile.UserNickname_L.text = UserInfo.userNickname;
        waitRoomProfile.UserLevelPrefab_L.SetLevel(false);
        Helper.WaitingRoomCharacterSetting(waitRoomProfile.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);
        waitRoomProfile.ProfileButton_L.onClick.RemoveAllListeners();
        waitRoomProfile.ProfileButton_L.onClick.AddListener(() => { Helper.ProfileShow(UserInfo.userId); });
    }

    /// <summary>
    /// Clears every per-match field in GameInfo and resets the board, lines, popup board and result
    /// panel. A selectCategoryIndex of -1 marks that no cell is chosen.
    /// </summary>
    public void InitGame()
    {
        masterAgent.audioAgent.PlayAudio("gameRoom_bgm", 1);

        waitRoomProfile.FriendPopup.GetComponent<InviteFriendPopup>().ClosePopup(false);
        Is_GotoWaitingRoom = false;
        GameInfo.totalPlayTime = 0;
        GameInfo.retryCount = 0;
        GameInfo.categoryList.Clear();
        GameInfo.quizId = 0;
        GameInfo.quiz = string.Empty;
        GameInfo.quizIdList.Clear();
        GameInfo.exampleList.Clear();
        GameInfo.selectCategoryIndex = -1;
        GameInfo.bingoCount = 0;
        InActiveAllCategory();
        InitGameRoom();
        InitCategoryList();
        InitBingoLineList();
        InitPopupBingo();
        InitResultPanel();
        ClockAndTimeBarAnimationOFF();
    }

    /// <summary>
    /// Hides the game room and blanks both profile columns. The bingo texts go back to 0, using the
    /// same colour tags that SetBingoLineAndShowBingoCountPop later writes.
    /// </summary>
    public void InitGameRoom()
    {
        NoShow_GameRoom();
        Profile.UserId_L.text = string.Empty;
        Profile.UserId_R.text = string.Empty;
        Profile.UserNickname_L.text = string.Empty;
        Profile.UserNickname_R.text = string.Empty;
        Profile.UserLevelPrefab_L.gameObject.SetActive(false);
        Profile.UserLevelPrefab_R.gameObject.SetActive(false);
        Profile.UserGold_L.text = string.Empty;
        Profile.UserGold_R.text = string.Empty;
        Profile.Skeleton_Graphic_L.skeletonDataAsset = null;
        Profile.Skeleton_Graphic_L.enabled = false;
        Profile.Skeleton_Graphic_R.skeletonDataAsset = null;
        Profile.Skeleton_Graphic_R.enabled = false;
        Profile.BingoPop_L.SetActive(false);
        Profile.BingoPop_R.SetActive(false);
        Profile.BingoCountImage_L.sprite = NumberSpriteList[0];
        Profile.BingoCountImage_R.sprite = NumberSpriteList[0];
        Profile.BingoText_L.text = "<color=#0ae8ff>0</color> BINGO";
        Profile.BingoText_R.text = "<color=#ff7123>0</color> BINGO";
        VS_Image.SetActive(true);
        MiniBingoPanel.SetActive(false);
    }

    /// <summary>
    /// Fills the left game-room profile from UserInfo. The level is set with the bool-only SetLevel
    /// overload.
    /// </summary>
    public void SetMyProfile()
    {
        Profile.UserId_L.text = UserInfo.userId.ToString();
        Profile.UserNickname_L.text = UserInfo.userNickname;
        Profile.UserLevelPrefab_L.SetLevel(false);
        Profile.UserGold_L.text = Helper.FormatComma(UserInfo.userGold);
        Helper.GameRoomCharacterSetting(Profile.Skeleton_Graphic_L, UserInfo.userCharacter.characterName);
    }

    /// <summary>
    /// Fills the right profile from PlayerInfo. The grade and icon count go to the level prefab.
    /// </summary>
    public void SetPlayerProfile()
    {
        Profile.UserId_R.text = PlayerInfo.userId.ToString();
        Profile.UserNickname_R.text = PlayerInfo.userNickname;
        Profile.UserLevelPrefab_R.SetLevel(PlayerInfo.userGrade, PlayerInfo.iconCount);
        Profile.UserGold_R.text = Helper.FormatComma(PlayerInfo.userGold);
        if (Profile.Skeleton_Graphic_R != null || !string.IsNullOrEmpty(PlayerInfo.userCharacter.characterName))
        {
            Helper.GameRoomCharacterSetting(Profile.Skeleton_Graphic_R, PlayerInfo.userCharacter.characterName);
        }
    }

    /// <summary>
    /// Only turns the notice on. Nothing in this class turns it off.
    /// </summary>
    public void ShowNotice()
    {
        waitRoomProfile.NoticeObject.SetActive(true);
    }

    /// <summary>
    /// Prepares a match: sets the timer, enables the cells, stops the clock animation and fills
    /// both profiles.
    /// </summary>
    public void StartBingo()
    {
        SetQuizTimer();
        ActiveAllCategory();
        Debug.Log("타이머 애니메이션 끄기");
        ClockAndTimeBarAnimationOFF();
        SetMyProfile();
        SetPlayerProfile();
    }

    /// <summary>
    /// Waits 1.5 s, prepares the board and waits for the start animation. Only then does it show
    /// the room and set PLAY. The timer set in StartBingo does not count down until PLAY is set.
    /// </summary>
    public IEnumerator StartGame()
    {
        yield return new WaitForSeconds(1.5f);
        StartBingo();
        
        yield return masterAgent.StartCoroutine(GameStartPanel.GetComponent<GameStartPanel>().GameStartAnimation());
        
        ShowGameRoom();
        masterAgent.audioAgent.PlayAudio("gameRoom_bgm", 1);
        PlayBingo();
    }

    public void ShowGameRoom()
    {
        Show_GameRoom();
    }

    public void PlayBingo()
    {
        GameState = GAME_STATE.PLAY;
    }

    /// <summary>
    /// Resets the answer buttons to blue, active and white text before the new quiz text and
    /// shuffled answers appear.
    /// </summary>
    public void ShowQuiz()
    {
        AllButtonBlueSprite();
        AllButtonActive();
        AllButtonTextColorWhite();
        QuizText.text = GameInfo.quiz;
        ShuffleAnswerList();
        QuizPanel.SetActive(true);
    }

    /// <summary>
    /// Ignored unless PLAY. The cell index is the last character of the object name, so names must
    /// end in a single digit: "Category_7" gives 7. The button is disabled at once so a second tap
    /// cannot send again.
    /// </summary>
    public void SelectCategory(GameObject obj)
    {
        if (GameState != GAME_STATE.PLAY)
        {
            return;
        }

        CategoryItem selectCategory = obj.GetComponent<CategoryItem>();
        selectCategory.CategoryButton.interactable = false;
        REQ_MultiBingoQuiz req = new REQ_MultiBingoQuiz();
        int index = int.Parse(obj.name.Substring(obj.name.Length - 1, 1));
        GameInfo.selectCategoryIndex = index;
        req.categoryIndex = index;
        // The request carries the quiz ids already collected, and marks a retry when the cell's
        // gold panel is showing.
        req.quizIds = GameInfo.GetQuizIdList();
        req.category = selectCategory.Category;
        if(selectCategory.GoldPanel.activeInHierarchy)
        {
            req.isRetry = true;
        }
        else
        {
            req.isRetry = false;
        }
        masterAgent.GameSocketSend(req, (string res) =>
        {
            GameService.Instance.ProcessRun(res);
        });
    }

    /// <summary>
    /// Needs both GameState PLAY and GameInfo.IS_Playing. The answer number is the tag's last
    /// character, so "Answer3" gives 3. All buttons are locked before sending, so only one answer
    /// goes out.
    /// </summary>
    public void SelectAnswer(GameObject obj)
    {
        if (GameState != GAME_STATE.PLAY
            || !GameInfo.IS_Playing)
        {
            return;
        }

        AllButtonInActive();

        string tag = obj.tag;
        int index = int.Parse(tag.Substring(tag.Length - 1, 1));
        // Yellow sprite and dark text mark the chosen answer until ShowQuiz resets the buttons.
        obj.GetComponent<Image>().sprite = YellowButtonSprite;
        obj.GetComponentInChildren<Text>().color = new Color(0.15f, 0.25f, 0.35f);
        REQ_MultiBingoAnswer req = new REQ_MultiBingoAnswer();
        req.categoryIndex = GameInfo.selectCategoryIndex;
        req.quizId = GameInfo.quizId;
        req.answer = index;
        masterAgent.GameSocketSend(req, (string res) =>
        {
            GameService.Instance.ProcessRun(res);
        });
    }

    /// <summary>
    /// Makes every board cell clickable. Show_GameRoom and StartBingo call it.
    /// </summary>
    public void ActiveAllCategory()
    {
        for (int i = 0; i < CategoryList.Length; i++)
        {
            CategoryList[i].CategoryButton.interactable = true;
        }
    }

    /// <summary>
    /// Locks every board cell. InitGame calls it before the board is reset.
    /// </summary>
    public void InActiveAllCategory()
    {
        for (int i = 0; i < CategoryList.Length; i++)
        {
            CategoryList[i].CategoryButton.interactable = false;
        }
    }

    /// <summary>
    /// Returns each board cell to green, empty and unowned, and clears the mini board's backgrounds
    /// and markers.
    /// </summary>
    public void InitCategoryList()
    {
        for (int i = 0; i < CategoryList.Length; i++)
        {
            CategoryList[i].RightUserId = 0;
            CategoryList[i].CategoryButton.interactable = false;
            CategoryList[i].CategoryBG.sprite = CategoryList[i].Green_Btn;
            CategoryList[i].CategoryText.text = string.Empty;
            CategoryList[i].CategoryIcon.gameObject.SetActive(false);
            CategoryList[i].O_Object_L.SetActive(false);
            CategoryList[i].O_Object_R.SetActive(false);
            CategoryList[i].CoverPanel.SetActive(false);
            CategoryList[i].UserNicknameText.text = string.Empty;
            CategoryList[i].GoldPanel.SetActive(false);
            CategoryList[i].GoldText.text = string.Empty;
            CategoryList[i].EffectPanel.SetActive(false);
        }

        for (int i = 0; i < MiniBingoCategoryList.Length; i++)
        {
            MiniBingoCategoryList[i].CategoryBG.sprite = MiniBingoCategoryList[i].Green_Btn;
            MiniBingoCategoryList[i].O_Object_L.SetActive(false);
            MiniBingoCategoryList[i].O_Object_R.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every full-size and mini line.
    /// </summary>
    public void InitBingoLineList()
    {
        for (int i = 0; i < BingoLineList.Length; i++)
        {
            BingoLineList[i].SetActive(false);
        }

        for (int i = 0; i < MiniBingoLineList.Length; i++)
        {
            MiniBingoLineList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Takes a 1-based index and clamps it into range: 0 or below gives the first cell, and with
    /// nine cells 12 gives CategoryList[8].
    /// </summary>
    public CategoryItem GetCategoryItem(int idx)
    {
        if (idx <= 1)
        {
            idx = 1;
        }
        else if (idx > CategoryList.Length)
        {
            idx = CategoryList.Length;
        }
        return CategoryList[idx - 1];
    }

    /// <summary>
    /// Same clamped 1-based lookup as GetCategoryItem, but on the mini board.
    /// </summary>
    public MiniCategoryItem GetMiniCategoryItem(int idx)
    {
        if (idx <= 1)
        {
            idx = 1;
        }
        else if (idx > MiniBingoCategoryList.Length)
        {
            idx = MiniBingoCategoryList.Length;
        }
        return MiniBingoCategoryList[idx - 1];
    }

    /// <summary>
    /// Matches "Bingo_" plus the digits against object names, so "159" finds "Bingo_159". Returns
    /// null when no name matches.
    /// </summary>
    public GameObject GetBingoLine(string num)
    {
        string s = "Bingo_" + num;
        for (int i = 0; i < BingoLineList.Length; i++)
        {
            if (BingoLineList[i].name == s)
            {
                return BingoLineList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same name lookup as GetBingoLine, but on the mini board's lines.
    /// </summary>
    public GameObject GetMiniBingoLine(string num)
    {
        string s = "Bingo_" + num;
        for (int i = 0; i < MiniBingoLineList.Length; i++)
        {
            if (MiniBingoLineList[i].name == s)
            {
                return MiniBingoLineList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Copies the board into the popup board cell by cell. PopupCategoryList must be no longer than
    /// CategoryList.
    /// </summary>
    public void SetPopupBingo()
    {
        for (int i = 0; i < PopupCategoryList.Length; i++)
        {
            CategoryItem popupCategory = PopupCategoryList[i];
            CategoryItem bingoCategory = CategoryList[i];

            popupCategory.CategoryIcon.sprite = bingoCategory.CategoryIcon.sprite;
            popupCategory.CategoryIcon.gameObject.SetActive(true);
            popupCategory.CategoryText.text = bingoCategory.CategoryText.text;
            popupCategory.CategoryBG.sprite = bingoCategory.CategoryBG.sprite;
            popupCategory.O_Object_L.SetActive(bingoCategory.O_Object_L.activeInHierarchy);
            popupCategory.O_Object_R.SetActive(bingoCategory.O_Object_R.activeInHierarchy);

            // The background follows the markers rather than the copied sprite: a left marker
            // gives blue, a right marker gives orange, and no marker gives green.
            if (bingoCategory.O_Object_L.activeInHierarchy)
            {
                popupCategory.CategoryBG.sprite = bingoCategory.Blue_Btn;
            }
            else if(bingoCategory.O_Object_R.activeInHierarchy)
            {
                popupCategory.CategoryBG.sprite = bingoCategory.Orange_Btn;
            }
            else
            {
                popupCategory.CategoryBG.sprite = bingoCategory.Green_Btn;
            }
        }

        // Lines are copied by position, including their blue or red sprite. Hidden lines stay
        // hidden.
        for (int i = 0; i < PopupBingoLineList.Length; i++)
        {
            if(BingoLineList[i].activeInHierarchy)
            {
                PopupBingoLineList[i].GetComponent<Image>().sprite = BingoLineList[i].GetComponent<Image>().sprite;
                PopupBingoLineList[i].SetActive(true);
            }
            else
            {
                PopupBingoLineList[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears the popup board to blue, empty cells with no markers or lines.
    /// </summary>
    public void InitPopupBingo()
    {
        for (int i = 0; i < PopupCategoryList.Length; i++)
        {
            CategoryItem popupCategory = PopupCategoryList[i];

            popupCategory.CategoryIcon.gameObject.SetActive(true);
            popupCategory.CategoryText.text = string.Empty;
            popupCategory.CategoryBG.sprite = popupCategory.Blue_Btn;
            popupCategory.O_Object_L.SetActive(false);
            popupCategory.O_Object_R.SetActive(false);
        }

        for (int i = 0; i < PopupBingoLineList.Length; i++)
        {
            PopupBingoLineList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides the result popup and blanks every field, effect and panel in it, so the next result
    /// starts from nothing.
    /// </summary>
    public void InitResultPanel()
    {
        ResultPopup.SetActive(false);

        MultiBingoResultPopup mbrp = ResultPopup.GetComponent<MultiBingoResultPopup>();

        mbrp.UserResultBG_L.sprite = mbrp.Yellow_BG;
        mbrp.UserResultBG_R.sprite = mbrp.Yellow_BG;

        mbrp.WinStarPaticle_L.SetActive(false);
        mbrp.WinStarPaticle_R.SetActive(false);

        mbrp.Skeleton_Graphic_L.skeletonDataAsset = null;
        mbrp.Skeleton_Graphic_L.enabled = false;
        mbrp.Skeleton_Graphic_R.skeletonDataAsset = null;
        mbrp.Skeleton_Graphic_R.enabled = false;

        mbrp.UserNickname_L.text = string.Empty;
        mbrp.UserNickname_R.text = string.Empty;
        mbrp.BingoCount_L.text = string.Empty;
        mbrp.BingoCount_R.text = string.Empty;
        mbrp.Point_L.text = string.Empty;
        mbrp.Point_R.text = string.Empty;
        mbrp.Score_L.text = string.Empty;
        mbrp.Score_R.text = string.Empty;
        mbrp.TotalExp.text = string.Empty;
        mbrp.TotalGold.text = string.Empty;
        mbrp.ExpBingo.text = string.Empty;
        mbrp.GoldBingo.text = string.Empty;
        mbrp.ExpWin.text = string.Empty;
        mbrp.ExpCharacter.text = string.Empty;
        mbrp.GoldWin.text = string.Empty;
        mbrp.GoldCharacter.text = string.Empty;

        mbrp.UserLevelPrefab.gameObject.SetActive(false);

        // Both slider bounds go to 0 until new result data sets them.
        mbrp.LevelSlider.minValue = 0;
        mbrp.LevelSlider.maxValue = 0;
        mbrp.SliderLevelText.text = string.Empty;

        mbrp.RetryVitamin.text = string.Empty;

        mbrp.WinPanel_L.SetActive(false);
        mbrp.WinPanel_R.SetActive(false);

        mbrp.WinEffect_L.SetActive(false);
        mbrp.WinEffect_R.SetActive(false);

        mbrp.LosePanel_L.SetActive(false);
        mbrp.LosePanel_R.SetActive(false);

        mbrp.DrawPanel.SetActive(false);

        mbrp.Pop_RES_ButtonPanel.SetActive(false);
        mbrp.Rematch_Popup.SetActive(false);
        mbrp.LevelUpPopup.SetActive(false);
    }

    /// <summary>
    /// Asks the opponent for a rematch. If PlayerInfo.userId is 0, no opponent is known, so the
    /// button is re-enabled and a notice shows instead.
    /// </summary>
    public void Request_Rematch()
    {
        StopMoveToLoginScene();

        ResultPopup.GetComponent<MultiBingoResultPopup>().AgainButton.interactable = false;

        if (PlayerInfo.userId == 0)
        {
            ResultPopup.GetComponent<MultiBingoResultPopup>().AgainButton.interactable = true;
            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("retry.notFoundUser"), 2);
        }
        else
        {
            MultiBingoResultPopup mbrp = ResultPopup.GetComponent<MultiBingoResultPopup>();

            mbrp.Pop_BG.sprite = mbrp.REQ_Rematch_BG;
            mbrp.Pop_Text.text = string.Format(ScriptLocalization.Get("rematch.request"), PlayerInfo.userNickname);
            mbrp.Pop_RES_ButtonPanel.SetActive(false);
            mbrp.Rematch_Popup.SetActive(true);

            // In the request layout the countdown digit sits lower, at y -40. Response_Rematch
            // places it at y 9.
            SelreriaChain.rectTransform(mbrp.Pop_Number_Image).localPosition = new Vector3(0f, -40f, 0f);

            RetryCount = 5;

            // Cancelling first makes sure only one repeating countdown runs.
            CancelInvoke("NumberAnimation");
            InvokeRepeating("NumberAnimation", 0f, 1f);

            REQ_Again req = new REQ_Again();
            req.retryType = RETRY_TYPE.REQ;
            req.gameType = Helper.GetGameType();
            masterAgent.GameSocketSend(req, (string res) =>
            {
                GameService.Instance.ProcessRun(res);
            });
        }
    }

    /// <summary>
    /// Accepts a rematch. It stops the countdown and the idle timeout, then sends an OK retry.
    /// </summary>
    public void RematchPop_Again()
    {
        CancelInvoke("NumberAnimation");
        StopMoveToLoginScene();
        REQ_Again req = new REQ_Again();
        req.retryType = RETRY_TYPE.OK;
        req.gameType = Helper.GetGameType();
        masterAgent.GameSocketSend(req, (string res) =>
        {
            GameService.Instance.ProcessRun(res);
        });
    }

    /// <summary>
    /// Only hides the rematch popup. The countdown and any timeout are left running.
    /// </summary>
    public void RematchPop_Close()
    {
        ResultPopup.GetComponent<MultiBingoResultPopup>().Rematch_Popup.SetActive(false);
    }

    /// <summary>
    /// Called once per second by InvokeRepeating. It shows the current digit, then decrements.
    /// </summary>
    public void NumberAnimation()
    {
        // Reached on the tick after 0 is shown. It resets the counter, stops repeating, closes the
        // popup and restarts the idle timeout.
        if (RetryCount < 0)
        {
            RetryCount = 5;
            CancelInvoke("NumberAnimation");
            ResultPopup.GetComponent<MultiBingoResultPopup>().Rematch_Popup.SetActive(false);
            StartMoveToLoginScene();
            return;
        }
        ResultPopup.GetComponent<MultiBingoResultPopup>().Pop_Number_Image.sprite = NumberSpriteList[RetryCount];
        RetryCount--;
    }

    /// <summary>
    /// Declines the rematch. It restarts the idle timeout, sends CANCEL, stops the countdown and
    /// hides the popup.
    /// </summary>
    public void Cancel_Rematch()
    {
        StartMoveToLoginScene();

        REQ_Again req = new REQ_Again();
        req.retryType = RETRY_TYPE.CANCEL;
        req.gameType = Helper.GetGameType();
        masterAgent.GameSocketSend(req, (string res) =>
        {
            GameService.Instance.ProcessRun(res);
        });
        CancelInvoke("NumberAnimation");
        ResultPopup.GetComponent<MultiBingoResultPopup>().Rematch_Popup.SetActive(false);

    }

    /// <summary>
    /// Shown to the user receiving a rematch request: the accept buttons and the retry cost as "-"
    /// plus GameInfo.retryVitamin. The string StopCoroutine matches the string-started timeout.
    /// </summary>
    public void Response_Rematch()
    {
        StopCoroutine("MoveToLoginScene");
        MultiBingoResultPopup mbrp = ResultPopup.GetComponent<MultiBingoResultPopup>();

        mbrp.Pop_BG.sprite = mbrp.RES_Rematch_BG;
        mbrp.Pop_Text.text = string.Format(ScriptLocalization.Get("rematch.response"), PlayerInfo.userNickname);
        mbrp.Pop_RetryVitamin.text = "-" + GameInfo.retryVitamin;
        mbrp.Pop_RES_ButtonPanel.SetActive(true);
        mbrp.Rematch_Popup.SetActive(true);

        SelreriaChain.rectTransform(mbrp.Pop_Number_Image).localPosition = new Vector3(0.0f, 9.0f, 0.0f);


        // Same six-second countdown as in Request_Rematch.
        RetryCount = 5;

        CancelInvoke("NumberAnimation");
        InvokeRepeating("NumberAnimation", 0f, 1f);
    }

    /// <summary>
    /// Hides every game-room panel and popup, then shows the waiting room with the cancel button
    /// hidden.
    /// </summary>
    public void Show_WaitingRoom()
    {
        ProfilePanel.SetActive(false);
        VS_and_BingoPanel.SetActive(false);
        BingoPanel.SetActive(false);

        QuizPanel.SetActive(false);
        ResultPopup.SetActive(false);
        O_Object.SetActive(false);
        X_Object.SetActive(false);
        PopupBingoPanel.SetActive(false);

        GameSetPanel.SetActive(false);
        GameStartPanel.SetActive(false);
        waitRoomProfile.CancelButton.SetActive(false);

        WaitingRoomPanel.SetActive(true);
    }

    /// <summary>
    /// Swaps the waiting room for the profile, VS and board panels, and enables the cells.
    /// </summary>
    public void Show_GameRoom()
    {
        WaitingRoomPanel.SetActive(false);

        ProfilePanel.SetActive(true);
        VS_and_BingoPanel.SetActive(true);
        BingoPanel.SetActive(true);

        ActiveAllCategory();
    }

    /// <summary>
    /// Hides only the three game-room panels and leaves the waiting room as it is.
    /// </summary>
    public void NoShow_GameRoom()
    {
        ProfilePanel.SetActive(false);
        VS_and_BingoPanel.SetActive(false);
        BingoPanel.SetActive(false);
    }

    /// <summary>
    /// Checks the vitamin balance over HTTP before going back to the waiting room. The path holds
    /// the user id and the enum name, e.g. "gameVitaminCheck/1234/MultiBingo". The exit button is
    /// disabled while the request runs, and only the OK branches re-enable it.
    /// </summary>
    public void GotoWaitingRoom()
    {
        StopMoveToLoginScene();

        MultiBingoResultPopup resultPopup = ResultPopup.GetComponent<MultiBingoResultPopup>();

        resultPopup.EXITButton.interactable = false;

        string url = string.Format("gameVitaminCheck/{0}/{1}", UserInfo.userId, GAME_TYPE.MultiBingo.ToString());

        masterAgent.HttpGetSend<RES_GameVitaminCheck>(url, (RES_GameVitaminCheck res, int code) =>
        {
            if (code == 200)
            {
                if (res.result == "OK")
                {
                    masterAgent.VitaminCheck();

                    // With an open socket the server is told the user left, and the reply is
                    // processed there. Without one, the waiting room is rebuilt here.
                    if (masterAgent.IS_GameSocket())
                    {
                        masterAgent.GameSocketSend(new REQ_Out(), (string res2) =>
                        {
                            Is_GotoWaitingRoom = true;
                            resultPopup.EXITButton.interactable = true;
                            GameService.Instance.ProcessRun(res2);
                        });
                    }
                    else
                    {
                        GameInfo.IS_Waiting = true;
                        resultPopup.EXITButton.interactable = true;
                        InitWaitingRoom();
                    }
                }
                else if (res.result == "NOT_ENOUGH_VITAMIN")
                {
                    // Both answers leave the room. Yes also sets isGoVitaminShop; with no socket
                    // both go straight to the lobby after clearing PlayerInfo.
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO,
                    () =>
                    {
                        masterAgent.isGoVitaminShop = true;
                        if (masterAgent.IS_GameSocket())
                        {
                            masterAgent.GameSocketSend(new REQ_Out(), (string res2) =>
                            {
                                GameService.Instance.ProcessRun(res2);
                            });

                        }
                        else
                        {
                            PlayerInfo.Clear();
                            masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby"));
                        }

                    },
                    () =>
                    {
                        if (masterAgent.IS_GameSocket())
                        {
                            masterAgent.GameSocketSend(new REQ_Out(), (string res2) =>
                            {
                                GameService.Instance.ProcessRun(res2);
                            });

                        }
                        else
                        {
                            PlayerInfo.Clear();
                            masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby"));
                        }

                    });
                }
            }
        });
    }

    /// <summary>
    /// Starts random matching: stops the idle timeout, sets GameInfo.IS_Waiting false, shows the
    /// searching state and starts the request coroutine.
    /// </summary>
    public void StartButton_WaitingRoom()
    {
        StopMoveToLoginScene();

        Helper.FireBaseEvent("multiBingoGame_StartButton");

        GameInfo.IS_Waiting = false;

        waitRoomProfile.StartButton_ON.SetActive(false);
        waitRoomProfile.StartButton_OFF.SetActive(true);
        waitRoomProfile.InviteButton_OFF.SetActive(true);
        waitRoomProfile.SearchingImage.SetActive(true);

        StartCoroutine(RequestMatching());
    }

    /// <summary>
    /// Waits 1.5 s, then replaces any pending timers: a 60 s matching timeout and the cancel button
    /// after 5 s. Both are set before the POST, so they run whatever the reply.
    /// </summary>
    public IEnumerator RequestMatching()
    {
        yield return new WaitForSeconds(1.5f);

        if (IsInvoking("WaitForMatching"))
        {
            CancelInvoke("WaitForMatching");
        }

        if (IsInvoking("ShowCancelButton"))
        {
            CancelInvoke("ShowCancelButton");
        }

        Invoke("WaitForMatching", 60);
        Invoke("ShowCancelButton", 5);

        REQ_RequestMatching req = new REQ_RequestMatching();
        req.gameType = GAME_TYPE.MultiBingo;

        masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", req, (RES_RequestMatching res, int code) =>
        {
            if (code == 200)
            {
                if (res.result == "OK")
                {
                    MasterAgent.Instance.VitaminCheck();
                }
                else if (res.result == "NOT_ENOUGH_VITAMIN")
                {
                    // Same yes/no exit as in GotoWaitingRoom, except the scene move runs on this
                    // object rather than on masterAgent.
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGoShop"), false, POPUP_TYPE.YES_NO,
                    () =>
                    {
                        masterAgent.isGoVitaminShop = true;
                        if (masterAgent.IS_GameSocket())
                        {
                            masterAgent.GameSocketSend(new REQ_Out(), (string res2) =>
                            {
                                GameService.Instance.ProcessRun(res2);
                            });

                        }
                        else
                        {
                            PlayerInfo.Clear();
                            StartCoroutine(Helper.GoToMoveScene("Lobby"));
                        }

                    },
                    () =>
                    {
                        if (masterAgent.IS_GameSocket())
                        {
                            masterAgent.GameSocketSend(new REQ_Out(), (string res2) =>
                            {
                                GameService.Instance.ProcessRun(res2);
                            });

                        }
                        else
                        {
                            PlayerInfo.Clear();
                            StartCoroutine(Helper.GoToMoveScene("Lobby"));
                        }

                    });
                }
                else if (res.result == "NOT_FOUND_USER")
                {
                    // An unknown user shows a notice and resets the waiting room.
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("friend.nicknameCheck"), 2);
                    Fail_Matching_WaitingRoom();
                }
            }
        });
    }

    /// <summary>
    /// Re-enables and shows the cancel button, since Cancel_Matching_WaitingRoom disables it when
    /// pressed.
    /// </summary>
    public void ShowCancelButton()
    {
        waitRoomProfile.CancelButton.GetComponent<Button>().interactable = true;
        waitRoomProfile.CancelButton.SetActive(true);
    }

    /// <summary>
    /// Returns the waiting room to idle: stops the 60 s timeout, restarts the idle timeout, sets
    /// IS_Waiting and restores the start and invite buttons.
    /// </summary>
    public void Fail_Matching_WaitingRoom()
    {
        if (IsInvoking("WaitForMatching"))
        {
            CancelInvoke("WaitForMatching");
        }

        StartMoveToLoginScene();

        GameInfo.IS_Waiting = true;
        waitRoomProfile.StartButton_ON.GetComponent<Button>().interactable = true;
        waitRoomProfile.StartButton_ON.SetActive(true);
        waitRoomProfile.StartButton_OFF.SetActive(false);
        waitRoomProfile.InviteButton_ON.SetActive(true);
        waitRoomProfile.InviteButton_OFF.SetActive(false);
        waitRoomProfile.SearchingImage.SetActive(false);
        waitRoomProfile.CancelButton.SetActive(false);
    }

    /// <summary>
    /// Shows that an opponent was found: the empty-slot and searching images go and the VS icon
    /// appears.
    /// </summary>
    public void Success_Matching_WaitingRoom()
    {
        waitRoomProfile.NoUserImage.SetActive(false);
        waitRoomProfile.SearchingImage.SetActive(false);
        waitRoomProfile.VS_Icon.SetActive(true);
    }

    /// <summary>
    /// Locks the start button and shows the inviting animation while an invite is pending.
    /// </summary>
    public void InvitingStartButton()
    {
        waitRoomProfile.StartButton_ON.SetActive(false);
        waitRoomProfile.StartButton_OFF.SetActive(true);
        waitRoomProfile.Question.SetActive(false);
        waitRoomProfile.InvitingAnimation.SetActive(true);
    }

    /// <summary>
    /// Reverses InvitingStartButton.
    /// </summary>
    public void InvitingEndStartButton()
    {
        waitRoomProfile.StartButton_ON.SetActive(true);
        waitRoomProfile.StartButton_OFF.SetActive(false);
        waitRoomProfile.Question.SetActive(true);
        waitRoomProfile.InvitingAnimation.SetActive(false);
    }

    /// <summary>
    /// The pressed button may be null, as WaitRoomAllButtonON passes. The socket is closed before
    /// the cancel POST, and room info is cleared only on an OK or NOT_FOUND_USER reply to a CANCEL
    /// request.
    /// </summary>
    public void Cancel_Matching_WaitingRoom(GameObject obj)
    {
        if (obj != null)
        {
            obj.GetComponent<Button>().interactable = false;
        }

        masterAgent.GameSocketClose();

        REQ_RequestMatching req = new REQ_RequestMatching();

        req.gameType = GAME_TYPE.MultiBingo;
        req.requestType = "CANCEL";

        masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", req, (RES_RequestMatching res, int code) =>
        {
            if (code == 200 && res.requestType.Equals("CANCEL"))
            {
                if (res.result == "OK" || res.result == "NOT_FOUND_USER")
                {
                    GameInfo.roomId = string.Empty;
                    GameInfo.gameSocketUrl = string.Empty;
                    Fail_Matching_WaitingRoom();
                }
            }
        });
    }

    /// <summary>
    /// Each character of a line name is a 1-based cell digit, stored 0-based: "159" adds 0, 4 and
    /// 8. Duplicates are skipped, so a cell shared by two lines animates once. A non-digit makes
    /// int.Parse throw a FormatException.
    /// </summary>
    private void GetBingoCategoryNumber(string name)
    {
        char[] nameCharArray = name.ToCharArray();

        for (int i = 0; i < nameCharArray.Length; i++)
        {
            int num = int.Parse(nameCharArray[i].ToString()) - 1;
            if (!BingoNumberList.Contains(num))
            {
                BingoNumberList.Add(num);
            }
        }
    }

    /// <summary>
    /// Rebuilds both bingo counts from the update. Entries with status NONE are skipped, BINGO_POP
    /// lines are drawn in the owner's colour, and BREAK lines are hidden. With isResult set, counts
    /// are not incremented and lines are not shown.
    /// </summary>
    public void SetBingoLineAndShowBingoCountPop(List<BingoInfo> userList, bool isResult = false)
    {
        GameInfo.bingoCount = 0;
        PlayerInfo.bingoCount = 0;

        // The old stars must stop before BingoNumberList is cleared, because
        // StopCategoryStarAnimation reads that list.
        if (!isResult)
        {
            StopCategoryStarAnimation();
        }
        
        BingoNumberList.Clear();

        for (int i = 0; i < userList.Count; i++)
        {
            if (userList[i].bingoStatus == BINGO_STATUS.NONE)
            {
                continue;
            }

            for (int j = 0; j < userList[i].bingoList.Count; j++)
            {
                string bingoNumString = userList[i].bingoList[j];
                GameObject line = GetBingoLine(bingoNumString);
                GameObject miniline = GetMiniBingoLine(bingoNumString);
                if (userList[i].bingoStatus == BINGO_STATUS.BINGO_POP)
                {
                    // The local user's lines are blue and the opponent's red, on both boards.
                    if (userList[i].userId == UserInfo.userId)
                    {
                        line.GetComponent<Image>().sprite = Line_Blue;
                        miniline.GetComponent<Image>().sprite = Line_Blue;
                    }
                    else
                    {
                        line.GetComponent<Image>().sprite = Line_Red;
                        miniline.GetComponent<Image>().sprite = Line_Red;
                    }

                    Vector2 size = new Vector2();

                    // The name's part after '_' picks the length, so "Bingo_159" gives "159".
                    // Diagonals are drawn longer, 740 against 555.
                    string[] str = line.name.Split('_');

                    switch (str[1])
                    {
                        //대각선빙고일경우 
                        case "159":
                        case "357":
                            size = new Vector2(25, 740);
                            break;
                        //일반 빙고
                        default:
                            size = new Vector2(25, 555);
                            break;
                    }

                    if (!isResult)
                    {
                        // The line starts at height 0 and grows to full size over 0.5 s.
                        SelreriaChain.rectTransform(line).sizeDelta = new Vector2(25, 0);
                        line.SetActive(true);
                        SelreriaChain.rectTransform(line).DOSizeDelta(size, 0.5f);
                        miniline.SetActive(true);
                        GetBingoCategoryNumber(bingoNumString);
                        if (userList[i].userId == UserInfo.userId)
                        {
                            // The count sprite shows how many lines this entry holds: two lines
                            // give NumberSpriteList[2]. Turning the pop off then on restarts it
                            // even if it was already showing.
                            Profile.BingoCountImage_L.sprite = NumberSpriteList[userList[i].bingoList.Count];
                            Profile.BingoPop_L.SetActive(false);
                            Profile.BingoPop_L.SetActive(true);

                            MasterAgent.Instance.audioAgent.PlayAudio("bingo", 1);
                            // Incremented once per line, so the text shows the running total for
                            // all entries in this update.
                            GameInfo.bingoCount++;
                            Profile.BingoText_L.text = "<color=#0ae8ff>" + GameInfo.bingoCount.ToString() + "</color> BINGO";
                        }
                        else
                        {
                            Profile.BingoCountImage_R.sprite = NumberSpriteList[userList[i].bingoList.Count];
                            Profile.BingoPop_R.SetActive(false);
                            Profile.BingoPop_R.SetActive(true);

                            MasterAgent.Instance.audioAgent.PlayAudio("bingo", 1);
                            PlayerInfo.bingoCount++;
                            Profile.BingoText_R.text = "<color=#ff7123>" + PlayerInfo.bingoCount.ToString() + "</color> BINGO";
                        }

                    }
                }
                else if (userList[i].bingoStatus == BINGO_STATUS.BREAK)
                {
                    line.SetActive(false);
                    miniline.SetActive(false);
                    if (userList[i].userId == UserInfo.userId)
                    {
                        // Counts never go below zero. A break with a count of 0 leaves it at 0.
                        GameInfo.bingoCount--;
                        if(GameInfo.bingoCount <= 0)
                        {
                            GameInfo.bingoCount = 0;
                        }
                        Profile.BingoText_L.text = "<color=#0ae8ff>" + GameInfo.bingoCount.ToString() + "</color> BINGO";
                    }
                    else
                    {
                        PlayerInfo.bingoCount--;
                        if (PlayerInfo.bingoCount <= 0)
                        {
                            PlayerInfo.bingoCount = 0;
                        }
                        Profile.BingoText_R.text = "<color=#ff7123>" + PlayerInfo.bingoCount.ToString() + "</color> BINGO";
                    }
                }
            }   
            // Runs after each non-NONE entry, on all the cells gathered so far.
            if(!isResult)
            {
                PlayCategoryStarAnimation();
            }
        }
    }

    /// <summary>
    /// Starts the star effect on each cell in BingoNumberList. The indices are 0-based, from
    /// GetBingoCategoryNumber.
    /// </summary>
    private void PlayCategoryStarAnimation()
    {
        foreach(var item in BingoNumberList)
        {
            CategoryList[item].StartStarAnimation();
        }
    }

    /// <summary>
    /// Stops the star effect on the same cells.
    /// </summary>
    private void StopCategoryStarAnimation()
    {
        foreach (var item in BingoNumberList)
        {
            CategoryList[item].StopAnimation();
        }
    }

    /// <summary>
    /// Invoked 60 s after a matching request. It shows the timeout notice and cancels matching.
    /// Unlike Cancel_Matching_WaitingRoom, it neither closes the socket nor clears room info.
    /// </summary>
    public void WaitForMatching()
    {
        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOutMatching"), 2);
        REQ_RequestMatching req = new REQ_RequestMatching();

        req.gameType = GAME_TYPE.MultiBingo;
        req.requestType = "CANCEL";

        masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", req, (RES_RequestMatching res, int code) =>
        {
            if (code == 200 && res.requestType.Equals("CANCEL"))
            {
                if (res.result == "OK" || res.result == "NOT_FOUND_USER")
                {
                    Fail_Matching_WaitingRoom();
                }
            }
        });
    }

    /// <summary>
    /// Ignored while a game socket is open. Otherwise the invite popup is created under the object
    /// named "UI".
    /// </summary>
    public void InviteRequest(RES_InviteSend res)
    {
        if (masterAgent.IS_GameSocket())
        {
            return;
        }

        GameObject go = Helper.PrefabLoad("Prefabs/Popup/Invite_Popup", GameObject.Find("UI"));
        go.name = "Invite_Popup";
        go.GetComponent<InvitePopup>().InitInvitePopup(res);
    }

    /// <summary>
    /// Creates the run-away popup under "UI" and passes the response on.
    /// </summary>
    public void RunAwayPopup(RES_RunAwayPopup res)
    {
        GameObject go = Helper.PrefabLoad("Prefabs/Popup/RunAwayMessagePopup", GameObject.Find("UI"));
        go.name = "RunAwayTurnPopup";
        go.GetComponent<RunAwayTurnPopup>().RunAwayTurn_Popup(res);
    }

    /// <summary>
    /// Cancels matching without a pressed button, then re-enables all waiting-room buttons.
    /// </summary>
    public void WaitRoomAllButtonON()
    {
        Cancel_Matching_WaitingRoom(null);
        waitRoomProfile.AllButtonON();
    }

    /// <summary>
    /// Sets GameInfo.GameState, not this class's GameState. END and WAIT unlock the waiting-room
    /// buttons, PLAY locks them, and other states change nothing.
    /// </summary>
    public void GameStateChage(GAME_STATE state)
    {
        GameInfo.GameState = state;

        if (state == GAME_STATE.END || state == GAME_STATE.WAIT)
        {
            waitRoomProfile.AllButtonON();
        }
        else if (state == GAME_STATE.PLAY)
        {
            waitRoomProfile.AllButtonOFF();
        }
    }

    /// <summary>
    /// Stops the idle timeout. During play a confirmation is shown first, and closing it restarts
    /// the timeout.
    /// </summary>
    public void LobbyButtonWithPopup()
    {
        StopMoveToLoginScene();
        if (GameInfo.IS_Playing)
        {
            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("room.out"), true, POPUP_TYPE.OK_CLOSE,
                () =>
                {
                    Out_Button.interactable = false;
                    GoLobby();
                },
                () =>
                {
                    StartMoveToLoginScene();
                });
        }
        else
        {
            Out_Button.interactable = false;
            GoLobby();
        }
    }

    /// <summary>
    /// Leaves through the socket if one is open. Otherwise it cancels matching over HTTP, adding
    /// any invited friend ids, and on OK or NOT_FOUND_USER clears room info and moves to the lobby.
    /// </summary>
    private void GoLobby()
    {
        GameInfo.IS_CurtainAnimationTime = false;

        if (masterAgent.IS_GameSocket())
        {
            masterAgent.GameSocketSend(new REQ_Out(), (string res) =>
            {
                GameService.Instance.ProcessRun(res);
            });
        }
        else
        {
            REQ_RequestMatching req = new REQ_RequestMatching();

            req.gameType = GAME_TYPE.MultiBingo;
            req.requestType = "CANCEL";

            if (GameInfo.InvitingFriendIdList.Count > 0)
            {
                req.inviteUserId = GameInfo.InvitingFriendIdList;
            }

            masterAgent.HttpPostSend<RES_RequestMatching>("requestMatching", req, (RES_RequestMatching res, int code) =>
            {
                if (code == 200 && res.requestType.Equals("CANCEL"))
                {
                    if (res.result == "OK" || res.result == "NOT_FOUND_USER")
                    {
                        GameInfo.roomId = string.Empty;
                        GameInfo.gameSocketUrl = string.Empty;
                        MasterAgent.Instance.audioAgent.PlayAudio("outRoom", 1);
                        masterAgent.StartCoroutine(Helper.GoToMoveScene("Lobby"));
                    }
                }
            });
        }
    }

    /// <summary>
    /// Stops any running timeout before starting a new one, so only one runs. The string form lets
    /// StopCoroutine("MoveToLoginScene") find it.
    /// </summary>
    public void StartMoveToLoginScene()
    {
        Debug.Log("====================> 코루틴 시작 <=====================");
        StopCoroutine("MoveToLoginScene");
        StartCoroutine("MoveToLoginScene");

    }

    public void StopMoveToLoginScene()
    {
        Debug.Log("====================> 코루틴 정지 <=====================");
        StopCoroutine("MoveToLoginScene");
    }

    /// <summary>
    /// After Helper.QUIZ_WAIT_TIME seconds, and only if the game type is still MultiBingo, shows a
    /// popup whose OK closes the socket, clears the room and moves to the login scene.
    /// </summary>
    public IEnumerator MoveToLoginScene()
    {
        yield return new WaitForSeconds(Helper.QUIZ_WAIT_TIME);
        Debug.Log("====================> 코루틴 실행 <=====================");
        if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
        {
            PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.timeOverSignIn"), true, POPUP_TYPE.OK_ONLY,
            () =>
            {
                masterAgent.GameSocketClose();
                GameInfo.roomId = string.Empty;
                GameInfo.gameSocketUrl = string.Empty;
                GameInfo.IS_Playing = false;
                StartCoroutine(Helper.GoToMoveScene("Login"));
            });
        }
    }

    /// <summary>
    /// Kills earlier tweens and restores full alpha, so repeated calls restart cleanly. The "-"
    /// amount fades to 0.3 over 2 s after a 0.3 s delay.
    /// </summary>
    public void ShowAnimationRetryGold(long chip)
    {
        RetryGoldImage.DOKill();
        RetryGoldText.DOKill();

        RetryGoldImage.DOFade(1.0f, 0f);
        RetryGoldText.DOFade(1.0f, 0f);

        RetryGoldText.text = "-" + Helper.FormatComma(chip);

        RetryGold.SetActive(true);

        RetryGoldImage.DOFade(0.3f, 2f).SetDelay(0.3f);
        RetryGoldText.DOFade(0.3f, 2f).SetDelay(0.3f);

        // Moves up to (0, 70) over 1 s, then hides and resets to (0, 20) for the next call. The
        // object hides at 1 s, before the 2.3 s fade finishes.
        SelreriaChain.rectTransform(RetryGold).DOAnchorPos(new Vector2(0, 70), 1f).OnComplete(() =>
        {
            RetryGold.SetActive(false);
            SelreriaChain.rectTransform(RetryGold).localPosition = new Vector2(0, 20);
        }); ;
    }

}
