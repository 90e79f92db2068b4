/*
 * Loads the user's sound settings from the server each time the popup is enabled, shows the FX and
 * BGM toggles, and saves all settings back on close. OnEnable parks the popup off screen at x
 * 1300, and only a successful load moves it to the center and pushes it onto the popup stack. The
 * toggles read and write the shared UserInfo flags, and Close sends those flags and then closes
 * the popup whatever the response code.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class GameSettingPopup : MonoBehaviour
{
    private MasterAgent Master;
    public Button FX_Button;                                        // 효과음 버튼
    public Button BGM_Button;                                       // 배경음 버튼
    public RectTransform[] ButtonRect;                              // 버튼들의 위치를 조정할 수 있는 RectTransform
    public Text[] ButtonText;                                       // 버튼들의 텍스트 컴포넌트

    private bool selectState;                                       // 현재 버튼의 상태
    private Vector2 OnVector = new Vector2(-50, -19);               // 버튼이 ON 상태일 때의 위치 벡터
    private Vector2 OffVector = new Vector2(50, -19);               // 버튼이 OFF 상태일 때의 위치 벡터

    #region Unity Function

    private void OnEnable()
    {
        if (Master == null)
            Master = MasterAgent.Instance;

        gameObject.rectTransform().localPosition = new Vector3(1300, 0, 0);

        Request_Setting();
    }

    #endregion

    // 서버로부터 설정 정보를 요청하는 함수
    private void Request_Setting()
    {
        Master.HttpGetSend<RES_SettingLoad>("setting/" + UserInfo.userId, (res, code) =>
        {
            if (code == 200)
            {
                // 상태
                UserInfo.isFX = !res.isFX;
                // The flags are stored inverted because the initial ButtonClick pass flips each
                // one again. For example, a server isFX of true becomes false here, then
                // ButtonClick(0, true) turns it back to true and shows ON.
                UserInfo.isBGM = !res.isBGM;

                UserInfo.isPush = res.isPush;
                UserInfo.isInvite = res.isInvite;
                UserInfo.userLanguage = res.userLanguage;

                // 초기 설정
                for (int i = 0; i < ButtonRect.Length; i++)
                    ButtonClick(i, true);

                // 버튼 리스너
                FX_Button.onClick.RemoveAllListeners();
                // Listeners are cleared first because this runs on every enable; otherwise each
                // reopening would add another handler and one tap would toggle several times.
                FX_Button.onClick.AddListener(() =>
                {
                    ButtonClick(0);
                    PopupManager.Instance.ButtonSoundPlay();
                });
                BGM_Button.onClick.RemoveAllListeners();
                BGM_Button.onClick.AddListener(() =>
                {
                    ButtonClick(1);
                    PopupManager.Instance.ButtonSoundPlay();
                });

                Master.PopupStack.Push(gameObject);

                // This is reached only on success, so after a failed load the popup stays off
                // screen at x 1300.
                gameObject.rectTransform().anchoredPosition = Vector3.zero;
            }
            else
            {
                if (code > 499)
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
                else
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), 2);
            }
        });
    }

    // 버튼 클릭 처리 함수
    public void ButtonClick(int index, bool isFirstSet = false)
    {
        // Each call flips the chosen flag and copies it into selectState, which then sets the knob
        // position and the label.
        switch (index)
        {
            case 0:
                UserInfo.isFX = !UserInfo.isFX;
                selectState = UserInfo.isFX;
                break;

            case 1:
                UserInfo.isBGM = !UserInfo.isBGM;
                selectState = UserInfo.isBGM;
                break;
        }

        // 버튼을 ON 상태일 때의 처리
        if (selectState)
        {
            ButtonRect[index].anchoredPosition = OnVector;
            ButtonText[index].text = "ON";

            // The initial pass does not start background music, but turning BGM off stops audio
            // even during that pass.
            if (index == 1 && !isFirstSet)
                Master.audioAgent.PlayAudio("gameRoom_bgm");
        }
        else // 버튼을 OFF 상태일 때의 처리
        {
            ButtonRect[index].anchoredPosition = OffVector;
            ButtonText[index].text = "OFF";
            if (index == 1)
                Master.audioAgent.stopAudio();
        }
    }

    // 팝업 창을 닫는 함수
    public void Close(GameObject obj = null)
    {
        // The optional caller is expected to carry a Button, which is disabled to block repeated
        // saves.
        if (obj != null)
            obj.GetComponent<Button>().interactable = false;

        REQ_SettingSave req = new REQ_SettingSave();
        req.isBGM = UserInfo.isBGM;
        req.isFX = UserInfo.isFX;
        req.isPush = UserInfo.isPush;
        req.isInvite = UserInfo.isInvite;
        req.userLanguage = UserInfo.userLanguage;

        Master.HttpPostSend<RES_SettingSave>("setting", req, (res, code) =>
        {
            if (code == 200)
            {
                // Server values replace the local flags only on 200; otherwise the local values
                // stay, and the popup still closes below.
                UserInfo.isBGM = res.isBGM;
                UserInfo.isFX = res.isFX;
                UserInfo.isPush = res.isPush;
                UserInfo.isInvite = res.isInvite;
                UserInfo.userLanguage = res.userLanguage;
            }

            PopupManager.Instance.PopupClose(gameObject);
        });
    }
}
