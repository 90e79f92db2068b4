/*
 * Holds the icon, label and layout references for one reward entry; Init only turns the reward
 * icon back on.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class GiftRewardPrefab : MonoBehaviour
{
    public LayoutElement layoutElement;
    public Image RewardImage;
    public Text RewardText;
    public Sprite[] RewardSprite;
    public void Init()
    {
        RewardImage.enabled = true;
    }
}
