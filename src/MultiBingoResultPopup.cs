/*
 * Result screen after a multi bingo game, showing both players' characters, counted-up exp and
 * gold breakdowns, and an experience bar that fills toward the new total. The caller runs
 * SetLevelInfo with a ResultList and sets game_result before activating; OnEnable then wires the
 * two profile buttons, picks character animations and sounds from the result, and starts the
 * delayed bar fill and the breakdown counters. FixedUpdate moves the bar while isLevelAnimation is
 * set, first to the old level's maximum when a level was gained, and opens LevelUpPopup at the
 * end. Each counter is its own coroutine running from a public start field up to the matching
 * ResultList value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Service;

public class MultiBingoResultPopup : MonoBehaviour
{
    [HideInInspector]
    public GAME_RESULT game_result = GAME_RESULT.NONE;

    public Image UserResultBG_L;
    public Image UserResultBG_R;
    public GameObject WinEffect_L;
    public GameObject WinEffect_R;
    public GameObject WinStarPaticle_L;
    public GameObject WinStarPaticle_R;
    public SkeletonGraphic Skeleton_Graphic_L;
    public SkeletonGraphic Skeleton_Graphic_R;
    public Text UserNickname_L;
    public Text UserNickname_R;
    public Text BingoCount_L;
    public Text BingoCount_R;
    public Text Point_L;
    public Text Point_R;
    public Text Score_L;
    public Text Score_R;
    public GameObject ShowBingoPanel;
    public GameObject WinPanel_L;
    public GameObject WinPanel_R;
    public GameObject LosePanel_L;
    public GameObject LosePanel_R;
    public GameObject BingoPopup;
    public Button ProfileButton_L;
    public Button ProfileButton_R;

    //ResultList
    public Image MainResultBG;
    public Text TotalExp;
    public Text ExpWin;
    public Text ExpBingo;
    public Text ExpCharacter;
    public Text TotalGold;
    public Text GoldWin;
    public Text GoldBingo;
    public Text GoldCharacter;
    public LevelPrefab UserLevelPrefab;
    public Slider LevelSlider;
    public Text SliderLevelText;
    public Text RetryVitamin;

    //Rematch 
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
    public Sprite Yellow_BG;
    public Sprite Gray_BG;
    public Sprite Beige_BG;
    public Sprite REQ_Rematch_BG;
    public Sprite RES_Rematch_BG;
    public Button AgainButton;

    /// <summary>
    /// isLevelAnimation switches the bar filling on, isLevelUpAnimation marks the first phase that
    /// fills to the old level's maximum before wrapping, and isLevelUp remembers to open
    /// LevelUpPopup when filling ends.
    /// </summary>
    private bool isLevelAnimation = false;
    private bool isLevelUpAnimation = false;
    private bool isLevelUp = false;

    /// <summary>
    /// maxUserExp is the new level's bar maximum, prevMaxUserExp the old level's, targetExp where
    /// the fill stops, and userExp the new exp from SetLevelInfo that becomes targetExp.
    /// </summary>
    private long maxUserExp = 0;
    private long prevMaxUserExp = 0;
    private long targetExp = 0;
    private long userExp;

    private CHARACTER_ANIMATION MyAnimation;
    private CHARACTER_ANIMATION PlayerAnimation;

    private long playerUserId;

    /// <summary>
    /// Start values for the count-up texts; each counts from here up to the matching ResultList
    /// total, from 0 unless set before enabling.
    /// </summary>
    [HideInInspector]
    public long totalExp;
    [HideInInspector]
    public long winExp;
    [HideInInspector]
    public long characterExp;
    [HideInInspector]
    public long bingoExp;
    [HideInInspector]
    public long totalGold;
    [HideInInspector]
    public long winGold;
    [HideInInspector]
    public long characterGold;
    [HideInInspector]
    public long bingoGold;

    /// <summary>
    /// Set by SetLevelInfo and read by ShowCharacterAnimation 0.1 seconds after enable, so
    /// SetLevelInfo must run before activation.
    /// </summary>
    private ResultList data;

    private void OnEnable()
    {
        AgainButton.interactable = true;
        EXITButton.interactable = true;

        ProfileButton_L.onClick.RemoveAllListeners();
        ProfileButton_L.onClick.AddListener(() => { 
            if(UserInfo.userId > 0)
            {
                Helper.ProfileShow(UserInfo.userId);
            }            
        });

        // Captured at enable, so the right profile button opens the opponent known at that moment.
        playerUserId = PlayerInfo.userId;

        ProfileButton_R.onClick.RemoveAllListeners();
        ProfileButton_R.onClick.AddListener(() => {
            if (playerUserId > 0)
            {
                Helper.ProfileShow(playerUserId);                
            }

        });

        // userExp must already come from SetLevelInfo; the value is passed now but applied after a
        // 2 second delay.
        StartCoroutine(StartExpAnimationCo(userExp));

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
            // NONE plays no sound and keeps the animations chosen on an earlier enable.
            case GAME_RESULT.NONE:
                break;
        }


        StartCoroutine(ShowCharacterAnimation());
    }

    private IEnumerator WinSound()
    {
        MasterAgent.Instance.audioAgent.PlayAudio("gameResultWin", 1);
        yield return new WaitForSeconds(MasterAgent.Instance.audioAgent.SoundLength("gameResultWin"));
        MasterAgent.Instance.audioAgent.PlayAudio("win", 1);
    }

    private IEnumerator LoseSound()
    {
        MasterAgent.Instance.audioAgent.PlayAudio("gameResultLose", 1);
        yield return new WaitForSeconds(MasterAgent.Instance.audioAgent.SoundLength("gameResultLose"));
        MasterAgent.Instance.audioAgent.PlayAudio("lose", 1);
    }

    /// <summary>
    /// With a level-up the bar starts at the old exp out of the old level's maximum, otherwise at
    /// the old exp out of the new maximum. UserInfo.userExp still holds the pre-game exp here and
    /// is overwritten later by StartExpAnimationCo.
    /// </summary>
    public void SetLevelInfo(ResultList resultList)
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
            LevelSlider.value = UserInfo.userExp;
            prevMaxUserExp = resultList.prevMaxUserExp;
            maxUserExp = resultList.maxUserExp;
            SliderLevelText.text = string.Format("{0}/<color=#ffffff>{1}</color>", Helper.FormatComma<long>(UserInfo.userExp,0), Helper.FormatComma<long>(prevMaxUserExp,0));
        }
        else
        {
            UserLevelPrefab.SetLevel(resultList.userGrade, resultList.iconCount, true, true);
            LevelSlider.maxValue = resultList.maxUserExp;
            LevelSlider.value = UserInfo.userExp;
            maxUserExp = resultList.maxUserExp;
            SliderLevelText.text = string.Format("{0}/<color=#ffffff>{1}</color>", Helper.FormatComma<long>(UserInfo.userExp, 0), Helper.FormatComma<long>(maxUserExp,0));
        }
        userExp = resultList.userExp;      
    }

    /// <summary>
    /// Time.deltaTime inside FixedUpdate is the fixed step, so with the default 0.02 seconds each
    /// addition is (long)(0.02 * 150) = 3 exp.
    /// </summary>
    private void FixedUpdate()
    {
        if (isLevelAnimation)
        {
            if (isLevelUpAnimation)
            {
                LevelSlider.value += (long)(Time.deltaTime * 150);
                // When the bar reaches the old maximum it wraps to 0 out of the new maximum and
                // the first phase ends; later steps fill toward targetExp.
                if ((int)LevelSlider.value >= LevelSlider.maxValue)
                {
                    LevelSlider.value = 0;
                    LevelSlider.maxValue = maxUserExp;
                    UserLevelPrefab.SetLevel(true, true);
                    SliderLevelText.text = string.Format("0/<color=#ffffff>{0}</color>", Helper.FormatComma<long>(maxUserExp, 0));
                    isLevelUpAnimation = false;
                }
                else
                {
                    LevelSlider.value += (long)(Time.deltaTime * 150);
                    SliderLevelText.text = string.Format("{0}/<color=#ffffff>{1}</color>", Helper.FormatComma<int>((int)LevelSlider.value,0), Helper.FormatComma<long>(prevMaxUserExp,0));
                }
            }
            else if ((int)LevelSlider.value >= (int)targetExp)
            {
                SliderLevelText.text = string.Format("{0}/<color=#ffffff>{1}</color>", Helper.FormatComma<int>((int)targetExp, 0), Helper.FormatComma<long>(maxUserExp, 0));
                isLevelAnimation = false;

                if(isLevelUp)
                {
                    // The level-up popup opens only after the bar has finished filling.
                    LevelUpPopup.SetActive(true);
                }
            }
            else
            {
                LevelSlider.value += (long)(Time.deltaTime * 150);
                SliderLevelText.text = string.Format("{0}/<color=#ffffff>{1}</color>", Helper.FormatComma<int>((int)LevelSlider.value,0), Helper.FormatComma<long>(maxUserExp,0));
            }
        }
    }

    /// <summary>
    /// Counts up by 1 every 0.03 seconds, so 0 to 100 takes about 3 seconds; a start value already
    /// at or above the target shows the target at once.
    /// </summary>
    private IEnumerator TextAnimation(Text text, long currentValue, long targetValue)
    {        
        while (true)
        {
            if (currentValue >= targetValue)
            {
                text.text = Helper.FormatComma<long>(targetValue, 0);
                yield break;
            }
            else
            {
                currentValue += 1;
                text.text = Helper.FormatComma<long>(currentValue, 0);
                yield return new WaitForSeconds(0.03f);
            }
        }
    }

    /// <summary>
    /// Waits 2 seconds, then stores the new exp in UserInfo and lets FixedUpdate start filling the
    /// bar.
    /// </summary>
    private IEnumerator StartExpAnimationCo(long targetExp)
    {
        yield return new WaitForSeconds(2f);
        this.targetExp = targetExp;
        UserInfo.userExp = targetExp;
        isLevelAnimation = true;
    }

    public void ShowPopupBingo()
    {
        BingoPopup.SetActive(true);
    }

    private IEnumerator ShowCharacterAnimation()
    {
        // Short delay before the character animations and counters start, after OnEnable has
        // chosen the animations.
        yield return new WaitForSeconds(0.1f);

        Helper.CharacterAnimation(Skeleton_Graphic_L, MyAnimation, true);        
        Helper.PlayerCharacterAnimation(Skeleton_Graphic_R, PlayerAnimation, true);

        StartCoroutine(TextAnimation(TotalExp, totalExp, data.totalExp));
        StartCoroutine(TextAnimation(ExpCharacter, characterExp, data.expCharacter));
        StartCoroutine(TextAnimation(ExpWin, winExp, data.expWin));
        StartCoroutine(TextAnimation(ExpBingo, bingoExp, data.expBingo));

        StartCoroutine(TextAnimation(TotalGold, totalGold, data.totalGold));
        StartCoroutine(TextAnimation(GoldCharacter, characterGold, data.goldCharacter));
        StartCoroutine(TextAnimation(GoldWin, winGold, data.goldWin));
        StartCoroutine(TextAnimation(GoldBingo, bingoGold, data.goldBingo));
    }
}
