using System;
using System.Linq;
using Com.Selreria.Game.Common;
using I2.Loc;
using Newtonsoft.Json.Linq;
using QuizServer;
using Xunit;

namespace QuizTayo.Tests
{
    public class MultiBingoTests : IClassFixture<VersusFixture>
    {
        readonly Game game;

        /// <summary>
        /// Tests here share fixture.Game; earlier output is dropped so this test reads only its
        /// own.
        /// </summary>
        public MultiBingoTests(VersusFixture fixture)
        {
            game = fixture.Game;
            game.Output();
        }

        bool Shows(string text)
        {
            return game.Screen().Contains(text);
        }

        // Enter, match the bot, pick cells and answer their quizzes (a lost cell is retried for gold), the result, a rematch, leave.
        [Fact]
        public void PlaysABingoAgainstTheBot()
        {
            QuizServer.State.User me = game.State.Users[UserInfo.userId];
            // left while the start count shows: the curtain's tween on the room that is gone is dropped, the Lobby's go on
            EnterAndStart();
            game.Until(() => Shows("CountText: 2"), 20, "the start count");
            game.LeaveGame("MultiBingoRoomManager");
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            game.Until(() => PopupManager.Instance.Buttons[3].localScale == UnityEngine.Vector3.one * 1.3f, 2, "the menu button grown");
            // A tween on the room that is gone would have logged an exception.
            Assert.DoesNotContain("Exception", game.Output());
            game.Call("PopupManager", "HomeButtonClick");

            game.Call("LobbyActionManager", "MultiJoin", "MultiBingoGame");
            game.Until(() => game.Scene == "MultiBingoGame", 10, "the bingo waiting room");
            game.Wait(0.5f);
            // Before the match the opponent's nickname shows as "?".
            Assert.Contains("UserNickname_R: ?", game.Screen());
            game.Call("MultiBingoRoomManager", "StartButton_WaitingRoom");
            game.Until(() => Shows("UserNickname_R: QuizBot"), 15, "the bot in the waiting room");
            game.Until(() => Shows("BingoText_L:"), 20, "the board");

            DateTime end = DateTime.Now.AddSeconds(150);
            int cell = 0;
            // Tries cells round until the result shows or 150 s pass; a cell whose quiz does not
            // open within 1.5 s is passed over.
            while (!Game.Active("RoomManager/ResultPopup") && DateTime.Now < end)
            {
                // Goes 1..9 and back to 1: from 0 it gives 1, from 9 it gives 1.
                cell = cell % 9 + 1;
                game.Call("MultiBingoRoomManager", "SelectCategoryButton", "Category_" + cell);
                if (UnityEngine.Host.RunUntil(() => Game.Active("RoomManager/QuizPanel"), 1.5f))
                {
                    // Always the first choice, right or wrong; the game ends either way.
                    game.Call("MultiBingoRoomManager", "SelectAnswerButton", "ExampleList0");
                    UnityEngine.Host.RunUntil(() => !Game.Active("RoomManager/QuizPanel"), 3);
                }
            }
            game.Until(() => Game.Active("RoomManager/ResultPopup"), 5, "the result");
            // One bingo game played and counted by the server.
            Assert.Equal(1, me.BingoTotal);

            // The bot takes the rematch; a new board comes
            game.Call("MultiBingoRoomManager", "RequestRematch");
            game.Until(() => !Game.Active("RoomManager/ResultPopup") && GameInfo.IS_Playing, 10, "the rematch");
            // the rematch countdown, left running, would send the player to Login in the middle of the new game
            Assert.False(MultiBingoGameAgent.Instance.IsInvoking("NumberAnimation"));
            game.Until(() => Shows("BingoText_L:"), 20, "the new board");
            game.LeaveGame("MultiBingoRoomManager");
        }

