/*
 * Wraps a BestHTTP WebSocket for game traffic. Connect builds the client, hooks its events and
 * opens it. Send stamps each request with a unique requestCode and keeps its callback in
 * SendDictionary. Replies are matched by requestCode and, with or without a callback, queued on
 * Master.GameSocketQueue for handling elsewhere. SocketState follows the connection from Running
 * to Connected, Closed or an error state.
 */
using BestHTTP.WebSocket;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameWebSocketAgent : SA.Common.Pattern.Singleton<GameWebSocketAgent>
{

    private MasterAgent Master;
    private WebSocket Client;

    public string ServerUrl { get; private set; }
    public string Token { get; private set; }

    private Action WebSocketOpenEventCallback;

    public State SocketState;
    public bool IS_Connection = false;

    Dictionary<string, Action<string>> SendDictionary;

    public GameWebSocketAgent(MasterAgent _master)
    {
        Master = _master;
        SendDictionary = new Dictionary<string, Action<string>>();
    }

    public void Connect()
    {
        // Reuses the last URL and token but passes no open callback, so any earlier callback is
        // cleared.
        Connect(ServerUrl, Token);
    }

    public void Connect(string _url, string _token, Action openEventCallback = null)
    {
        SocketState = State.Running;

        WebSocketOpenEventCallback = openEventCallback;

        ServerUrl = _url;
        Token = _token;
        // Each call makes a new client and attaches this agent's handlers to it.
        Client = new WebSocket(new Uri(ServerUrl), Token, Global.Origin);

        Client.OnOpen += OnOpenHandler;
        Client.OnClosed += OnClosedHandler;

        Client.OnError += OnErrorHandler;
        Client.OnErrorDesc += OnErrorDescHandler;

        Client.OnMessage += OnMessageHandler;

        Client.Open();
    }

    public void Close()
    {
        Client.Close();
    }

    public void Send(REQ_Socket_BaseMessage msg, Action<string> action)
    {
        string baseRequestCode = UnityEngine.SystemInfo.deviceUniqueIdentifier + System.DateTime.Now.ToString("yyyyMMddHHmmss.ffff");
        string requestCode = baseRequestCode;
        // Appends _1, _2 and so on until the code is unused: if base and base_1 are both pending,
        // the new request gets base_2.
        for (int i = 1; SendDictionary.ContainsKey(requestCode); i++)
            requestCode = baseRequestCode + "_" + i;
        msg.requestCode = requestCode;
        msg.requestDate = System.DateTime.Now.ToString("yyyyMMddHHmmss");

        string sendMsg = JsonConvert.SerializeObject(msg, new StringEnumConverter());
        Master.Log("REQ : " + sendMsg);

        // Without a client the message is logged but not sent, and its callback is not stored.
        if(Client == null)
        {
            return;
        }

        SendDictionary.Add(requestCode, action);
        Client.Send(sendMsg);
    }

    private void OnOpenHandler(WebSocket webSocket)
    {
        if (WebSocketOpenEventCallback != null)
            WebSocketOpenEventCallback();

        SocketState = State.Connected;
    }

    private void OnMessageHandler(WebSocket webSocket, string message)
    {
        ServerWebSocketMessage newMessage = null;

        WebSocketBaseMessage baseMessage = JsonConvert.DeserializeObject<WebSocketBaseMessage>(message);
        string requestCode = baseMessage.requestCode;

        Master.Log("RES : " + message);

        // A reply whose code matches a pending request carries that request's callback and frees
        // the entry; other messages, such as ones with no code, are queued without a callback.
        if (!string.IsNullOrEmpty(requestCode) && SendDictionary.ContainsKey(requestCode))
        {
            newMessage = new ServerWebSocketMessage(SendDictionary[requestCode], message);
            SendDictionary.Remove(requestCode);
        }
        else
        {
            newMessage = new ServerWebSocketMessage(message);
        }

        Master.GameSocketQueue.Enqueue(newMessage);
    }

    private void OnClosedHandler(WebSocket webSocket, UInt16 code, string message)
    {
        Master.Log("Game Socket Close    code : " + code);        
        // 1000 and 1005 are the WebSocket normal-closure and no-status codes; only these and 4001
        // clear IS_Connection, while every close sets the state to Closed.
        if (code.Equals((ushort)1000) || code.Equals((ushort)1005) || code.Equals((ushort)4001))
        {
            IS_Connection = false;
        }
            




        SocketState = State.Closed;
    }

    private void OnErrorHandler(WebSocket webSocket, Exception ex)
    {
        Master.LogError("Game Socket Error");
        Master.GameSocketErrorEvent();

        SocketState = State.Error;
    }

    private void OnErrorDescHandler(WebSocket webSocket, string error)
    {
        Master.LogError("Game Socket ErrorDesc : " + error);

        SocketState = State.ErrorDesc;
    }

}
