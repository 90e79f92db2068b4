// Stand-in for the QuizTayo game server: the API websocket and the game websocket (one JSON object per text frame).
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuizServer
{
    // One open websocket: frames go out in order through a queue, so senders never wait (they may hold the state lock).
    public class Connection
    {
        public readonly WebSocket Socket;
        public long UserId;
        public string RoomId;
        public volatile bool Closed;
        private readonly Channel<string> outbox = Channel.CreateUnbounded<string>();
        private readonly bool verbose;
        private int closeStatus;

        public Connection(WebSocket socket, bool verbose)
        {
            Socket = socket;
            this.verbose = verbose;
        }

        public void Send(JObject message)
        {
            if (!Closed)
            {
                string text = message.ToString(Formatting.None);
                if (verbose)
                {
                    Console.WriteLine("WS< " + UserId + " " + text);
                }
                outbox.Writer.TryWrite(text);
            }
        }

        // The server closes the socket with this status, after the frames already queued (4001: signed in elsewhere).
        public void Close(int status)
        {
            if (!Closed)
            {
                Closed = true;
                closeStatus = status;
                outbox.Writer.TryComplete();
            }
        }

        // Reads frames until the socket closes; each complete text frame is passed to onMessage.
        public async Task Run(Action<JObject> onMessage)
        {
            Task writer = WriteLoop();
            byte[] buffer = new byte[16384];
            StringBuilder text = new StringBuilder();
            try
            {
                while (Socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await Socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (!result.EndOfMessage)
                    {
                        continue;
                    }
                    string frame = text.ToString();
                    text.Clear();
                    if (verbose)
                    {
                        Console.WriteLine("WS> " + UserId + " " + frame);
                    }
                    JObject message;
                    try
                    {
                        message = JObject.Parse(frame);
                    }
                    catch (JsonException)
                    {
                        continue;
                    }
                    onMessage(message);
                }
            }
            catch (WebSocketException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            Closed = true;
            outbox.Writer.TryComplete();
            await writer;
            if (Socket.State == WebSocketState.CloseReceived || Socket.State == WebSocketState.Open)
            {
                try
                {
                    await Socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                }
                catch (Exception)
                {
                }
            }
        }

        private async Task WriteLoop()
        {
            try
            {
                while (await outbox.Reader.WaitToReadAsync())
                {
                    string text;
                    while (outbox.Reader.TryRead(out text))
                    {
                        if (Socket.State != WebSocketState.Open)
                        {
                            return;
                        }
                        await Socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(text)), WebSocketMessageType.Text, true, CancellationToken.None);
                    }
                }
                if (closeStatus != 0 && Socket.State == WebSocketState.Open)
                {
                    await Socket.CloseOutputAsync((WebSocketCloseStatus)closeStatus, "", CancellationToken.None);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public static class Sockets
    {
        public const string ApiPath = "/ws/api";
        public const string GamePath = "/ws/game";

        // A reply to a client request: the request's requestCode echoed, so the client hands it to that request's callback.
        public static JObject Reply(JObject request, string serverStatus, object fields = null)
        {
            JObject reply = fields == null ? new JObject() : JObject.FromObject(fields);
            reply.AddFirst(new JProperty("serverStatus", serverStatus));
            if (request != null && request["requestCode"] != null)
            {
                reply["requestCode"] = request["requestCode"];
            }
            return reply;
        }

        public static JObject Push(string serverStatus, object fields)
        {
            return Reply(null, serverStatus, fields);
        }

        // The client's handshake: the access token comes as the Origin header, the site URL as the
        // sub-protocol. The token may also come as ?token=, and ?userId= (in the URLs this server hands out) is the last resort.
        private static async Task<Connection> Accept(HttpContext context, State state, bool requireUser)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                return null;
            }
            long userId = 0;
            lock (state.Sync)
            {
                state.Host = context.Request.Host.ToString();
                State.User user = state.ByToken(context.Request.Headers["Origin"].ToString()) ?? state.ByToken(context.Request.Query["token"].ToString());
                // a token a later sign-in replaced (the user signed in elsewhere): its session is gone, as a dropped one's
                bool replaced = user == null && context.Request.Headers["Origin"].ToString() != "";
                long queryId;
                if (user == null && long.TryParse(context.Request.Query["userId"].ToString(), out queryId))
                {
                    user = state.Get(queryId);
                }
                if (user != null)
                {
                    userId = user.Id;
                }
                if (requireUser && (state.DroppedSessions.Contains(userId) || replaced))
                {
                    context.Response.StatusCode = 404;
                    return null;
                }
            }
            if (userId == 0 && requireUser)
            {
                context.Response.StatusCode = 401;
                return null;
            }
            // the requested sub-protocol (a URL, not a valid token) is not echoed: a client on ClientWebSocket would refuse the reply
            WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
            return new Connection(socket, state.Verbose) { UserId = userId };
        }

        public static async Task Api(HttpContext context, State state)
        {
            Connection connection = await Accept(context, state, true);
            if (connection == null)
            {
                return;
            }
            lock (state.Sync)
            {
                // a second sign-in of the user: the earlier socket is told so (4001) and closed
                state.Get(connection.UserId).Api?.Close(4001);
                state.Get(connection.UserId).Api = connection;
            }
            await connection.Run(message =>
            {
                lock (state.Sync)
                {
                    if ((string)message["clientStatus"] == "QIGC0")
                    {
                        GameRoom.InviteGo(state, connection, message);
                    }
                }
            });
            lock (state.Sync)
            {
                State.User user = state.Get(connection.UserId);
                if (user.Api == connection)
                {
                    user.Api = null;
                }
            }
        }

        public static async Task Game(HttpContext context, State state)
        {
            Connection connection = await Accept(context, state, false);
            if (connection == null)
            {
                return;
            }
            connection.RoomId = context.Request.Query["roomId"].ToString();
            await connection.Run(message =>
            {
                lock (state.Sync)
                {
                    if (connection.UserId == 0 && state.Get((long?)message["userId"] ?? 0) != null)
                    {
                        // no token in the handshake: the player is the one the first frame names
                        connection.UserId = (long)message["userId"];
                    }
                    GameRoom.Dispatch(state, connection, message);
                }
            });
            lock (state.Sync)
            {
                GameRoom.Disconnected(state, connection);
            }
        }
    }
}
