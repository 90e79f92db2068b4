using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Com.Selreria.Game.Common;
using I2.Loc;
using QuizServer;
using Xunit;

namespace QuizTayo.Tests
{
    // One signed-in game for the 1vs1 tests, with the server's bot quick to come and to answer.
    public sealed class VersusFixture : IDisposable
    {
        public readonly Game Game;
        readonly double matchDelay = GameRoom.BotMatchDelay;
        readonly double thinkMin = GameRoom.BotThinkMin;
        readonly double thinkMax = GameRoom.BotThinkMax;

        public VersusFixture()
        {
            GameRoom.BotMatchDelay = 1;
            GameRoom.BotThinkMin = 0.3;
            GameRoom.BotThinkMax = 0.8;
            Game = new Game();
            Game.SignInAsGuest();
        }

        public void Dispose()
        {
            GameRoom.BotMatchDelay = matchDelay;
            GameRoom.BotThinkMin = thinkMin;
            GameRoom.BotThinkMax = thinkMax;
            Game.Dispose();
        }
    }

    public class OneVsOneTests : IClassFixture<VersusFixture>
    {
        readonly Game game;

        public OneVsOneTests(VersusFixture fixture)
        {
            game = fixture.Game;
            game.Output();
        }

        QuizServer.State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        bool Shows(string text)
        {
            return game.Screen().Contains(text);
        }

        void EnterWaitingRoom()
        {
            game.Call("LobbyActionManager", "MultiJoin", "1vs1Game");
            game.Until(() => game.Scene == "1vs1Game", 10, "the 1vs1 waiting room");
            game.Wait(0.5f);
        }

        void Match()
        {
            game.Call("OneVsOneRoomManager", "StartButton_WaitingRoom");
            game.Until(() => Shows("UserNickname_R: QuizBot"), 15, "the bot in the waiting room");
        }

        // Answers the first button of each quiz until the result shows; the quizzes shown.
        HashSet<long> PlayToResult()
        {
            HashSet<long> quizzes = new HashSet<long>();
            DateTime end = DateTime.Now.AddSeconds(120);
            while (!Game.Active("RoomManager/ResultPopup") && DateTime.Now < end)
            {
                quizzes.Add(GameInfo.quizId);
                game.Call("OneVsOneRoomManager", "SelectExample", "ExampleList0");
                game.Wait(0.3f);
            }
            game.Until(() => Game.Active("RoomManager/ResultPopup"), 5, "the result");
            return quizzes;
        }

        void Leave()
        {
            game.Call("OneVsOneRoomManager", "LobbyButtonWithPopup", "Out_Button");
            game.Until(() => game.Scene == "Lobby", 15, "the Lobby");
            game.Wait(1);
        }

        // The first entry shows the 1vs1 tutorial; its pages go on, skipping it enters the waiting room.
        [Fact]
        public void FirstEntryShowsTheTutorial()
        {
            game.State.ShowTutorials = true;
            try
            {
                game.Call("LobbyActionManager", "MultiJoin", "1vs1Game");
                game.Until(() => Game.Active("Tuto_1vs1Game"), 10, "the 1vs1 tutorial");
                Assert.Equal("OK", UnityEngine.PlayerPrefs.GetString("Tutorial_1vs1"));
                game.Call("Tutorial_1vs1Game", "NextButton", "0");
                game.Call("Tutorial_1vs1Game", "NextButton", "1");
                game.Until(() => Shows("PlayerNickname: QuizTayo"), 5, "the tutorial's opponent");
                game.Call("Tutorial_1vs1Game", "EndTutorial");
                game.Until(() => Game.TopText() == ScriptLocalization.Get("tutorial.skip"), 5, "the skip question");
                Game.ClickOnTop("OkButton");
                game.Until(() => game.Scene == "1vs1Game", 10, "the 1vs1 waiting room");
            }
            finally
            {
                game.State.ShowTutorials = false;
            }
            game.Wait(0.5f);
            Leave();
        }

