/*
 * Runs the 1vs1 game tutorial as a series of panels, one shown at a time. Each enable resets the
 * mock match screen to its empty state, shows panel 0 and stores "OK" under the "Tutorial_1vs1"
 * PlayerPrefs key. NextButton moves from one panel to the next. Reaching panel 2 plays a timed
 * opponent-join animation, which shows that panel itself. On finishing or skipping, IsTutorialList
 * decides whether the object only closes or the 1vs1Game scene loads.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Com.Selreria.Game.Common;

using Com.Selreria.Game.Support;

public class Tutorial_1vs1Game : MonoBehaviour
{
    public GameObject[] PanelList;

    public GameObject No_UserImage;

    public GameObject PlayerCharacter;
    public GameObject PlayerLevelPrefab;
    public Text PlayerNickname;

    public GameObject VS_Icon;

    public GameObject ReadyButton;
    public GameObject Category;

    public Button SkipButton;

    public GameObject Notice;

    [HideInInspector]
    public bool IsTutorialList;

    /// <summary>
    /// Unity calls this on every activation, so reopening the tutorial always starts from panel 0
    /// with the opponent slot empty.
    /// </summary>
    void OnEnable()
    {
        Notice.SetActive(true);
        Category.SetActive(false);
        VS_Icon.SetActive(false);
        No_UserImage.SetActive(true);
        PlayerCharacter.SetActive(false);
        PlayerLevelPrefab.SetActive(false);
        ReadyButton.SetActive(false);

        InActiveAllPanel();
        PanelList[0].SetActive(true);

        PlayerPrefs.SetString("Tutorial_1vs1", "OK");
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
            if (IsTutorialList)
            {
                gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine(Helper.GoToMoveScene("1vs1Game", true));
            }
            return;
        }

        // Panel 2 is not shown here. JoinAnimaiton shows it after its delays, so this step must
        // return early.
        if (num + 1 == 2)
        {
            Notice.SetActive(false);
            StartCoroutine(JoinAnimaiton());
            return;
        }

        PanelList[num + 1].SetActive(true);
    }

    /// <summary>
    /// The joined player, Ready button and VS icon appear in stages. Panel 2 and Category show
    /// after 0.5 + 0.5 + 1 = 2 seconds in total.
    /// </summary>
    IEnumerator JoinAnimaiton()
    {
        yield return new WaitForSeconds(0.5f);
        No_UserImage.SetActive(false);
        PlayerCharacter.SetActive(true);
        PlayerLevelPrefab.SetActive(true);
        PlayerNickname.text = "QuizTayo";

        yield return new WaitForSeconds(0.5f);
        ReadyButton.SetActive(true);
        VS_Icon.SetActive(true);

        yield return new WaitForSeconds(1f);
        PanelList[2].SetActive(true);
        Category.SetActive(true);
    }

    //팝업약 예 누름
    public void EndTutorial()
    {
        // The callback runs only when the popup's confirm action is taken. It ends the tutorial
        // the same way as finishing the last panel.
        PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("tutorial.skip"), 2, false, POPUP_TYPE.OK_CLOSE,
           delegate ()
           {
               if (IsTutorialList)
               {
                   gameObject.SetActive(false);
               }
               else
               {
                   StartCoroutine(Helper.GoToMoveScene("1vs1Game", true));
               }
           }
           );
    }
}
