using System;
using System.Linq;
using Com.Selreria.Game.Common;
using Newtonsoft.Json.Linq;
using QuizServer;
using State = QuizServer.State;
using UnityEngine;
using Xunit;

namespace QuizTayo.Tests
{
    public class RankingTests : IClassFixture<SignedInGame>
    {
        readonly Game game;

        public RankingTests(SignedInGame signedIn)
        {
            game = signedIn.Game;
            if (game.Scene != "Lobby")
            {
                game.Call(game.Scene == "EventGame" ? "EventRoomManager" : "RankingRoomManager", "ExitButton", "Canvas");   // after a failed test
            }
            game.Home(30);
        }

        State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        static GameAgent Agent
        {
            get { return (GameAgent)UnityEngine.Object.FindObjectOfType(typeof(GameAgent)); }
        }

        static bool Playing
        {
            get { return Agent != null && Agent.GetType().GetField("GameState").GetValue(Agent).ToString() == "PLAY"; }
        }

        // A touch on one of the four answers, the right one or a wrong one.
        void Answer(string roomManager, bool right)
        {
            GameObject pick = Agent.ExampleList.First(e => Quizzes.IsRight(GameInfo.quizId, int.Parse(e.tag.Substring("Example_".Length))) == right);
            game.Call(roomManager, "SelectExample", "RoomManager/" + pick.name);
        }

        // The list, its start button, two right answers and a wrong one: the result; retry starts again; exit goes back to the list.
        void PlayUntilWrong(int mode, string scene, string roomManager)
        {
            game.Call("LobbyActionManager", "RankingListShow", mode.ToString());
            game.Until(() => game.Screen().Contains("StartCountText: 5"), 10, "the ranking list");
            game.Until(() => game.Screen().Contains("UserNicknameText: Juan"), 5, "the ranks' rows");
            Assert.Contains("UserNicknameText: Ana", game.Screen());
            game.Call("RankingListPopup", "RankingStartButtonClick");
            game.Until(() => game.Scene == scene && Playing, 20, "the first quiz, after the count-down");

            for (int i = 0; i < 2; i++)
            {
                string quiz = Agent.QuizText.text;
                Answer(roomManager, true);
                game.Until(() => Agent.QuizText.text != quiz, 10, "the next quiz");
            }
            Answer(roomManager, false);
            game.Until(() => game.Screen().Contains("QuizPointText: 2<"), 10, "the result: two quizzes");
            Assert.Contains("RetryCount: 4", game.Screen());
            Assert.Equal(2, mode == 0 ? Me.WeeklyBest : Me.EventBest);

            game.Call(roomManager, "RetryButton", "Canvas");
            game.Until(() => !game.Screen().Contains("ResultPopup") && Playing, 20, "a new game");
            Assert.Equal(3, mode == 0 ? Me.WeeklyCount : Me.EventCount);

            game.Call(roomManager, "ExitButton", "Canvas");
            game.Until(() => game.Scene == "Lobby" && game.Screen().Contains("RankingList_Popup"), 15, "the list again");
        }

        // The weekly list (my rank, the plays left), the weekly game to the first wrong answer, retry, back.
        [Fact]
        public void WeeklyRankingGame()
        {
            PlayUntilWrong(0, "RankingGame", "RankingRoomManager");
        }

        // The weekly period ends while the list is open: the list asks again and shows my rank and reward in it, once;
        // a rank of 100 in three digits.
        [Fact]
        public void ClosedPeriodShowsMyLastRankOnce()
        {
            lock (game.State.Sync)
            {
                Me.WeeklyBest = 10;                 // second, after Juan's 16
                game.State.RankingPeriod = 2;
            }
            game.Call("LobbyActionManager", "RankingListShow", "0");
            game.Until(() => Game.Active("LatestRank_Popup"), 15, "my rank in the closed period");
            game.State.RankingPeriod = 7 * 86400;
            Assert.Contains("RewardText: 20", game.Screen());
            Assert.Equal(-1, Me.WeeklyBest);

            game.Call("PopupManager", "HomeButtonClick");
            game.Call("LobbyActionManager", "RankingListShow", "0");
            game.Until(() => game.Screen().Contains("UserNicknameText: Juan"), 10, "the list again");
            Assert.False(Game.Active("LatestRank_Popup"));

            // a hundredth place shows its three digits
            lock (game.State.Sync)
            {
                Me.ClosedRanks["Weekly"] = JObject.FromObject(new { beforeRank = 100, beforeRewardType = "Gold", beforeRewardVale = 100 });
            }
            game.Call("PopupManager", "HomeButtonClick");
            game.Call("LobbyActionManager", "RankingListShow", "0");
            game.Until(() => Game.Active("LatestRank_Popup"), 15, "my hundredth rank");
            LatestRankPopup latest = UnityEngine.Object.FindObjectOfType<LatestRankPopup>();
            Assert.Equal(new[] { 1, 0, 0 }, latest.numberContent.GetComponentsInChildren<NumberPrefab>(true).Select(n => Array.IndexOf(latest.numberSprites, n.NumberImage.sprite)));
        }

        // The event game, the same way; then a wrong first answer and the result popup's own retry button.
        [Fact]
        public void EventGame()
        {
            PlayUntilWrong(1, "EventGame", "EventRoomManager");

            game.Call("RankingListPopup", "RankingStartButtonClick");
            game.Until(() => game.Scene == "EventGame" && Playing, 20, "the first quiz, after the count-down");
            Answer("EventRoomManager", false);
            game.Until(() => game.Screen().Contains("QuizPointText: 0<"), 10, "the result: no quiz");
            EventResultPopup result = UnityEngine.Object.FindObjectOfType<EventResultPopup>();
            game.Call("EventResultPopup", "RequestRetry");
            game.Until(() => !game.Screen().Contains("ResultPopup") && Playing, 20, "a new game");
            Assert.True(result.RetryBtn.interactable);
            game.Call("EventRoomManager", "ExitButton", "Canvas");
            game.Until(() => game.Scene == "Lobby", 15, "the Lobby");
        }
    }
}
