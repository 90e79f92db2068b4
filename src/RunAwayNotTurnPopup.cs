/*
 * Plays a short loss screen: the loss sounds, the character's losing animation, and an X mark that
 * grows from nothing past full size and then settles back. OnEnable starts all of it, and
 * ShowCharacterAnimation does the settling step once the first scale tween has had time to finish.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

public class RunAwayNotTurnPopup : MonoBehaviour
{
    public SkeletonGraphic Skeleton_Graphic;
    public GameObject LosePanel;
    public RectTransform X_Rect;

    [HideInInspector]
    public GAME_RESULT game_result = GAME_RESULT.NONE;

    private long playerUserId;

    public float size = 1.4f;
    public float duration = 0.2f;

    private void OnEnable()
    {
        // A zero-length tween snaps the mark to scale 0 so the growth always starts from nothing.
        X_Rect.DOScale(Vector3.zero, 0f);

        StartCoroutine(LoseSound());
        Helper.CharacterAnimation(Skeleton_Graphic, CHARACTER_ANIMATION.lost, true);

        // With the defaults, the mark grows to 1.4 over 0.2 s, and then ShowCharacterAnimation
        // shrinks it to 1 in 0.05 s.
        X_Rect.DOScale(Vector3.one * size, duration);

        // Started by name, so this string must match the method name.
        StartCoroutine("ShowCharacterAnimation");
    }

    private IEnumerator LoseSound()
    {
        MasterAgent.Instance.audioAgent.PlayAudio("gameResultLose", 1f);
        yield return new WaitForSeconds(MasterAgent.Instance.audioAgent.SoundLength("gameResultLose"));
        MasterAgent.Instance.audioAgent.PlayAudio("lose", 1f);
    }

    private IEnumerator ShowCharacterAnimation()
    {
        yield return new WaitForSeconds(duration);
        X_Rect.DOScale(Vector3.one, 0.05f);
    }
}
