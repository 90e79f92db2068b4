// Stand-in for Best HTTP's WebSocket (the plug-in is not available here): a ClientWebSocket; every event runs on the frame loop's thread.
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP.WebSocket
{
    public sealed class WebSocket
    {
        public OnWebSocketOpenDelegate OnOpen;
        public OnWebSocketMessageDelegate OnMessage;
        public OnWebSocketClosedDelegate OnClosed;
        public OnWebSocketErrorDelegate OnError;
        public OnWebSocketErrorDescriptionDelegate OnErrorDesc;

        private readonly Uri uri;
        private readonly string origin;
        private readonly string protocol;
        private readonly ClientWebSocket socket = new ClientWebSocket();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private readonly object sendGate = new object();
        /// <summary>
        /// Taken when the socket is built, not at Open: every event is posted to the Host frame
        /// loop and dropped if Host.Reset ran since, a reset Best HTTP does not have.
        /// </summary>
        private readonly int generation = Host.Generation;
        private Task sendChain;
        private bool closeRequested;

        // The game passes (uri, its token, Global.Origin): the token goes out as the Origin header and
        // Global.Origin as Sec-WebSocket-Protocol, written as a plain header (a URL is not a protocol token), so the
        // server must not echo it (ClientWebSocket refuses a protocol it did not register).
        public WebSocket(Uri uri, string origin, string protocol)
        {
            this.uri = uri;
            this.origin = origin;
            this.protocol = protocol;
        }

        public void Open()
        {
            if (!string.IsNullOrEmpty(origin))
            {
                socket.Options.SetRequestHeader("Origin", origin);
            }
            if (!string.IsNullOrEmpty(protocol))
            {
                socket.Options.SetRequestHeader("Sec-WebSocket-Protocol", protocol);
            }
            socket.Options.CollectHttpResponseDetails = true;
            Task connected = socket.ConnectAsync(uri, cancel.Token);
            sendChain = connected;
            Task.Run(() => Run(connected));
        }

        public void Send(string message)
        {
            if (sendChain == null || closeRequested)
            {
                return;
            }
            byte[] data = Encoding.UTF8.GetBytes(message);
            lock (sendGate)
            {
                sendChain = sendChain.ContinueWith(previous => SendNow(data)).Unwrap();
            }
        }

        public void Close()
        {
            if (sendChain == null || closeRequested)
            {
                return;
            }
            closeRequested = true;
            if (socket.State == WebSocketState.Open)
            {
                lock (sendGate)
                {
                    sendChain = sendChain.ContinueWith(previous => CloseNow()).Unwrap();
                }
            }
            else
            {
                cancel.Cancel();
            }
        }

        private async Task SendNow(byte[] data)
        {
            if (socket.State != WebSocketState.Open)
            {
                return;
            }
            try
            {
                await socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (Exception e)
            {
                Debug.Log("WebSocket send failed: " + e.Message);
            }
        }

        private async Task CloseNow()
        {
            try
            {
                if (socket.State == WebSocketState.Open)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Bye!", CancellationToken.None);
                }
            }
            catch (Exception e)
            {
                Debug.Log("WebSocket close failed: " + e.Message);
            }
        }

        private async Task Run(Task connected)
        {
            try
            {
                await connected;
            }
            catch (Exception e)
            {
                if (closeRequested)
                {
                    return;
                }
                int status = (int)socket.HttpStatusCode;
                if (status != 0 && status != 101)
                {
                    Post(() => OnErrorDesc?.Invoke(this, "Request Finished Successfully, but the server sent an error. Status Code: " + status + "-" + socket.HttpStatusCode));
                }
                else
                {
                    Post(() => OnError?.Invoke(this, e));
                }
                return;
            }
            Post(() => OnOpen?.Invoke(this));

            byte[] buffer = new byte[16 * 1024];
            StringBuilder text = new StringBuilder();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    // Binary frames are decoded as UTF-8 here and raised through OnMessage,
                    // whereas Best HTTP raises OnBinary with the bytes.
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (result.EndOfMessage)
                    {
                        string message = text.ToString();
                        text.Clear();
                        Post(() => OnMessage?.Invoke(this, message));
                    }
                }
            }
            catch (Exception e)
            {
                Post(() => OnError?.Invoke(this, e));
                socket.Abort();
                return;
            }

            ushort code = (ushort)(socket.CloseStatus ?? WebSocketCloseStatus.Empty);
            string reason = socket.CloseStatusDescription ?? string.Empty;
            if (socket.State == WebSocketState.CloseReceived)
            {
                try
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None);
                }
                catch (Exception)
                {
                    // The server may already be gone; the socket is closed either way.
                }
            }
            Post(() => OnClosed?.Invoke(this, code, reason));
        }

        private void Post(Action action)
        {
            Host.Post(action, generation);
        }
    }
}
