/*
 * Plays a match-start intro. On enable, the slate is placed by game type: y 100 for Single and VS,
 * -20 otherwise. A coroutine then counts 3, 2, 1 with matching audio 0.7 seconds apart, swings the
 * slate bar, and slides a start banner across. SlatePosY is set in OnEnable and is the base for
 * every slate tween, so it must be set before PlaySlateAnimation runs.
 */
using System.Collections;
using System.Collections.Generic;
using Com.Selreria.Game.Support;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;

public class SlatePopup : MonoBehaviour
{
    public GameObject Slate;
    public GameObject SlateBar;
    public GameObject Start;
    public Text CountText;
    private float SlatePosY;

    private void OnEnable()
    {
        if (Helper.GetGameType() == GAME_TYPE.Single || Helper.GetGameType() == GAME_TYPE.VS)
        {
            SlatePosY = 100;
            SelreriaChain.localPosition(Slate, new Vector3(0, SlatePosY, 0));
        }
        else
        {
            SlatePosY = -20;
            SelreriaChain.localPosition(Slate, new Vector3(0, SlatePosY, 0));
        }
        StartCoroutine(SlateAnimation());
    }

    private void InitSlatePopup()
    {
        CountText.text = "3";
        SlateBar.gameObject.rectTransform().rotation.Set(0, 0, 0, 0);
    }

    public IEnumerator SlateAnimation()
    {
        InitSlatePopup();
        MasterAgent.Instance.audioAgent.PlayAudio("3");

        yield return new WaitForSeconds(0.7f);
        CountText.text = "2";
        MasterAgent.Instance.audioAgent.PlayAudio("2");


        yield return new WaitForSeconds(0.7f);
        CountText.text = "1";        
        MasterAgent.Instance.audioAgent.PlayAudio("1");


        yield return new WaitForSeconds(0.7f);
        // The slate swing starts 2.1 seconds in; the banner follows 0.5 seconds later.
        PlaySlateAnimation();

        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(StartAnimation());
    }

    public IEnumerator StartAnimation()
    {
        // These defaults serve game types other than Single and VS and share their y of -20 with
        // SlatePosY.
        Vector2 StartVec = new Vector2(0, -20);
        Vector2 EndVec = new Vector2(-650, -20);
        Vector2 PosVec = new Vector2(650, -20);

        Sequence sequence = DOTween.Sequence();

        if (Helper.GetGameType() == GAME_TYPE.Single || Helper.GetGameType() == GAME_TYPE.VS)
        {
            StartVec = new Vector2(0, 100);
            EndVec = new Vector2(-650, 100);
            PosVec = new Vector2(650, 100);
        }

        // The banner starts off-screen at x 650 and reaches its start point in 0.15 s. It holds at
        // x 0 for 0.4 s, then leaves to x -650 in 0.15 s. The 0.8 s wait covers this 0.7 s
        // sequence.
        Start.rectTransform().anchoredPosition = PosVec;
        sequence.Append(Start.rectTransform().DOAnchorPos(StartVec, 0.15f));
        sequence.Append(Start.rectTransform().DOAnchorPosX(0, 0.4f));
        sequence.Append(Start.rectTransform().DOAnchorPos(EndVec, 0.15f));
        yield return new WaitForSeconds(0.8f);

    }

    void PlaySlateAnimation()
    {
        Sequence sequence = DOTween.Sequence();

        // With SlatePosY 100, the slate rises to 200 while the bar opens to 35 degrees over 0.2 s.
        // It drops to 50 as the bar snaps shut in 0.05 s, then settles at 80.
        sequence.Append(SlateBar.rectTransform().DORotate(new Vector3(0, 0, 35), 0.2f));
        sequence.Join(SelreriaChain.rectTransform(Slate).DOLocalMoveY(SlatePosY + 100, 0.2f));

        sequence.Append(SlateBar.rectTransform().DORotate(new Vector3(0, 0, 0), 0.05f));
        MasterAgent.Instance.audioAgent.PlayAudio("slate");
        sequence.Join(SelreriaChain.rectTransform(Slate).DOLocalMoveY(SlatePosY - 50, 0.05f));

        sequence.Append(SelreriaChain.rectTransform(Slate).DOLocalMoveY(SlatePosY - 20, 0.05f));
    }
}
