/*
 * Runs the character tutorial as a series of panels, one shown at a time. The background sprite
 * and the get-character panel change at fixed panel indexes. It also replays a small character-get
 * sequence: a touch prompt with particles, then a curtain-opening coroutine with DOTween slides
 * and sounds. That sequence finally reveals panel 6. Each enable resets to panel 0 with the first
 * background and stores "OK" under "Tutorial_Character" in PlayerPrefs.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Com.Selreria.Game.Common;

using Com.Selreria.Game.Support;

public class Tutorial_Character : MonoBehaviour
{
    public GameObject[] PanelList;
    public Image BG_Image;
    public Sprite[] BG_SpriteList;

    public Button SkipButton;

    public GameObject GetCharacterPanel;

    public GameObject NoneButtonsObject;
    public GameObject TouchObject;
    public GameObject ResultObject;
    public ParticleSystem TouchParticle;
    public ParticleSystem ResultParticle;

    public RectTransform LightRect;
    public RectTransform BGLeftImage;
    public RectTransform BGRightImage;

    public ButtonPress GetFreeButton;
    public ButtonPress GetButton;

    void OnEnable()
    {
        GetCharacterPanel.SetActive(false);
        BG_Image.sprite = BG_SpriteList[0];

        InActiveAllPanel();
        PanelList[0].SetActive(true);

        PlayerPrefs.SetString("Tutorial_Character", "OK");
    }

    void InActiveAllPanel()
    {
        foreach (GameObject obj in PanelList)
        {
            obj.SetActive(false);
        }
    }

    //다음으로 넘어가는 버튼 함수
    public void NextButton(int num)
    {
        PanelList[num].SetActive(false);

        if (num + 1 >= PanelList.Length)
        {
            gameObject.SetActive(false);
            return;
        }

        if (num + 1 == 4)
            GetCharacterPanel.SetActive(true);
        else if (num + 1 == 5)
            GetCharacterPanel.SetActive(false);
        else if (num + 1 == 6)
            BG_Image.sprite = BG_SpriteList[1];
        else if (num + 1 == 7)
            BG_Image.sprite = BG_SpriteList[3];
        else if (num + 1 == 9)
            BG_Image.sprite = BG_SpriteList[0];
        else if (num + 1 == 11)
            BG_Image.sprite = BG_SpriteList[1];
        else if (num + 1 == 13)
            BG_Image.sprite = BG_SpriteList[0];
        else if (num + 1 == 15)
            BG_Image.sprite = BG_SpriteList[2];

        PanelList[num + 1].SetActive(true);
    }

    /// <summary>
    /// StopCoroutine with a string only stops coroutines started by name, which matches the
    /// StartCoroutine("CurtainOpen") call in IsTouchClick.
    /// </summary>
    private void Init()
    {
        StopCoroutine("CurtainOpen");
        TouchParticle.Stop();
        ResultObject.SetActive(false);
        LightRect.DOPause();
    }

    //획득 버튼
    public void GetButtonClick()
    {
        Init();
        LightRect.DOPause();

        GetFreeButton.SetButton(false);
        GetButton.SetButton(false);
        ResultObject.SetActive(false);

        GetFreeButton.SetButton(true);
        GetButton.SetButton(true);

        NoneButtonsObject.SetActive(false);

        TouchParticle.Play();
        TouchObject.SetActive(true);
    }

    //커튼 클릭
    public void IsTouchClick()
    {
        TouchParticle.Stop();
        TouchObject.SetActive(false);
        ResultObject.SetActive(true);

        MasterAgent.Instance.PlaySound("curtainOpen");

        // CurtainOpen is started by name so that Init can stop it with
        // StopCoroutine("CurtainOpen").
        StartCoroutine("CurtainOpen");
    }

    //커튼 제거
    IEnumerator CurtainOpen()
    {
        LightRect.DOPlay();
        BGLeftImage.SetActive(true);
        BGRightImage.SetActive(true);
        BGLeftImage.anchoredPosition = new Vector2(-56, 23);
        BGRightImage.anchoredPosition = new Vector2(669, 23);

        yield return new WaitForSeconds(0.25f);
        BGLeftImage.DOAnchorPosX(-400, 1);
        BGRightImage.DOAnchorPosX(1010, 1);

        yield return new WaitForSeconds(0.5f);
        MasterAgent.Instance.PlaySound("characterGet");

        BGLeftImage.SetActive(false);
        BGRightImage.SetActive(false);

        yield return new WaitForSeconds(1f);
        PanelList[6].SetActive(true);
        GetCharacterPanel.SetActive(false);

    }

    //팝업약 예 누름
    public void EndTutorial()
    {
        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("tutorial.skip"), 2, false, POPUP_TYPE.OK_CLOSE,
            delegate ()
            {
                gameObject.SetActive(false);
            }
            );
    }
}
