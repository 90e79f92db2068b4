using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

/**
 * 로비 홈 화면 : 유저 정보(닉네임, 레벨, 골드, 젬, 비타민, 비타민 타이머), 새 소식 표시, 자원 상점 바로가기, 퀘스트 알림.
 * 다른 스크립트가 로비의 팝업들을 찾아갈 때도 씁니다. (PopupManager.Lobby)
 */
public class LobbyManager : MonoBehaviour
{
    private MasterAgent Master;
    public PopupManager Popup;

    //USER INFO
    public Text NicknameText;
    public Text LevelText;
    public LevelPrefab Level_Prefab;
    public Text GoldText;
    public Text GemText;
    public Text VitaminText;

    //VITAMIN TIMER (MasterAgent.VitaminTimerCheck 에서 갱신)
    public GameObject VitaminTimerObject;
    public Text VitaminTimerText;
    public Text VitaminColonText;

    //NEW 표시 (MenuUI 순서)
    public GameObject[] NewObject;

    //QUIZ LAB
    public GameObject QuizLabButton_OFF;
    public NotEnoughPointPrefab QuizLab_NotEnoughPointPrefab;

    //POPUPS
    public TutorialManager TuTorial_Manager;
    public CharacterPopup Character_Popup;
    public FriendPopup Friend_Popup;
    public ShopPopup Shop_Popup;
    public GameObject RunAwayLobby_Popup;
    public GameObject RunAwayMessage_Popup;
    public QuestAlarm Quest_Alarm;

    //EFFECTS
    public Sprite[] CharacterSprites;           // male, female, Dino-Ryan, Singer-Ryan, Ryan, Doctor-Ryan
    public GameObject[] EffectParticles;        // Gem, Gold, Vitamin, QuizPoint
    public GameObject PlusTextObject;
    public Transform[] PlusTextPosition;        // Gem, Gold, Vitamin, QuizPoint

    [HideInInspector]
    public List<Achievement> AchievementList = new List<Achievement>();
    [HideInInspector]
    public Coroutine QuestAlramCoroutine;

    private void Awake()
    {
        Master = MasterAgent.Instance;
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }
    }

    void Start()
    {
        UserInfoShow();
        GetUserInfoRefresh();
    }

    // 서버에서 유저 정보를 받아와 로비에 표시
    public void GetUserInfoRefresh()
    {
        Master.HttpGetSend<RES_Lobby>("lobby/" + UserInfo.userId, (res, code) => {
            if (code.Equals(200) && res.userId.Equals(UserInfo.userId))
            {
                UserInfo.userLevel = res.userLevel;
                UserInfo.userGrade = res.userGrade;
                UserInfo.iconCount = res.iconCount;
                UserInfo.userExp = res.userExp;
                UserInfo.userExpMax = res.userExpMax;
                if (res.userCharacter != null)
                {
                    UserInfo.userCharacter = res.userCharacter;
                }
                UserInfo.userGold = res.userGold;
                UserInfo.userGem = res.userGem;
                UserInfo.userQuizPoint = res.userQuizPoint;
                UserInfo.userVitamin = res.userVitamin;
                UserInfo.userVitaminMax = res.userVitaminMax;

                NewObject[(int)MenuUI.NewMessage].SetActive(res.isNewNote || res.isNewSystemNote);
                NewObject[(int)MenuUI.NewFriend].SetActive(res.isNewFriend);
                NewObject[(int)MenuUI.NewGift].SetActive(res.isNewGift);

                UserInfoShow();

                // 비타민 충전 타이머 (rechargeVitamin : 비타민 1개 충전 분, vitaminRemainTime : 다음 충전까지 남은 초)
                if (res.rechargeVitamin > 0)
                {
                    Master.SetRemainVitamin(res.rechargeVitamin);
                }
                Master.SetVitaminRemainTime(res.vitaminRemainTime);
                if (UserInfo.userVitaminMax > UserInfo.userVitamin)
                {
                    Master.VitaminCheckCoroutineStart();
                }
                else
                {
                    Master.VitaminCheckCoroutineStop();
                    VitaminTimerObject.SetActive(false);
                }
            }
            res = null;
        });
    }

    // 앱이 다시 활성화 되었을 때 유저 정보 갱신
    public void UserInfoRenew()
    {
        GetUserInfoRefresh();
    }

    // UserInfo 의 값을 로비에 표시
    void UserInfoShow()
    {
        NicknameText.text = UserInfo.userNickname;
        LevelText.text = UserInfo.userLevel.ToString();
        Level_Prefab.SetLevel(false, true);
        GoldText.text = Helper.FormatComma(UserInfo.userGold, 0);
        GemText.text = Helper.FormatComma(UserInfo.userGem, 0);
        VitaminText.text = Helper.FormatComma(UserInfo.userVitamin, 0) + "/" + Helper.FormatComma(UserInfo.userVitaminMax, 0);
    }

    // 자원(Gem, Gold, Vitamin) 상점 바로가기
    public void ResourceShopClick(string resourceType)
    {
        if (Shop_Popup.gameObject.activeSelf)
        {
            Shop_Popup.ListTap(resourceType);
            return;
        }

        Shop_Popup.ShowTapPage = resourceType;
        Popup.PopupOpen(Shop_Popup.gameObject);
    }

    // 완료된 퀘스트 알림 (QuestPopup 에서 QuestQueue 를 채운 뒤 실행)
    public IEnumerator QuestAlarmShow()
    {
        yield return new WaitForSeconds(0.5f);

        if (Master.QuestQueue.Count > 0)
        {
            Quest_Alarm.Init_QuestAlarm(Master.QuestQueue.Dequeue());
        }
        QuestAlramCoroutine = null;
    }
}
