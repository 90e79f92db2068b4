/*
 * Pairs a websocket payload string with a callback that takes a string. The three constructors set
 * both, only the callback, or only the data, leaving the other field null.
 */
using System;

namespace Com.Selreria.Game.MessageSet
{
    public class ServerWebSocketMessage
    {
        public Action<string> CallbackAction;
        public string Data;

        public ServerWebSocketMessage (Action<string> _callbackAction, string _data)
        {
            CallbackAction = _callbackAction;
            Data = _data;
        }

        public ServerWebSocketMessage (Action<string> _callbackAction)
        {
            CallbackAction = _callbackAction;
        }

        public ServerWebSocketMessage (string _data)
        {
            Data = _data;
        }
    }
}
