using Com.Selreria.Game.Common;
using UnityEngine;

/**
 * 공지(배너) 웹뷰 팝업, PC 에서 하루 한 번 로비 진입 시 열립니다. (모바일은 GLink)
 */
public class WebView : MonoBehaviour
{
    public GameObject Notice_Popup;         // 공지 팝업 (열려 있는 동안 팝업 스택에 쌓임)
    public WebViewObject webViewObject;     // 공지 페이지(Global.WEBVIEW_URL)를 보여주는 웹뷰

    // 공지 열기 (isShow : 버튼으로 연 경우)
    public void OpenUrl(bool isShow)
    {
        if (isShow)
        {
            MasterAgent.Instance.ButtonSoundPlay();
        }

        PopupManager.Instance.PopupOpen(Notice_Popup, false);
        webViewObject.LoadURL(Global.WEBVIEW_URL);
        webViewObject.SetVisibility(true);
    }

    // 공지 닫기 (PopupManager.PopupClose 에서 이미 스택에서 빠진 경우에도 닫힘)
    public void ViewClose()
    {
        PopupManager.Instance.PopupClose(Notice_Popup);
        Notice_Popup.SetActive(false);
        webViewObject.SetVisibility(false);
    }
}
