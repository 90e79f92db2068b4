/*
 * Shows the result of a one-on-one match: score counters for both sides, counters for experience
 * and gold rewards, an experience bar that can roll over into a new level, result sounds and
 * character animations. The caller first passes the server result to SetLevelInfo and sets the
 * public score, reward and game_result fields, then enables the object. OnEnable starts coroutines
 * that run at the same time, and StartExpAnimationCo switches on the bar animation that
 * FixedUpdate then moves frame by frame. OnDisable zeroes the scores and reward start values so
 * the next showing starts from nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using DG.Tweening;
using I2.Loc;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class OneVsOneResultPopup : MonoBehaviour
{
    /// <summary>
    /// Fields ending in _L belong to the local user's side and fields ending in _R to the
    /// opponent's side, as OnEnable and the score coroutines use them.
    /// </summary>
    public Image UserResultBG_L, UserResultBG_R;
    public GameObject WinEffect_L, WinEffect_R;
    public GameObject WinStarPaticle_L, WinStarPaticle_R;
    public SkeletonGraphic Skeleton_Graphic_L, Skeleton_Graphic_R;
    public Text UserNickname_L, UserNickname_R;
    public Text Point_L, Point_R;
    public Text Score_L, Score_R;
    public Text Time_L, Time_R;
    public GameObject WinPanel_L, WinPanel_R;
    public GameObject LosePanel_L, LosePanel_R;
    public Button ProfileButton_L, ProfileButton_R;

    public Image MainResultBG;
    public Text TotalExp;
    public Text ExpWin;
    public Text ExpCharacter;
    public Text TotalGold;
    public Text GoldWin;
    public Text GoldCharacter;

    public LevelPrefab UserLevelPrefab;
    public Slider LevelSlider;
    public Text SliderLevelText;
    public Text RetryVitamin;
    public GameObject Rematch_Popup;
    public Image Pop_BG;
    public Text Pop_Text;
    public Image Pop_Number_Image;
    public Text Pop_RetryVitamin;
    public GameObject Pop_RES_ButtonPanel;
    public Button EXITButton;
    public GameObject DrawPanel;
    public GameObject LevelUpPopup;
    public Text LevelUpText;
    public Sprite Yellow_BG, Gray_BG, Beige_BG;
    public Sprite REQ_Rematch_BG, RES_Rematch_BG;
    public Button AgainButton;
    public LayoutElement layoutElement;
    public GameObject Combo_L, Combo_R;

    //당사자들 점수값
    [HideInInspector]
    public int myScore;
    /// <summary>
    /// Counted up on the right side by StartPointUp_R; the caller sets both scores before enabling
    /// the popup.
    /// </summary>
    [HideInInspector]
    public int playerScore;

    /// <summary>
    /// isLevelAnimation gates all of FixedUpdate, isLevelUpAnimation means the bar is still filling
    /// the finished level, and isLevelUp keeps the level-up popup pending until the bar stops.
    /// </summary>
    private bool isLevelAnimation = false;
    private bool isLevelUpAnimation = false;
    private bool isLevelUp = false;
    /// <summary>
    /// prevMaxUserExp is the bar maximum for the level just finished and maxUserExp for the current
    /// level; targetExp is where the bar stops, and userExp is the post-match value saved by
    /// SetLevelInfo.
    /// </summary>
    private long maxUserExp = 0;
    private long prevMaxUserExp = 0;
    private long targetExp = 0;
    private long userExp = 0;

    [HideInInspector]
    public long totalExp = 0;        //누적 경험치
    [HideInInspector]
    public long winExp = 0;          //승리 경험치
    [HideInInspector]
    public long characterExp = 0;    //캐릭터 경험치
    [HideInInspector]
    public long totalGold = 0;       //골드 총량
    [HideInInspector]
    public long winGold = 0;         //승리 골드
    [HideInInspector]
    public long characterGold = 0;   //캐릭터 골드

    /// <summary>
    /// Set only by SetLevelInfo and read by StartPointUp_L, so SetLevelInfo has to run before the
    /// popup is enabled.
    /// </summary>
    private UserTotalResult data;
    [HideInInspector]
    public GAME_RESULT game_result = GAME_RESULT.NONE;

    private CHARACTER_ANIMATION MyAnimation;
    private CHARACTER_ANIMATION PlayerAnimation;

    /// <summary>
    /// Copied from PlayerInfo in OnEnable, so the right profile button keeps opening the opponent
    /// shown at that moment.
    /// </summary>
    private long playerUserId;

    private void OnEnable()
    {
        AgainButton.interactable = true;
        EXITButton.interactable = true;

        // Listeners are cleared first so that enabling the popup again does not stack handlers and
        // open the profile more than once.
        ProfileButton_L.onClick.RemoveAllListeners();
        ProfileButton_L.onClick.AddListener(delegate
        {
            if (UserInfo.userId > 0)
            {
                Helper.ProfileShow(UserInfo.userId);
            }
        });

        playerUserId = PlayerInfo.userId;

        ProfileButton_R.onClick.RemoveAllListeners();
        ProfileButton_R.onClick.AddListener(delegate
        {
            if (playerUserId > 0)
            {
                Helper.ProfileShow(playerUserId);
            }
        });

        StartCoroutine(StartPointUp_L());
        StartCoroutine(StartPointUp_R());

        // Passes the userExp stored by SetLevelInfo; the bar itself starts moving only after that
        // coroutine's delay.
        StartCoroutine(StartExpAnimationCo(userExp));

        // A result outside WIN, LOSE and DRAW plays no sound and leaves both animation fields as
        // they were.
        switch (game_result)
        {
            case GAME_RESULT.WIN:
                StartCoroutine(WinSound());
                MyAnimation = CHARACTER_ANIMATION.win;
                PlayerAnimation = CHARACTER_ANIMATION.lost;
                break;
            case GAME_RESULT.LOSE:
                StartCoroutine(LoseSound());
                MyAnimation = CHARACTER_ANIMATION.lost;
                PlayerAnimation = CHARACTER_ANIMATION.win;
                break;
            case GAME_RESULT.DRAW:
                MyAnimation = CHARACTER_ANIMATION.idle;
                PlayerAnimation = CHARACTER_ANIMATION.idle;
                break;
            default:
                break;
        }
        // Runs after the switch so the coroutine uses the animations chosen above.
        StartCoroutine(ShowCharacterAnimation());
    }

    private void OnDisable()
    {
        myScore = 0;
        playerScore = 0;

        totalExp = 0; winExp = 0; characterExp = 0;
        totalGold = 0; winGold = 0; characterGold = 0;
    }

    /// <summary>
    /// Plays the result jingle, waits for its length, then plays the second clip.
    /// </summary>
    private IEnumerator WinSound()
    {
        MasterAgent.Instance.audioAgent.PlayAudio("gameResultWin", 1f);
        yield return new WaitForSeconds(MasterAgent.Instance.audioAgent.SoundLength("gameResultWin"));
        MasterAgent.Instance.audioAgent.PlayAudio("win", 1f);
    }

    private IEnumerator LoseSound()
    {
        MasterAgent.Instance.audioAgent.PlayAudio("gameResultLose", 1f);
        yield return new WaitForSeconds(MasterAgent.Instance.audioAgent.SoundLength("gameResultLose"));
        MasterAgent.Instance.audioAgent.PlayAudio("lose", 1f);
    }

    /// <summary>
    /// When the player levels up, the bar first shows the old experience against the finished
    /// level's maximum, and the level fields in UserInfo are updated at once. For example, with old
    /// exp 900, prevMaxUserExp 1000, maxUserExp 1500 and userExp 200, the bar fills to 1000, resets
    /// to 0 with maximum 1500, and climbs to 200.
    /// </summary>
    public void SetLevelInfo(UserTotalResult resultList)
    {
        data = resultList;

        isLevelUp = resultList.isLevelUp;
        isLevelUpAnimation = resultList.isLevelUp;
        if (resultList.isLevelUp)
        {
            UserLevelPrefab.SetLevel(true, true);
            UserInfo.userLevel = resultList.userLevel;
            UserInfo.userGrade = resultList.userGrade;
            UserInfo.iconCount = resultList.iconCount;

            LevelSlider.maxValue = resultList.prevMaxUserExp;
            // UserInfo.userExp still holds the pre-match value here; StartExpAnimationCo
            // overwrites it later.
            LevelSlider.value = UserInfo.userExp;

            prevMaxUserExp = resultList.prevMaxUserExp;
            maxUserExp = resultList.maxUserExp;

            SliderLevelText.text = $"{Helper.FormatComma(UserInfo.userExp)}/<color=#ffffff>{Helper.FormatComma(prevMaxUserExp)}</color>";

        }
        else
        {
            UserLevelPrefab.SetLevel(resultList.userGrade, resultList.iconCount, true, true);

            LevelSlider.maxValue = resultList.maxUserExp;
            LevelSlider.value = UserInfo.userExp;

            maxUserExp = resultList.maxUserExp;

            SliderLevelText.text = $"{Helper.FormatComma(UserInfo.userExp)}/<color=#ffffff>{Helper.FormatComma(maxUserExp)}</color>";
        }
        userExp = resultList.userExp;
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate is the fixed step, so with a 0.02 s step each increment is
    /// (long)(0.02 * 150) = 3.
    /// </summary>
    private void FixedUpdate()
    {
        if (isLevelAnimation)
        {
            if (isLevelUpAnimation)
            {
                LevelSlider.value += (long)(UnityEngine.Time.deltaTime * 150);
                // Once the finished level's maximum is reached, the bar restarts at 0 under the
                // new level's maximum, and the next call moves into the second phase.
                if ((int)LevelSlider.value >= LevelSlider.maxValue)
                {
                    LevelSlider.value = 0;
                    LevelSlider.maxValue = maxUserExp;
                    UserLevelPrefab.SetLevel(true, true);

                    SliderLevelText.text = $"0/<color=#ffffff>{Helper.FormatComma(maxUserExp)}</color>";

                    isLevelUpAnimation = false;
                }
                else
                {
                    LevelSlider.value += (long)(UnityEngine.Time.deltaTime * 150);
                    SliderLevelText.text = $"{Helper.FormatComma((int)LevelSlider.value)}/<color=#ffffff>{Helper.FormatComma(prevMaxUserExp)}</color>";
                    
                }
            }
            else
            {
                // In the second phase the bar stops at targetExp, shows the exact target and only
                // then opens the level-up popup.
                if ((int)LevelSlider.value >= (int)targetExp)
                {
                    SliderLevelText.text = $"{Helper.FormatComma((int)targetExp)}/<color=#ffffff>{Helper.FormatComma(maxUserExp)}</color>";
                    isLevelAnimation = false;

                    if (isLevelUp)
                    {
                        LevelUpPopup.SetActive(true);
                    }
                }
                else
                {
                    LevelSlider.value += (long)(UnityEngine.Time.deltaTime * 150);
                    SliderLevelText.text = $"{Helper.FormatComma((int)LevelSlider.value)}/<color=#ffffff>{Helper.FormatComma(maxUserExp)}</color>";
                    
                }
            }
        }
    }

    /// <summary>
    /// Waits 2 s before the bar starts; the parameter hides the field, so the field is written
    /// through this.
    /// </summary>
    private IEnumerator StartExpAnimationCo(long targetExp)
    {
        yield return new WaitForSeconds(2f);
        this.targetExp = targetExp;
        UserInfo.userExp = targetExp;
        isLevelAnimation = true;
    }

    /// <summary>
    /// Counts up by 1 every 0.03 s; when the start is already at or above the target, it writes the
    /// target at once. For example, 0 to 4 shows 1, 2, 3, 4 with a wait after each, then writes 4
    /// and ends.
    /// </summary>
    private IEnumerator TextAnimation(Text text, long currentValue, long targetValue)
    {
        while (true)
        {
            if (currentValue >= targetValue)
            {
                text.text = Helper.FormatComma(targetValue);
                break;
            }
            else
            {
                currentValue += 1;
                text.text = Helper.FormatComma(currentValue);
                yield return new WaitForSeconds(0.03f);
            }
        }
    }

    /// <summary>
    /// Shows every value from 0 to myScore inclusive, 0.15 s apart; on the pass after the last
    /// value it starts all six reward counters. For example, myScore 3 shows 0, 1, 2, 3, and at i =
    /// 4 the counters start.
    /// </summary>
    public IEnumerator StartPointUp_L()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; ; i++)
        {
            if (i > myScore)
            {
                StartCoroutine(TextAnimation(TotalExp, (long)totalExp, (long)data.totalExp));
                StartCoroutine(TextAnimation(ExpCharacter, (long)characterExp, (long)data.expCharacter));
                StartCoroutine(TextAnimation(ExpWin, (long)winExp, (long)data.expWin));
                StartCoroutine(TextAnimation(TotalGold, (long)totalGold, data.totalGold));
                StartCoroutine(TextAnimation(GoldCharacter, (long)characterGold, data.goldCharacter));
                StartCoroutine(TextAnimation(GoldWin, (long)winGold, data.goldWin));
                break;
            }
            else
            {
                Score_L.text = $"<color=#C30000FF>{i.ToString()}</color>/10";
                yield return new WaitForSeconds(0.15f);
            }
        }
    }

    /// <summary>
    /// With no opponent (userId 0) the right score is blanked and the coroutine ends. Otherwise it
    /// counts 0 to playerScore inclusive, 0.2 s apart, and starts no reward counters.
    /// </summary>
    public IEnumerator StartPointUp_R()
    {
        if (PlayerInfo.userId == 0)
        {
            Score_R.text = string.Empty;
            yield break;
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i <= playerScore; i++)
        {
            Score_R.text = $"<color=#C30000FF>{i.ToString()}</color>/10";
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// A short delay, then the left skeleton uses the user's character helper and the right
    /// skeleton the opponent's.
    /// </summary>
    private IEnumerator ShowCharacterAnimation()
    {
        yield return new WaitForSeconds(0.1f);

        Helper.CharacterAnimation(Skeleton_Graphic_L, MyAnimation, true);
        Helper.PlayerCharacterAnimation(Skeleton_Graphic_R, PlayerAnimation, true);
    }
}
