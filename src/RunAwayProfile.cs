/*
 * Holds inspector references for a profile panel (id and nickname texts, a level prefab, a Spine
 * skeleton graphic and a cover button) and has no behavior of its own.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.MessageSet;
using Newtonsoft.Json;
using Spine;

public class RunAwayProfile : MonoBehaviour {
	public Text UserIdText;

	public Text UserNicknameText;
	public LevelPrefab UserLevel_Prefab;

	public SkeletonGraphic Skeleton_Graphic;

	public Button ProfileCoverButton;
}
