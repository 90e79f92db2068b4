// Stand-in for the QuizTayo game server: a 1vs1 or multi-bingo room on the game websocket, with matching, invites and a bot opponent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace QuizServer
{
    public class GameRoom
    {
        public const int VsQuestions = 10;
        public const int VsPlayTime = 15;              // seconds per question
        public const int BingoPlayTime = 120;          // seconds for the whole bingo game
        public const int BingoRetryGold = 50;
        public const long BotId = 99;
        public static readonly string[] Lines = { "123", "456", "789", "147", "258", "369", "159", "357" };

        // seconds the server waits; a test may shorten them
        public static double CategoryWait = 10.5;      // QOCS -> QOSS (the client shows its category pick and curtain meanwhile)
        public static double BotMatchDelay = 3;        // no other player asked for the same game: seat the bot after this
        public static double BotThinkMin = 2.5;
        public static double BotThinkMax = 6;

        public string RoomId;
        public string GameType;                        // "VS" or "MultiBingo"
        public int ServerId = 1;
        public readonly List<Seat> Seats = new List<Seat>();
        public long Inviter;
        public long Invitee;

        private readonly State state;
        private int seq;                               // bumped on every phase change; a timer of an older phase does nothing
        private bool playing;
        private int quizNo;
        private Quizzes.Quiz current;
        private long questionSent;
        private readonly List<long> served = new List<long>();
        private readonly string[] cells = new string[10];
        private readonly long[] owner = new long[10];
        private readonly long[] lockedBy = new long[10];
        private readonly HashSet<long>[] failed = new HashSet<long>[10];   // bingo: who lost each cell

        // users waiting for a match, by game type
        private static readonly Dictionary<State, Dictionary<string, List<long>>> waiting = new Dictionary<State, Dictionary<string, List<long>>>();

        public class Seat
        {
            public long UserId;
            public Connection Conn;
            public bool IsBot;
            public bool Answered;
            public long Points;
            public int Rights;
            public int Combo;
            public int MaxCombo;
            public float UsedTime;
            public Quizzes.Quiz Quiz;                  // bingo: the quiz this seat is answering
            public string Category;                    // 1vs1: the category picked for this game
            public int Cell;
        }

        public GameRoom(State state, string gameType)
        {
            this.state = state;
            GameType = GameTypeOf(gameType);
            RoomId = "R" + state.NextId();
            state.Rooms[RoomId] = this;
        }

        // GAME_TYPE by name or by number (MultiBingo = 11); anything else plays 1vs1
        private static string GameTypeOf(string gameType)
        {
            return gameType == "MultiBingo" || gameType == "11" ? "MultiBingo" : "VS";
        }

        public string SocketUrl
        {
            get { return state.WsUrl(Sockets.GamePath + "?roomId=" + RoomId); }
        }

        private int PlayTime
        {
            get { return GameType == "VS" ? VsPlayTime : BingoPlayTime; }
        }

        // Runs `action` under the state lock after `seconds`, unless the room moved on to another phase meanwhile.
        private void After(double seconds, Action action)
        {
            int phase = seq;
            Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(t =>
            {
                lock (state.Sync)
                {
                    if (phase == seq && state.Rooms.ContainsKey(RoomId))
                    {
                        action();
                    }
                }
            });
        }

        private double Think()
        {
            return BotThinkMin + state.Random.NextDouble() * (BotThinkMax - BotThinkMin);
        }

        private void SendAll(JObject message, Seat except = null)
        {
            foreach (Seat seat in Seats)
            {
                if (seat.Conn != null && seat != except)
                {
                    seat.Conn.Send(message);
                }
            }
        }

        // The same message to everyone, with the requestCode only on the copy for the one who asked.
        private void Broadcast(JObject request, Seat asker, string serverStatus, object fields)
        {
            foreach (Seat seat in Seats)
            {
                if (seat.Conn != null)
                {
                    seat.Conn.Send(Sockets.Reply(seat == asker ? request : null, serverStatus, fields));
                }
            }
        }

        private Seat SeatOf(long userId)
        {
            return Seats.FirstOrDefault(s => s.UserId == userId);
        }

        private Seat Other(Seat seat)
        {
            return Seats.FirstOrDefault(s => s != seat);
        }

        // ---------------------------------------------------------------- matching (HTTP requestMatching) and invites

        // REQ: pair with another waiting player of the same game, or with the bot a little later. The QMCS push goes on the API socket.
        public static void RequestMatching(State state, State.User user, string gameType)
        {
            List<long> queue = Queue(state, gameType);
            queue.Remove(user.Id);
            long other = queue.FirstOrDefault(id => state.Get(id) != null && state.Get(id).Api != null);
            if (other != 0)
            {
                queue.Remove(other);
                GameRoom room = new GameRoom(state, gameType);
                room.Seats.Add(new Seat { UserId = other });
                room.Seats.Add(new Seat { UserId = user.Id });
                room.Matched(other);
                room.Matched(user.Id);
                return;
            }
            queue.Add(user.Id);
            Task.Delay(TimeSpan.FromSeconds(BotMatchDelay)).ContinueWith(t =>
            {
                lock (state.Sync)
                {
                    if (queue.Remove(user.Id))
                    {
                        GameRoom room = new GameRoom(state, gameType);
                        room.Seats.Add(new Seat { UserId = user.Id });
                        room.Seats.Add(new Seat { UserId = BotId, IsBot = true });
                        room.Matched(user.Id);
                    }
                }
            });
        }

        public static bool CancelMatching(State state, State.User user, string gameType)
        {
            return Queue(state, gameType).Remove(user.Id);
        }

        private static List<long> Queue(State state, string gameType)
        {
            Dictionary<string, List<long>> byType;
            if (!waiting.TryGetValue(state, out byType))
            {
                byType = new Dictionary<string, List<long>>();
                waiting[state] = byType;
            }
            List<long> queue;
            if (!byType.TryGetValue(gameType, out queue))
            {
                queue = new List<long>();
                byType[gameType] = queue;
            }
            return queue;
        }

        private void Matched(long userId)
        {
            State.User user = state.Get(userId);
            if (user != null && user.Api != null)
            {
                user.Api.Send(Sockets.Push("QMCS0", new { userId = userId, roomId = RoomId, isMatching = true, gameSocketUrl = SocketUrl, serverId = ServerId, gameType = GameType }));
            }
        }

        // PUT invite/{uid}/{friendId}/{gameType}: a room held for the inviter; a player on line gets QISS, a seeded player accepts by itself.
        public static GameRoom Invite(State state, State.User inviter, State.User friend, string gameType)
        {
            GameRoom room = new GameRoom(state, gameType);
            room.Inviter = inviter.Id;
            room.Invitee = friend.Id;
            room.Seats.Add(new Seat { UserId = inviter.Id });
            if (friend.Api != null)
            {
                friend.Api.Send(Sockets.Push("QISS0", new
                {
                    userId = friend.Id,
                    roomId = room.RoomId,
                    sendUserId = inviter.Id,
                    sendUserLevel = inviter.Level,
                    sendUserNickname = inviter.Nickname,
                    userGrade = inviter.Grade,
                    iconCount = inviter.IconCount,
                    vitaminCount = 1,
                    sendUserCharacter = state.CharacterJson(inviter),
                    gameType = room.GameType,
                    gameSocketUrl = room.SocketUrl,
                    serverId = room.ServerId
                }));
            }
            else
            {
                // nobody to ask: the friend accepts a few seconds later (once the inviter is in) and plays as the bot does
                room.AcceptLater(friend.Id);
            }
            return room;
        }

        private void AcceptLater(long friendId)
        {
            After(BotMatchDelay, () =>
            {
                Seat inviter = SeatOf(Inviter);
                if (Seats.Count == 1 && inviter != null && inviter.Conn == null)
                {
                    AcceptLater(friendId);
                }
                else if (Seats.Count == 1 && inviter != null)
                {
                    Seats.Add(new Seat { UserId = friendId, IsBot = true });
                    Joined();
                }
            });
        }

        // QIGC0 on the API socket: the invitee presses Go.
        public static void InviteGo(State state, Connection connection, JObject request)
        {
            GameRoom room;
            string roomId = (string)request["roomId"];
            bool open = roomId != null && state.Rooms.TryGetValue(roomId, out room) && room.SeatOf(room.Inviter) != null && room.Seats.Count == 1;
            connection.Send(Sockets.Reply(request, open ? "QIGS0" : "QIGS9", new { userId = connection.UserId, roomId = roomId, sendUserId = (long?)request["sendUserId"] ?? 0 }));
        }

        // ---------------------------------------------------------------- game socket

        public static void Dispatch(State state, Connection connection, JObject request)
        {
            string roomId = (string)request["roomId"];
            if (string.IsNullOrEmpty(roomId))
            {
                roomId = connection.RoomId;
            }
            GameRoom room;
            if (string.IsNullOrEmpty(roomId) || !state.Rooms.TryGetValue(roomId, out room))
            {
                State.User user = state.Get(connection.UserId);
                if ((string)request["clientStatus"] == "QJOC0" && ((bool?)request["isInvite"] ?? false) && user != null)
                {
                    // the inviter has gone: a list of one sends the invitee back to the Lobby
                    JObject me = JObject.FromObject(new { userId = user.Id, userCharacter = state.CharacterJson(user), userNickname = user.Nickname, userLevel = user.Level, userGrade = user.Grade, iconCount = user.IconCount, userGold = user.Gold });
                    connection.Send(Sockets.Reply(request, "QJOS0", new { roomId = roomId, userId = user.Id, playTime = VsPlayTime, gameType = GameTypeOf((string)request["gameType"]), userList = new[] { me } }));
                    return;
                }
                string status = (string)request["clientStatus"] ?? "Q??C0";
                connection.Send(Sockets.Reply(request, status.Substring(0, Math.Min(3, status.Length)) + "S2", new { userId = connection.UserId, roomId = roomId }));
                return;
            }
            connection.RoomId = room.RoomId;
            room.Handle(connection, request);
        }

        public static void Disconnected(State state, Connection connection)
        {
            GameRoom room;
            if (connection.RoomId != null && state.Rooms.TryGetValue(connection.RoomId, out room))
            {
                Seat seat = room.SeatOf(connection.UserId);
                if (seat != null && seat.Conn == connection)
                {
                    room.Leave(seat, null);
                }
            }
        }

        private void Handle(Connection connection, JObject request)
        {
            string status = (string)request["clientStatus"];
            Seat seat = SeatOf(connection.UserId);
            if (status == "QJOC0")
            {
                Join(connection, request);
                return;
            }
            if (seat == null)
            {
                connection.Send(Sockets.Reply(request, status.Substring(0, 3) + "S2", new { userId = connection.UserId, roomId = RoomId }));
                return;
            }
            switch (status)
            {
                case "QCCC0":
                    seat.Category = (string)request["category"];
                    Broadcast(request, seat, "QCCS0", new { roomId = RoomId, userId = seat.UserId, category = (string)request["category"] });
                    break;
                case "QOAC0":
                    VsAnswer(seat, request);
                    break;
                case "QMQC0":
                    BingoPick(seat, request);
                    break;
                case "QMAC0":
                    BingoAnswer(seat, request);
                    break;
                case "QCHC0":
                    Broadcast(request, seat, "QCHS0", new { roomId = RoomId, userId = seat.UserId, chatType = (string)request["chatType"] });
                    break;
                case "QOGC0":
                    Again(seat, request);
                    break;
                case "QOTC0":
                    Leave(seat, request);
                    break;
                default:
                    connection.Send(Sockets.Reply(request, "InalidWebsocketMessageSet", new { userId = seat.UserId, roomId = RoomId }));
                    break;
            }
        }

        private JObject UserJson(Seat seat)
        {
            State.User user = state.Get(seat.UserId);
            return JObject.FromObject(new
            {
                userId = user.Id,
                userCharacter = state.CharacterJson(user),
                userNickname = user.Nickname,
                userLevel = user.Level,
                userGrade = user.Grade,
                iconCount = user.IconCount,
                userGold = user.Gold
            });
        }

        private void Join(Connection connection, JObject request)
        {
            Seat seat = SeatOf(connection.UserId);
            if (seat == null)
            {
                if (Seats.Count >= 2 || (Invitee != 0 && connection.UserId != Invitee))
                {
                    connection.Send(Sockets.Reply(request, "QJOS4", new { userId = connection.UserId, roomId = RoomId }));
                    return;
                }
                seat = new Seat { UserId = connection.UserId };
                Seats.Add(seat);
            }
            seat.Conn = connection;
            if (Seats.Count < 2 || Seats.Any(s => !s.IsBot && s.Conn == null))
            {
                // the first one in: wait for the other (an invitee whose inviter has gone gets a list of one and goes back)
                connection.Send(Sockets.Reply(request, "QJOS0", new { roomId = RoomId, userId = connection.UserId, playTime = PlayTime, gameType = GameType, userList = Seats.Where(s => s.Conn != null || s.IsBot).Select(UserJson) }));
                return;
            }
            Joined(request, seat);
        }

        // Both seats are filled: everyone gets the list of two, then the game starts.
        private void Joined(JObject request = null, Seat asker = null)
        {
            Broadcast(request, asker, "QJOS0", new { roomId = RoomId, userId = asker != null ? asker.UserId : Seats[0].UserId, playTime = PlayTime, gameType = GameType, userList = Seats.Select(UserJson) });
            seq++;
            After(1, Start);
        }

        private void Start()
        {
            seq++;
            playing = true;
            quizNo = 0;
            foreach (Seat s in Seats)
            {
                s.Points = 0;
                s.Rights = 0;
                s.Combo = 0;
                s.MaxCombo = 0;
                s.UsedTime = 0;
                s.Quiz = null;
                s.Category = null;
            }
            if (GameType == "VS")
            {
                SendAll(Sockets.Push("QOCS0", new { roomId = RoomId, waitTime = 10 }));
                foreach (Seat bot in Seats.Where(s => s.IsBot))
                {
                    After(2, () =>
                    {
                        bot.Category = Quizzes.Categories[state.Random.Next(Quizzes.Categories.Length)];
                        SendAll(Sockets.Push("QCCS0", new { roomId = RoomId, userId = bot.UserId, category = bot.Category }));
                    });
                }
                After(CategoryWait, NextQuestion);
            }
            else
            {
                for (int i = 1; i <= 9; i++)
                {
                    cells[i] = Quizzes.Categories[state.Random.Next(Quizzes.Categories.Length)];
                    owner[i] = 0;
                    lockedBy[i] = 0;
                    failed[i] = new HashSet<long>();
                }
                SendAll(Sockets.Push("QMSS0", new
                {
                    roomId = RoomId,
                    retryGold = BingoRetryGold,
                    totalPlayTime = BingoPlayTime,
                    categoryList = Enumerable.Range(1, 9).Select(i => new { index = i, category = cells[i] })
                }));
                foreach (Seat bot in Seats.Where(s => s.IsBot))
                {
                    After(6 + Think(), () => BotPick(bot));
                }
                After(BingoPlayTime + 6, FinishBingo);
            }
        }

        // ---------------------------------------------------------------- 1vs1

        private void NextQuestion()
        {
            seq++;
            quizNo++;
            if (quizNo > VsQuestions)
            {
                FinishVs();
                return;
            }
            // the picked categories in turn (any, if nobody picked one)
            List<string> picked = Seats.Where(s => s.Category != null).Select(s => s.Category).ToList();
            current = Quizzes.Pick(state.Random, served, picked.Count > 0 ? picked[quizNo % picked.Count] : null);
            questionSent = State.Now();
            foreach (Seat s in Seats)
            {
                s.Answered = false;
            }
            SendAll(Sockets.Push(quizNo == 1 ? "QOSS0" : "QONS0", new { roomId = RoomId, quizList = Quizzes.List(current) }));
            double hold = quizNo == 1 ? 4 : 1;         // the client shows the first quiz after its curtain, the others after 1 s
            foreach (Seat bot in Seats.Where(s => s.IsBot))
            {
                After(hold + Think(), () => VsScore(bot, state.Random.NextDouble() < 0.6 ? current.answer : current.answer % 4 + 1, null));
            }
            After(hold + VsPlayTime + 2, () =>
            {
                seq++;
                After(0.5, NextQuestion);
            });
        }

        private void VsAnswer(Seat seat, JObject request)
        {
            if (!playing || current == null || seat.Answered || (long?)request["quizId"] != current.quizId)
            {
                seat.Conn.Send(Sockets.Reply(request, "QOAS1", new { roomId = RoomId, userId = seat.UserId }));
                return;
            }
            VsScore(seat, (int?)request["answer"] ?? 0, request);
        }

        private void VsScore(Seat seat, int answer, JObject request)
        {
            if (seat.Answered)
            {
                return;
            }
            seat.Answered = true;
            bool right = current.answer == answer;
            float used = Math.Min(VsPlayTime, (State.Now() - questionSent) / 1000f);
            seat.UsedTime += used;
            seat.Combo = right ? seat.Combo + 1 : 0;
            seat.MaxCombo = Math.Max(seat.MaxCombo, seat.Combo);
            long point = right ? 100 + (seat.Combo - 1) * 20 : 0;
            seat.Points += point;
            seat.Rights += right ? 1 : 0;
            Broadcast(request, seat, "QOAS0", new { roomId = RoomId, userId = seat.UserId, userList = new[] { new { userId = seat.UserId, isRight = right, getPoint = point, combo = seat.Combo } } });
            if (Seats.All(s => s.Answered))
            {
                seq++;
                After(1.5, NextQuestion);
            }
        }

        private void FinishVs()
        {
            playing = false;
            current = null;
            JArray results = new JArray();
            foreach (Seat seat in Seats)
            {
                Seat other = Other(seat);
                string result = other == null || seat.Points > other.Points ? "WIN" : seat.Points < other.Points ? "LOSE" : "DRAW";
                State.User user = state.Get(seat.UserId);
                if (!seat.IsBot)
                {
                    user.VsTotal++;
                    user.VsWin += result == "WIN" ? 1 : 0;
                    user.VsDraw += result == "DRAW" ? 1 : 0;
                }
                JObject entry = Rewards(seat, result == "WIN" ? 30 : 10, result == "WIN" ? 100 : 20);
                entry["userNickname"] = user.Nickname;
                entry["result"] = result;
                entry["usedTime"] = seat.UsedTime;
                entry["totalPoint"] = seat.Points;
                entry["score"] = seat.Rights;
                entry["combo"] = seat.MaxCombo;
                results.Add(entry);
            }
            SendAll(Sockets.Push("QORS0", new { roomId = RoomId, retryVitamin = 1, resultList = results }));
        }

        // Exp and gold for a finished game (level-up fields as the result popups read them); the bot gains nothing.
        private JObject Rewards(Seat seat, long exp, long gold)
        {
            State.User user = state.Get(seat.UserId);
            int levelBefore = user.Level;
            bool levelUp = false;
            if (!seat.IsBot)
            {
                levelUp = State.AddExp(user, exp);
                user.Gold += gold;
            }
            return JObject.FromObject(new
            {
                userId = user.Id,
                userGrade = user.Grade,
                iconCount = user.IconCount,
                isLevelUp = levelUp,
                userLevel = user.Level,
                userExp = user.Exp,
                prevMaxUserExp = State.MaxExp(levelBefore),
                maxUserExp = State.MaxExp(user.Level),
                totalExp = exp,
                expWin = exp,
                expCharacter = 0,
                totalGold = gold,
                goldWin = gold,
                goldCharacter = 0,
                userGold = user.Gold
            });
        }

        // ---------------------------------------------------------------- multi-bingo

        private List<string> LinesOf(long userId)
        {
            return Lines.Where(line => line.All(c => owner[c - '0'] == userId)).ToList();
        }

        private JArray BingoUsers()
        {
            return new JArray(Seats.Select(s =>
            {
                List<string> lines = LinesOf(s.UserId);
                return JObject.FromObject(new { userId = s.UserId, bingoStatus = lines.Count > 0 ? "BINGO_POP" : "NONE", bingoList = lines });
            }));
        }

        private void BingoPick(Seat seat, JObject request)
        {
            int index = (int?)request["categoryIndex"] ?? 0;
            bool retry = (bool?)request["isRetry"] ?? false;
            State.User user = state.Get(seat.UserId);
            string fail = null;
            if (!playing || index < 1 || index > 9 || seat.Quiz != null)
            {
                fail = "QMQS1";
            }
            else if (owner[index] != 0)
            {
                fail = "QMQS4";
            }
            else if (lockedBy[index] != 0)
            {
                fail = "QMQS2";
            }
            else if (failed[index].Contains(seat.UserId) && user.Gold < BingoRetryGold)
            {
                fail = "QMQS3";
            }
            if (fail != null)
            {
                seat.Conn.Send(Sockets.Reply(request, fail, new { roomId = RoomId, userId = seat.UserId, categoryIndex = index, isRetry = retry, userGold = user.Gold }));
                return;
            }
            Pick(seat, index, request);
        }

        private void Pick(Seat seat, int index, JObject request)
        {
            State.User user = state.Get(seat.UserId);
            bool retry = failed[index].Contains(seat.UserId);
            if (retry && !seat.IsBot)
            {
                user.Gold -= BingoRetryGold;
            }
            lockedBy[index] = seat.UserId;
            seat.Cell = index;
            seat.Quiz = Quizzes.Pick(state.Random, served, cells[index]);
            foreach (Seat s in Seats.Where(s => s.Conn != null))
            {
                JObject fields = JObject.FromObject(new { roomId = RoomId, userId = seat.UserId, userNickname = user.Nickname, categoryIndex = index, isRetry = retry, userGold = user.Gold });
                if (s == seat)
                {
                    fields["quizList"] = Quizzes.List(seat.Quiz);
                }
                s.Conn.Send(Sockets.Reply(s == seat ? request : null, "QMQS0", fields));
            }
        }

        private void BingoAnswer(Seat seat, JObject request)
        {
            int index = (int?)request["categoryIndex"] ?? 0;
            if (!playing || seat.Quiz == null || index != seat.Cell)
            {
                seat.Conn.Send(Sockets.Reply(request, "QMAS1", new { roomId = RoomId, userId = seat.UserId, categoryIndex = index }));
                return;
            }
            Answered(seat, seat.Quiz.answer == ((int?)request["answer"] ?? 0), request);
        }

        private void Answered(Seat seat, bool right, JObject request)
        {
            int index = seat.Cell;
            seat.Quiz = null;
            lockedBy[index] = 0;
            if (right)
            {
                owner[index] = seat.UserId;
                seat.Rights++;
                seat.Points += 100;
            }
            else
            {
                failed[index].Add(seat.UserId);
            }
            Broadcast(request, seat, "QMAS0", new { roomId = RoomId, userId = seat.UserId, categoryIndex = index, isRight = right, isGoldTime = false, userList = BingoUsers() });
            if (Enumerable.Range(1, 9).All(i => owner[i] != 0))
            {
                seq++;
                After(2, FinishBingo);
            }
        }

        private void BotPick(Seat bot)
        {
            if (!playing)
            {
                return;
            }
            List<int> free = Enumerable.Range(1, 9).Where(i => owner[i] == 0 && lockedBy[i] == 0).ToList();
            if (free.Count > 0 && bot.Quiz == null)
            {
                Pick(bot, free[state.Random.Next(free.Count)], null);
                After(3.5, () =>
                {
                    if (bot.Quiz != null)
                    {
                        Answered(bot, state.Random.NextDouble() < 0.55, null);
                    }
                });
            }
            After(3.5 + Think(), () => BotPick(bot));
        }

        private void FinishBingo()
        {
            seq++;
            playing = false;
            JArray results = new JArray();
            foreach (Seat seat in Seats)
            {
                Seat other = Other(seat);
                int mine = LinesOf(seat.UserId).Count;
                int theirs = other == null ? -1 : LinesOf(other.UserId).Count;
                int cmp = mine != theirs ? mine.CompareTo(theirs) : other == null ? 1 : seat.Rights.CompareTo(other.Rights);
                string result = cmp > 0 ? "WIN" : cmp < 0 ? "LOSE" : "DRAW";
                State.User user = state.Get(seat.UserId);
                if (!seat.IsBot)
                {
                    user.BingoTotal++;
                    user.BingoWin += result == "WIN" ? 1 : 0;
                    user.BingoDraw += result == "DRAW" ? 1 : 0;
                }
                JObject entry = Rewards(seat, result == "WIN" ? 30 : 10, result == "WIN" ? 100 + mine * 50 : 20 + mine * 50);
                List<string> lines = LinesOf(seat.UserId);
                entry["userNickname"] = user.Nickname;
                entry["result"] = result;
                entry["bingoCount"] = mine;
                entry["point"] = seat.Points;
                entry["score"] = seat.Rights;
                entry["bingoStatus"] = lines.Count > 0 ? "BINGO_POP" : "NONE";
                entry["bingoList"] = new JArray(lines);
                entry["expBingo"] = 0;
                entry["goldBingo"] = mine * 50;
                results.Add(entry);
            }
            SendAll(Sockets.Push("QMRS0", new { roomId = RoomId, categoryIndex = 1, retryVitamin = 1, resultList = results }));
        }

        // ---------------------------------------------------------------- rematch and leaving

        private void Again(Seat seat, JObject request)
        {
            string type = (string)request["retryType"];
            Seat other = Other(seat);
            if (playing || other == null)
            {
                seat.Conn.Send(Sockets.Reply(request, "QOGS2", new { roomId = RoomId, userId = seat.UserId, retryType = type, gameType = GameType }));
                return;
            }
            if (type == "CANCEL")
            {
                return;
            }
            if (type == "REQ" && !other.IsBot)
            {
                other.Conn?.Send(Sockets.Push("QOGS0", new { roomId = RoomId, userId = seat.UserId, retryType = "ASK", gameType = GameType }));
                return;
            }
            // OK from the asked player, or a request the bot accepts
            seq++;
            After(type == "REQ" ? 1 : 0, () =>
            {
                foreach (Seat s in Seats.Where(s => !s.IsBot))
                {
                    if (!State.Spend(state.Get(s.UserId), 1))
                    {
                        s.Conn?.Send(Sockets.Push("QOGS3", new { roomId = RoomId, userId = s.UserId, retryType = "OK", gameType = GameType }));
                        return;
                    }
                }
                SendAll(Sockets.Push("QOGS0", new { roomId = RoomId, userId = seat.UserId, retryType = "OK", gameType = GameType }));
                seq++;
                After(1.5, Start);
            });
        }

        private void Leave(Seat seat, JObject request)
        {
            Broadcast(request, seat, "QOTS0", new { roomId = RoomId, userId = seat.UserId });
            if (request == null)
            {
                seat.Conn = null;
            }
            Seats.Remove(seat);
            seq++;
            bool stays = Seats.Any(s => !s.IsBot && s.Conn != null);
            if (playing && stays)
            {
                // the game under way ends: the one who stays wins it
                if (GameType == "VS")
                {
                    FinishVs();
                }
                else
                {
                    FinishBingo();
                }
            }
            playing = false;
            if (!stays)
            {
                state.Rooms.Remove(RoomId);
            }
        }
    }
}
