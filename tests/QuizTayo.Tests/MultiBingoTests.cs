using System;
using Com.Selreria.Game.Common;
using Xunit;

namespace QuizTayo.Tests
{
    public class MultiBingoTests : IClassFixture<VersusFixture>
    {
        readonly Game game;

        public MultiBingoTests(VersusFixture fixture)
        {
            game = fixture.Game;
            game.Output();
        }

        bool Shows(string text)
        {
            return game.Screen().Contains(text);
        }

        // J15 to J17: enter, match the bot, pick cells and answer their quizzes (a lost cell is retried for gold), the result, leave.
        [Fact]
        public void PlaysABingoAgainstTheBot()
        {
            QuizServer.State.User me = game.State.Users[UserInfo.userId];
            game.Call("LobbyActionManager", "MultiJoin", "MultiBingoGame");
            game.Until(() => game.Scene == "MultiBingoGame", 10, "the bingo waiting room");
            game.Wait(0.5f);
            Assert.Contains("UserNickname_R: ?", game.Screen());
            game.Call("MultiBingoRoomManager", "StartButton_WaitingRoom");
            game.Until(() => Shows("UserNickname_R: QuizBot"), 15, "the bot in the waiting room");
            game.Until(() => Shows("BingoText_L:"), 20, "the board");

            DateTime end = DateTime.Now.AddSeconds(150);
            int cell = 0;
            while (!Game.Active("RoomManager/ResultPopup") && DateTime.Now < end)
            {
                cell = cell % 9 + 1;
                game.Call("MultiBingoRoomManager", "SelectCategoryButton", "Category_" + cell);
                if (UnityEngine.Host.RunUntil(() => Game.Active("RoomManager/QuizPanel"), 1.5f))
                {
                    game.Call("MultiBingoRoomManager", "SelectAnswerButton", "ExampleList0");
                    UnityEngine.Host.RunUntil(() => !Game.Active("RoomManager/QuizPanel"), 3);
                }
            }
            game.Until(() => Game.Active("RoomManager/ResultPopup"), 5, "the result");
            Assert.Equal(1, me.BingoTotal);

            game.Call("MultiBingoRoomManager", "LobbyButtonWithPopup", "Out_Button");
            game.Until(() => game.Scene == "Lobby", 15, "the Lobby");
            game.Wait(1);
        }
    }
}
