/*
 * On enable, posts an empty sign-in request; a 200 reply puts the returned ID in GameTayoIDText
 * and reveals the view, and any other status opens a check-internet popup. HttpSend builds the
 * request, sends the message as a UTF-8 JSON body and passes the deserialized reply and status
 * code to the callback.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using BestHTTP;
using I2.Loc;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/**
 * 게임타요
 */
public class GameTayoPopup : MonoBehaviour
{
    private MasterAgent Master;
    public PopupManager Popup;
    public GameObject ViewObject;

    public Text GameTayoIDText;

    /// <summary>
    /// The body arrives already deserialized to T along with the HTTP status code, so the status
    /// must be checked before the body is used.
    /// </summary>
    public delegate void HttpRequestCallbackHandler<T>(T response, int httpStatusCode);

    private void Awake()
    {
        Master = MasterAgent.Instance;
    }

    private void OnEnable()
    {
        if (Popup == null)
        {
            Popup = PopupManager.Instance;
        }

        // Kept hidden until the sign-in reply arrives, so no old ID shows while the request is in
        // flight.
        ViewObject.SetActive(false);

        REQ_GameTayoSignIn request = new REQ_GameTayoSignIn();

        HttpSend<RES_GameTayoSignIn>(HTTPMethods.Post, request, (res, code) => {
            if (code.Equals(200))
            {
                GameTayoIDText.text = res.gameTayoId;
                ViewObject.SetActive(true);
            }
            else
            {
                Popup.CustomPopupOpen(ScriptLocalization.Get("common.checkInternet"), true,POPUP_TYPE.OK_ONLY);
            }
        });
    }

   
    /**
     * http로 서버에 REQUEST 전송
     */
    private void HttpSend<T>(HTTPMethods httpMethods, REQ_BaseMessage msg, HttpRequestCallbackHandler<T> HttpRequestCallback)
    {
        Uri url = new Uri(Global.Server("https://www.quiz-platform.example/auth-api/signin"));
        Master.Log("send Url : " + url.AbsoluteUri);
        HTTPRequest request = new HTTPRequest(url, httpMethods, (req, res) =>
        {
            // With no response the callback is never invoked, so OnEnable's else branch does not
            // run and this error popup is shown instead.
            if (res == null)
            {
                Master.Log(url.AbsoluteUri+" - Response is NULL");

                PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.errorMessage"), true);

                return;
            }
            Master.Log("RES : " + res.DataAsText);
            Master.Log("RES.StatusCode : " + res.StatusCode);

            HttpRequestCallback(Helper.ConvertToEnt<T>(res.DataAsText), res.StatusCode);

        });
        request.SetHeader("Content-Type", "application/json; charset=UTF-8");
        request.AddHeader("Origin", Global.Origin);

        // 전송할 객체가 있을경우 REQUEST에 입력
        if (msg != null)
        {
            UTF8Encoding encoding = new UTF8Encoding();

            string json = Helper.ConvertToJson(msg);
            // Encoded as UTF-8 bytes to match the charset declared in the Content-Type header.
            request.RawData = encoding.GetBytes(json);

            Master.Log("REQ : " + json);
        }

        request.Send();
    }

    public void ShowOpenUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void ShowLink()
    {
        // Appends the displayed ID text as the ref value, so it carries a real ID only after a
        // successful sign-in.
        Application.OpenURL("https://m.me/examplequizpage?ref=" + GameTayoIDText.text);
    }
}
