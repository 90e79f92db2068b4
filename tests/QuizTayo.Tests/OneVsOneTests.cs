using System;
using System.Linq;
using Com.Selreria.Game.Common;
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

        // Answers the first button of each quiz until the result shows.
        void PlayToResult()
        {
            DateTime end = DateTime.Now.AddSeconds(120);
            while (!Game.Active("RoomManager/ResultPopup") && DateTime.Now < end)
            {
                game.Call("OneVsOneRoomManager", "SelectExample", "ExampleList0");
                game.Wait(0.3f);
            }
            game.Until(() => Game.Active("RoomManager/ResultPopup"), 5, "the result");
        }

        void Leave()
        {
            game.Call("OneVsOneRoomManager", "LobbyButtonWithPopup", "Out_Button");
            game.Until(() => game.Scene == "Lobby", 15, "the Lobby");
            game.Wait(1);
        }

        // J10 to J14: enter, match the bot, pick a category, answer ten quizzes, the result and gold, a rematch, back to the waiting room, leave.
        [Fact]
        public void PlaysAGameAgainstTheBot()
        {
            long gold = Me.Gold;
            EnterWaitingRoom();
            Assert.Contains("UserNickname_R: ?", game.Screen());
            Match();

            game.Until(() => Game.Active("WaitRoomCategory"), 10, "the category pick");
            game.Call("WaitRoomCategory", "SelectCategory", "EDU");
            game.Until(() => GameInfo.myChoiceCategory == "EDU", 5, "my category");
            game.Until(() => Shows("QuizText:"), 20, "the first quiz after the curtain");

            PlayToResult();
            game.Until(() => Shows("Score_R:"), 10, "both scores on the result");
            Assert.Equal(1, Me.VsTotal);
            Assert.True(Me.Gold == gold + 20 || Me.Gold == gold + 100, "gold " + Me.Gold);

            // the bot takes the rematch: the next game starts from its category pick
            game.Call("OneVsOneRoomManager", "RequestRematch");
            game.Until(() => !Game.Active("RoomManager/ResultPopup") && GameInfo.IS_Playing, 10, "the rematch");
            game.Until(() => Shows("QuizText:"), 25, "the rematch's first quiz");
            PlayToResult();
            Assert.Equal(2, Me.VsTotal);

            game.Call("OneVsOneRoomManager", "GoToWaitingRoom");
            game.Until(() => Shows("UserNickname_R: ?"), 10, "the waiting room again");
            Assert.Empty(game.State.Rooms);
            Leave();
        }
    }
}
