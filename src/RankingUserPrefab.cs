/*
 * Only holds references to one ranking user entry's texts, images and self marker.
 */
using UnityEngine;
using UnityEngine.UI;

using Com.Selreria.Game.Common;

public class RankingUserPrefab : MonoBehaviour
{
	public Text UserIdText;
	public Text NameText;
	public Text ScoreText;
	public Image CharacterImage;
	public Image MedalImage;
	public GameObject MeImage;
}
