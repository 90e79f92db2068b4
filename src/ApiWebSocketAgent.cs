/*
 * Wraps one BestHTTP WebSocket connection to the API server and matches each reply to the callback
 * of the request that caused it. Send stamps every outgoing message with a unique requestCode and
 * stores its callback in SendDictionary. OnMessageHandler reads the reply's requestCode, pairs the
 * reply with that callback when one is pending, and pushes the result onto
 * MasterAgent.ApiSocketQueue instead of invoking the callback, so replies are handled wherever
 * that queue is drained. The close and error handlers update SocketState and, on the Login or
 * Lobby scene, may clear UserInfo.apiWebsocketUrl, close the client and show a disconnect popup.
 * Until Connect has created the client, Send only logs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP.WebSocket;
using SA.Common.Pattern;
using I2.Loc;

using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine.SceneManagement;

public class ApiWebSocketAgent : Singleton<ApiWebSocketAgent>
{
	private MasterAgent Master;
	private WebSocket Client;
	private System.Action  WebSocketOpenEventCallback;
	/// <summary>
	/// Pending callbacks keyed by requestCode; an entry is removed when a reply with that code
	/// arrives, and replies with no matching entry carry no callback.
	/// </summary>
	private Dictionary<string, System.Action<string>> SendDictionary;

	public ApiWebSocketAgent(MasterAgent _master){
		Master = _master; 
		SendDictionary = new Dictionary<string, Action<string>>();
	}

	/// <summary>
	/// Protocol://문자열
	/// </summary>
	public string ServerUrl {get; private set;}
	/// <summary>
	/// 인증을 위한 db에 생성해 놓은 토큰
	/// </summary>
	public string Token {get; private set;}
	public State SocketState;
	public bool IS_Connection = false;
	
	public void Connect()
	{
		// Reconnects with the stored ServerUrl and Token; no open callback is passed, so the
		// previous one is replaced by null.
		Connect(ServerUrl, Token);
	}
	/// <summary>
	/// Url, Token 정보 설정
	/// </summary>
	/// <param name="_url">접속할 url 정보</param>
	/// <param name="_token">접속을 위한 토큰정보</param>
	public void Connect(string _url, string _token, System.Action openEventCallback = null)
	{
		Master.Log("ApiSocketConnect Start");

		// Running is set before Open; OnOpenHandler later sets Connected, and the close and error
		// handlers set Closed, Error or ErrorDesc.
		SocketState = State.Running;

		WebSocketOpenEventCallback = openEventCallback;
		ServerUrl = _url;
		Token = _token;

		Client = new WebSocket(new Uri(ServerUrl), Token, Global.Origin);
		// Each Connect builds a new client, and the handlers are attached to that client only.
		Client.OnOpen += OnOpenHandler;
		Client.OnClosed += OnClosedHandler;
		Client.OnError += OnErrorHandler;
		Client.OnErrorDesc += OnErrorDescHandler;

		Client.OnMessage += OnMessageHandler;
		
		Client.Open();
	}
	/// <summary>
	/// 서버에 메세지 보내기.
	/// </summary>
	public void Send(REQ_Socket_BaseMessage msg, System.Action<string> action)
	{
		// The base code is the device identifier plus the current time to a ten-thousandth of a
		// second; if that code is still pending, the loop tries base_1, then base_2, and so on
		// until the key is free.
		string baseRequestCode = SystemInfo.deviceUniqueIdentifier + DateTime.Now.ToString("yyyyMMddHHmmss.ffff");
		string requestCode = baseRequestCode;
		for( int i = 1; SendDictionary.ContainsKey(requestCode); i++ )
			requestCode = baseRequestCode + "_" + i;
		msg.requestCode = requestCode;
		msg.requestDate = DateTime.Now.ToString("yyyyMMddHHmmss");
		
		// StringEnumConverter writes enum fields as their names rather than as numbers.
		string message = JsonConvert.SerializeObject(msg, new StringEnumConverter() );
		
		Master.Log( "REQ : " + message );

		// Without a client the message is logged but neither sent nor registered, so the callback
		// never runs.
		if( Client == null )
			return;
		
		// The loop above ensures this key is not yet present, so Add does not throw.
		SendDictionary.Add(requestCode, action);
		
		Client.Send(message);
	}



	public void Close(){
		Client.Close();
	}

	private void OnOpenHandler(WebSocket webSocket)
	{
		// The caller's open callback runs before SocketState becomes Connected.
		if( WebSocketOpenEventCallback != null )
			WebSocketOpenEventCallback();

		Master.Log("ApiSocket OnOpenHandler");
		
		SocketState = State.Connected;
	}

	private void OnMessageHandler(WebSocket webSocket, string message)
	{
		try{			
			ServerWebSocketMessage swm = null;
			// Only requestCode is read at this point; the raw message string is passed on so that
			// the callback can parse its own response type.
			WebSocketBaseMessage temp = JsonConvert.DeserializeObject<WebSocketBaseMessage>( message );
			
			string requestCode = temp.requestCode;
			Master.Log("RES : " + message);

			// A reply whose code is empty or unknown, such as a message the server sends
			// unprompted, is enqueued without a callback.
			if( !string.IsNullOrEmpty(requestCode) && SendDictionary.ContainsKey(requestCode)){
				swm = new ServerWebSocketMessage(SendDictionary[requestCode], message);
				SendDictionary.Remove(requestCode);
			}else{
				swm = new ServerWebSocketMessage(message);
			}
			
			Master.ApiSocketQueue.Enqueue( swm );
		}catch (Exception e) { 
			Debug.LogException(e); 
			// A reply that fails to parse is logged and dropped; nothing is enqueued for it.
			Master.LogError( e.ToString() );
		}
    }

	void OnClosedHandler(WebSocket webSocket, UInt16 code, string message)
	{
		Master.Log("API Socket Close    code : " + code);
        
        
		// 1000 is the WebSocket normal-closure code; any other code on the Login scene opens a
		// disconnect popup whose OK clears the stored API URL, closes the client and reloads
		// Login.
		if(!code.Equals(1000))
		{
			if(SceneManager.GetActiveScene().name.Equals(SceneName.Login.ToString()))
			{
				GameObject.Find("LoginManager").GetComponent<LoginManager>().SetIsProgress();
				PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.socketDisconnect"), false, POPUP_TYPE.OK_ONLY, () => 
				{
					UserInfo.apiWebsocketUrl = string.Empty;
					Close();
					GameObject.Find("LoginManager").GetComponent<LoginManager>().SetReIsProgress();
					SceneManager.LoadScene(SceneName.Login.ToString()); 
				});
			}
		}
		
		// 4001 clears the URL and opens a popup whose OK quits the application; because 4001 is
		// not 1000, on the Login scene the disconnect popup opens as well.
		if(code.Equals(4001))
		{
			UserInfo.apiWebsocketUrl = string.Empty;
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.alreadyLogin"), false, POPUP_TYPE.OK_ONLY, () => Application.Quit());
		}
		
		SocketState = State.Closed;
	}

	void OnErrorHandler(WebSocket webSocket, Exception ex)
	{
        // On Login or Lobby the stored API URL is cleared and the client closed; on other scenes
        // both are left as they are.
        if(SceneManager.GetActiveScene().name.Equals(SceneName.Login.ToString()) || SceneManager.GetActiveScene().name.Equals(SceneName.Lobby.ToString()))
        {
        	UserInfo.apiWebsocketUrl = string.Empty;
			Close();
        }
		
        Master.LogError( "API Socket Error" );
        
        if(SceneManager.GetActiveScene().name.Equals(SceneName.Login.ToString()))
        {
        	GameObject.Find("LoginManager").GetComponent<LoginManager>().SetIsProgress();
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.socketDisconnect"), false, POPUP_TYPE.OK_ONLY, () => 
			{
				GameObject.Find("LoginManager").GetComponent<LoginManager>().SetReIsProgress();
				SceneManager.LoadScene(SceneName.Login.ToString());
			});
        }
        
		SocketState = State.Error;
    }
        
	void OnErrorDescHandler(WebSocket webSocket, string error)
	{
        Master.LogError( "API Socket ErrorDesc : " + error );

		SocketState = State.ErrorDesc;
		
		// An error text containing the 404 status goes to MasterAgent.ApiSocketErrorEvent without
		// closing the client; any other error closes the client on Login or Lobby.
		if( error.Contains("Status Code: 404") ){
			Master.ApiSocketErrorEvent();	
		}else{        
			if(SceneManager.GetActiveScene().name.Equals(SceneName.Login.ToString()) || SceneManager.GetActiveScene().name.Equals(SceneName.Lobby.ToString()))
			{
				UserInfo.apiWebsocketUrl = string.Empty;
				Close();
			}
		}

		// On the Login scene the disconnect popup opens after either branch.
		if(SceneManager.GetActiveScene().name.Equals(SceneName.Login.ToString()))
		{
			GameObject.Find("LoginManager").GetComponent<LoginManager>().SetIsProgress();
			PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.socketDisconnect"), false, POPUP_TYPE.OK_ONLY, () => 
			{
				GameObject.Find("LoginManager").GetComponent<LoginManager>().SetReIsProgress();
				SceneManager.LoadScene(SceneName.Login.ToString());
			});
		}
    }
}