        // No opponent comes (the server seats no bot): cancel after the cancel button shows; then the game's own 60 s time-out.
        [Fact]
        public void MatchingIsCancelledOrTimesOut()
        {
            EnterWaitingRoom();
            GameRoom.BotMatchDelay = 1000;
            try
            {
                game.Call("OneVsOneRoomManager", "StartButton_WaitingRoom");
                game.Until(() => Game.Active("CancelButton"), 10, "the cancel button");
                game.Call("OneVsOneRoomManager", "CancelButton_WaitingRoom", "CancelButton");
                game.Until(() => Game.Active("StartButton_ON"), 10, "the start button again");

                game.Call("OneVsOneRoomManager", "StartButton_WaitingRoom");
                game.Until(() => Game.TopText() == ScriptLocalization.Get("common.timeOutMatching"), 65, "the time-out popup");
                game.Until(() => Game.Active("StartButton_ON"), 10, "the start button again");
                Game.ClickOnTop("OkButton");
            }
            finally
            {
                GameRoom.BotMatchDelay = 1;
            }
            Leave();
        }

        // A phrase and an emoticon go to the room and show as my bubbles; the opponent's show on its side.
        [Fact]
        public void ChatsInTheRoom()
        {
            EnterWaitingRoom();
            Match();
            game.Call("OneVsOneRoomManager", "ChatPopupON");
            game.Wait(0.5f);
            game.Call("ChatPopup", "SendChat", "Hello");
            game.Until(() => Shows("Chat_Text_L: Hello"), 5, "my phrase");
            game.Until(() => !Game.Active("CoolTimeCover"), 10, "the chat's cool-down");
            game.Call("ChatPopup", "SendChat", "emo_03");
            game.Until(() => Game.Active("EmoticonChat_L"), 5, "my emoticon");
            lock (game.State.Sync)
            {
                // the bot does not chat: its message as the server would pass it on
                GameRoom room = game.State.Rooms.Values.Single();
                room.Seats.Single(s => s.UserId == Me.Id).Conn.Send(Sockets.Push("QCHS0", new { roomId = room.RoomId, userId = GameRoom.BotId, chatType = "Thanks" }));
            }
            game.Until(() => Shows("Chat_Text_R: Thanks"), 5, "the opponent's phrase");
            game.LeaveGame("OneVsOneRoomManager");
        }

        // The run-away "your turn" push in the waiting room opens its popup; Go leaves for the Lobby.
        [Fact]
        public void YourTurnPushInTheWaitingRoom()
        {
            EnterWaitingRoom();
            lock (game.State.Sync)
            {
                Me.Api.Send(Sockets.Push("QRSS0", new { userId = Me.Id, popupType = "TURN", content = "Ana has moved. It is your turn!" }));
            }
            game.Until(() => Game.Active("RunAwayTurnPopup"), 10, "the your-turn popup");
            Assert.Contains("ContentText: Ana has moved. It is your turn!", game.Screen());
            game.Call("RunAwayTurnPopup", "GoClick");
            game.Until(() => game.Scene == "Lobby", 15, "the Lobby");
            game.Wait(1);
        }

        // The invite list shows my friends, each once, however often it is opened; inviting one on line holds a room
        // for us; the friend comes and the game starts.
        [Fact]
        public void InvitesAFriend()
        {
            EnterWaitingRoom();
            QuizServer.State.User friend = game.State.Users[Me.Friends.First()];
            List<long> friends = Me.Friends.ToList();
            lock (game.State.Sync)
            {
                for (long id = 2001; id <= 2010; id++)      // more friends than the list's rows
                {
                    game.State.Users[id] = new QuizServer.State.User { Id = id, Nickname = "Pal" + id };
                    Me.Friends.Add(id);
                }
            }
            for (int i = 0; i < 2; i++)
            {
                game.Call("WaitRoomProfile", "InviteButtonAct");
                game.Wait(1);
                game.Call("InviteFriendPopup", "ClosePopup");
            }
            Assert.Equal(12, UnityEngine.Object.FindObjectsOfType<FriendItem>().Length);
            lock (game.State.Sync)
            {
                Me.Friends.Clear();
            }
            game.Call("WaitRoomProfile", "InviteButtonAct");
            game.Until(() => Game.Active("NoFriendText"), 10, "no friend to invite");
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<FriendItem>());
            game.Call("InviteFriendPopup", "ClosePopup");
            lock (game.State.Sync)
            {
                friends.ForEach(id => Me.Friends.Add(id));
            }