        // A lost cell may be tried again for gold; short of gold the server refuses and the game says so; a cell only
        // the bot lost is not mine to pay for.
        [Fact]
        public void RetryIsRefusedWithoutGold()
        {
            QuizServer.State.User me = game.State.Users[UserInfo.userId];
            EnterAndMatch();
            // Kept so the gold is put back at the end for the later tests.
            long gold = me.Gold;
            lock (game.State.Sync)
            {
                // One short of the retry price, so the retry must be refused.
                me.Gold = GameRoom.BingoRetryGold - 1;
            }
            // a free cell, its quiz answered wrong
            string cell = null;
            // The first cell whose quiz opens within 1.5 s; later cells are not tried once one is
            // found.
            for (int i = 1; i <= 9 && cell == null; i++)
            {
                game.Call("MultiBingoRoomManager", "SelectCategoryButton", "Category_" + i);
                if (UnityEngine.Host.RunUntil(() => Game.Active("RoomManager/QuizPanel"), 1.5f))
                {
                    cell = "Category_" + i;
                }
            }
            Assert.NotNull(cell);
            int answer;
            lock (game.State.Sync)
            {
                // The right answer is read from the server's seat of this user, under its lock.
                answer = game.State.Rooms.Values.Single().Seats.Single(s => s.UserId == me.Id).Quiz.answer;
            }
            // The first choice not tagged with the answer: with answer 2, the first button not
            // tagged "Example_2".
            string wrong = Enumerable.Range(0, 4).Select(i => "ExampleList" + i).First(b => UnityEngine.GameObject.Find(b).tag != "Example_" + answer);
            game.Call("MultiBingoRoomManager", "SelectAnswerButton", wrong);
            game.Until(() => !Game.Active("RoomManager/QuizPanel"), 5, "the wrong answer");

            game.Call("MultiBingoRoomManager", "SelectCategoryButton", cell);
            game.Until(() => Game.TopText() == ScriptLocalization.Get("common.notEnoughGold"), 5, "the not-enough-gold popup");
            // Refused without a charge: the gold is still one short.
            Assert.Equal(GameRoom.BingoRetryGold - 1, me.Gold);
            Game.ClickOnTop("OkButton");

            int lost = 0;
            string log = "";
            game.Until(() =>
            {
                // Output() clears on each read, so the log is gathered across calls.
                log += game.Output();
                lost = BotLostCell(log, cell);
                return lost > 0;
            }, 60, "a cell the bot lost");
            game.Call("MultiBingoRoomManager", "SelectCategoryButton", "Category_" + lost);
            game.Until(() => Game.Active("RoomManager/QuizPanel"), 5, "the quiz of the cell the bot lost");
            // Opening the quiz of a cell only the bot lost charges nothing.
            Assert.Equal(GameRoom.BingoRetryGold - 1, me.Gold);
            game.LeaveGame("MultiBingoRoomManager");
            lock (game.State.Sync)
            {
                me.Gold = gold;
            }
        }

        // With a bingo line made, each right answer runs the line's stars round its cells, and the answered cell opens again.
        [Fact]
        public void RightAnswersAfterABingoLine()
        {
            QuizServer.State.User me = game.State.Users[UserInfo.userId];
            double thinkMin = GameRoom.BotThinkMin;
            double thinkMax = GameRoom.BotThinkMax;
            // Static, so set only for the match made here and put back right after for the later
            // tests.
            GameRoom.BotThinkMin = GameRoom.BotThinkMax = 1000;   // the bot picks no cell in this game: the top row is mine
            EnterAndMatch();
            GameRoom.BotThinkMin = thinkMin;
            GameRoom.BotThinkMax = thinkMax;
            game.Until(() => MultiBingoGameAgent.Instance.GameState == GAME_STATE.PLAY, 10, "the cells open");
            // Cells 1, 2 and 3 make the top-row line; 5 is a right answer after it.
            foreach (int cell in new[] { 1, 2, 3, 5 })
            {
                game.Call("MultiBingoRoomManager", "SelectCategoryButton", "Category_" + cell);
                game.Until(() => Game.Active("RoomManager/QuizPanel"), 5, "the quiz of cell " + cell);
                int answer;
                lock (game.State.Sync)
                {
                    answer = game.State.Rooms.Values.Single().Seats.Single(s => s.UserId == me.Id).Quiz.answer;
                }
                string right = Enumerable.Range(0, 4).Select(i => "ExampleList" + i).First(b => UnityEngine.GameObject.Find(b).tag == "Example_" + answer);
                game.Call("MultiBingoRoomManager", "SelectAnswerButton", right);
                game.Until(() => !Game.Active("RoomManager/QuizPanel"), 5, "the right answer");
                // CategoryList is zero-based while the cell names count from 1.
                CategoryItem item = MultiBingoGameAgent.Instance.CategoryList[cell - 1];
                Assert.False(item.CoverPanel.activeSelf);
                Assert.True(item.CategoryButton.interactable);
            }
            Assert.DoesNotContain("Exception", game.Output());
            // The bingo count is shown in rich text, the number closed by </color>.
            Assert.Contains("1</color> BINGO", game.Screen());
            game.LeaveGame("MultiBingoRoomManager");
        }

        void EnterAndStart()
        {
            game.Call("LobbyActionManager", "MultiJoin", "MultiBingoGame");
            game.Until(() => game.Scene == "MultiBingoGame", 10, "the bingo waiting room");
            game.Wait(0.5f);
            game.Call("MultiBingoRoomManager", "StartButton_WaitingRoom");
        }

        void EnterAndMatch()
        {
            EnterAndStart();
            game.Until(() => Shows("UserNickname_R: QuizBot"), 15, "the bot in the waiting room");
            game.Until(() => Shows("BingoText_L:"), 20, "the board");
        }

        // The last cell the bot answered wrong other than `mine` (0 if none), from the game's log of its socket.
        static int BotLostCell(string log, string mine)
        {
            int cell = 0;
            // Only the QMAS0 answer lines; the JSON starts at the line's first '{'.
            foreach (string line in log.Split('\n').Where(l => l.Contains("\"QMAS0\"")))
            {
                JObject answer = JObject.Parse(line.Substring(line.IndexOf('{')));
                if ((long)answer["userId"] == GameRoom.BotId && !(bool)answer["isRight"] && "Category_" + answer["categoryIndex"] != mine)
                {
                    // Overwritten on each match, so the last such answer in the log wins.
                    cell = (int)answer["categoryIndex"];
                }
            }
            return cell;
        }
    }
}
