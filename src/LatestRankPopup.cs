/*
 * Holds only serialized references: sprite sets for mode, medal, number and reward images, a
 * number prefab and its container, character image parts, a level prefab and text fields. There
 * are no methods, so these values are set only in the inspector or by other classes.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using I2.Loc;
using Com.Selreria.Game.Support;

/**
 * LatestRank 팝업, 이전 랭킹 결과창
 */

public class LatestRankPopup : MonoBehaviour
{
    public PopupManager Popup;

    public RankingPopup Ranking_Popup;

    public Image ModeImage;

    public Sprite[] ModeSprite;

    public Image MedalImage;

    public Sprite[] MedalSprites;

    public GameObject numberContent;
    public NumberPrefab numberPrefab;
    public Sprite[] numberSprites;

    public GameObject OtherText;

    public RectTransform CharacterImageRect;
    public Image CharacterImage;
    public Sprite NoImageSprite;

    public LevelPrefab Level_Prefab;

    public Text UserNicknameText;

    public Image RewardImage;
    public Sprite[] RewardImages;
    public Text RewardText;
    public GameObject RewardObject;

    public Image WebRewardImage;

}
