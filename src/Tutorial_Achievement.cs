/*
 * Runs the achievement tutorial as a series of panels, one shown at a time. Each enable starts at
 * panel 0 and stores "OK" under "Tutorial_Achievement" in PlayerPrefs. Finishing the last panel,
 * or confirming skip, deactivates the object.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

public class Tutorial_Achievement : MonoBehaviour
{
    public GameObject[] PanelList;
    public Button SkipButton;

    void OnEnable()
    {
        InActiveAllPanel();
        PanelList[0].SetActive(true);

        PlayerPrefs.SetString("Tutorial_Achievement", "OK");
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

        PanelList[num + 1].SetActive(true);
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