            game.Call("WaitRoomProfile", "InviteButtonAct");
            game.Until(() => Shows("UserNickname: " + friend.Nickname), 10, "the invite list");
            Assert.False(Game.Active("NoFriendText"));
            Assert.Contains("OnlineText: Online", game.Screen());
            // the row's invite button (the waiting room has one of that name too)
            UnityEngine.Object.FindObjectsOfType(typeof(FriendItem)).Cast<FriendItem>().Single(r => r.UserId == friend.Id).InviteButton_ON.onClick.Invoke();
            game.Until(() => Shows("UserNickname_R: " + friend.Nickname), 15, "the friend in the room");
            GameRoom room = game.State.Rooms.Values.Single();
            Assert.Equal(Me.Id, room.Inviter);
            Assert.Equal(friend.Id, room.Invitee);
            game.Until(() => Game.Active("WaitRoomCategory"), 10, "the category pick");
            game.LeaveGame("OneVsOneRoomManager");
        }

        // A friend's invite reaches me in the Lobby; Go joins the friend's room and the game starts; the friend
        // leaves during the game: I win it and can leave.
        [Fact]
        public void AcceptsAnInvite()
        {
            QuizServer.State.User friend = game.State.Users[Me.Friends.First()];
            GameRoom room;
            lock (game.State.Sync)
            {
                room = GameRoom.Invite(game.State, friend, Me, "VS");
            }
            // the friend in the room on its own game socket
            using ClientWebSocket socket = new ClientWebSocket();
            socket.ConnectAsync(new Uri(room.SocketUrl + "&userId=" + friend.Id), CancellationToken.None).Wait();
            Send(socket, new { clientStatus = "QJOC0", roomId = room.RoomId, userId = friend.Id });
            game.Until(() => { lock (game.State.Sync) { return room.Seats.Single().Conn != null; } }, 5, "the friend in the room");
            game.Until(() => Game.Active("Invite_Popup"), 10, "the invite popup");
            Assert.Contains("InviteNickname: " + friend.Nickname, game.Screen());
            game.Call("InvitePopup", "InviteGo", "InviteUserId");
            game.Until(() => game.Scene == "1vs1Game", 15, "the friend's room");
            game.Until(() => Shows("UserNickname_R: " + friend.Nickname), 15, "the friend in the room");
            game.Until(() => Game.Active("WaitRoomCategory"), 10, "the category pick");
            game.Until(() => Shows("QuizText:"), 25, "the first quiz");
            int wins = Me.VsWin;
            Send(socket, new { clientStatus = "QOTC0", roomId = room.RoomId, userId = friend.Id });
            game.Until(() => Game.Active("RoomManager/ResultPopup"), 10, "the result");
            Assert.Equal(wins + 1, Me.VsWin);
            Leave();
        }

        // A frame on a game socket of the test's own.
        static void Send(ClientWebSocket socket, object message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Newtonsoft.Json.JsonConvert.SerializeObject(message));
            socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        }

        // Enter, match the bot, pick a category, answer ten quizzes of the two categories picked, the result and
        // gold, a rematch, back to the waiting room, leave.
        [Fact]
        public void PlaysAGameAgainstTheBot()
        {
            long gold = Me.Gold;
            int games = Me.VsTotal;
            EnterWaitingRoom();
            Assert.Contains("UserNickname_R: ?", game.Screen());
            Match();

            game.Until(() => Game.Active("WaitRoomCategory"), 10, "the category pick");
            game.Call("WaitRoomCategory", "SelectCategory", "EDU");
            game.Until(() => GameInfo.myChoiceCategory == "EDU", 5, "my category");
            game.Until(() => Shows("QuizText:"), 20, "the first quiz after the curtain");
            string[] picked = { "EDU", GameInfo.userChoiceCategory };

            Assert.All(PlayToResult(), id => Assert.Contains(Quizzes.Find(id).category, picked));
            game.Until(() => Shows("Score_R:"), 10, "both scores on the result");
            Assert.Equal(games + 1, Me.VsTotal);
            Assert.True(Me.Gold == gold + 20 || Me.Gold == gold + 100, "gold " + Me.Gold);

            // the bot takes the rematch: the next game starts from its category pick
            game.Call("OneVsOneRoomManager", "RequestRematch");
            game.Until(() => !Game.Active("RoomManager/ResultPopup") && GameInfo.IS_Playing, 10, "the rematch");
            game.Until(() => Shows("QuizText:"), 25, "the rematch's first quiz");
            PlayToResult();
            Assert.Equal(games + 2, Me.VsTotal);

            game.Call("OneVsOneRoomManager", "GoToWaitingRoom");
            game.Until(() => Shows("UserNickname_R: ?"), 10, "the waiting room again");
            Assert.Empty(game.State.Rooms);
            Leave();
        }
    }
}
