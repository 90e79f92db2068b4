// The single game, from the stage map through the ten quizzes to the result, on one signed-in guest.
using System;
using System.Linq;
using Com.Selreria.Game.Common;
using QuizServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace QuizTayo.Tests
{
    /// <summary>
    /// All tests share one signed-in guest through the class fixture, so any test that changes the
    /// guest's state puts it back before it ends.
    /// </summary>
    public class SingleGameTests : IClassFixture<SignedInGame>
    {
        readonly Game game;

        public SingleGameTests(SignedInGame fixture)
        {
            game = fixture.Game;
            // Each test starts in the Lobby, even when the previous test left a stage being
            // played.
            ToLobby();
        }

        QuizServer.State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        // The map shows the five chapters of ten stages, the first chapter's stars and only the rankers at or below and
        // above my level; a chapter's ad gives its reward once; past the first chapter the review is asked for, until given.
        [Fact]
        public void StageMapShowsTheStagesAndTheChapterAdRewards()
        {
            // The level is 1 only while the map opens; restoring it right after keeps the shared
            // guest unchanged for the other tests.
            int level = Me.Level;
            Me.Level = 1;
            OpenMap();
            Me.Level = level;
            string screen = game.Screen();
            Assert.Contains("stageNameText: Chapter 1", screen);
            int stars = 0;
            for (int stage = 1; stage <= QuizServer.State.StagesPerChapter; stage++)
            {
                stars += Me.StageOf(1, stage).Stars;
            }
            // Each stage can give up to three stars, so ten stages read as "n/30".
            Assert.Contains("stageStarText: " + stars + "/" + 3 * QuizServer.State.StagesPerChapter, screen);
            Assert.Contains("StageText: 1 - 1", screen);
            Assert.Contains("StageText: 5 - 10", screen);
            SingleListPopup map = UnityEngine.Object.FindObjectOfType<SingleListPopup>();
            Assert.Equal(-1, map.previousLevel);
            Assert.Equal("Ana", map.nextNickname);

            long gems = Me.Gem;
            Assert.True(Game.Active("AdButtonObjects0"));
            game.Call("SingleListPopup", "AdButtonClick", "0");
            game.Until(() => !Game.Active("AdButtonObjects0"), 5, "the ad button to go");
            // The first chapter's ad gives 3 gems, and the chapter is recorded so the ad button
            // stays hidden afterwards.
            Assert.Equal(gems + 3, Me.Gem);
            Assert.Contains(1, Me.StageAdsTaken);

            game.Call("PopupManager", "HomeButtonClick");
            // Being past the first chapter only while the map opens is enough to bring up the
            // review prompt.
            Me.LastChapter = 2;
            OpenMap();
            Me.LastChapter = 1;
            game.Until(() => ReviewAsked(), 5, "the review prompt");
            game.Call("LobbyActionManager", "ReviewSelect", "NO");
            // Once the prompt is answered, ReviewDone stays set and the prompt is not asked again.
            game.Until(() => Me.ReviewDone && !ReviewAsked(), 5, "the review prompt to close");
        }

        // The stage's detail, the X2 item bought with gold; entering without it (the popup closed and opened again)
        // gives the gold back; entering with it spends it; entering spends a vitamin and opens the game.
        [Fact]
        public void EnteringAStageWithTheX2ItemSpendsGoldAndAVitamin()
        {
            long gold = Me.Gold;
            int vitamins = Me.Vitamin;
            SelectFirstStage();
            Assert.Contains("ItemPriceText: " + HttpApi.ItemPrice, game.Screen());
            game.Call("SingleSelectPopup", "ItemClick");
            game.Until(() => Game.Active("ItemCheckObject"), 5, "the X2 item");
            // The gold is taken when the item is clicked, not when the stage is entered.
            Assert.Equal(gold - HttpApi.ItemPrice, Me.Gold);
            game.Call("SingleSelectPopup", "CloseClick");
            SelectFirstStage();
            Assert.False(Game.Active("ItemCheckObject"));
            game.Call("SingleSelectPopup", "StartClick");
            WaitForQuiz(1);
            Assert.False(GameInfo.useItem);
            // Closing and reopening the popup dropped the item, so its price has come back.
            Assert.Equal(gold, Me.Gold);
            ToLobby();

            SelectFirstStage();
            game.Call("SingleSelectPopup", "ItemClick");
            game.Until(() => Game.Active("ItemCheckObject"), 5, "the X2 item");
            Assert.Equal(gold - HttpApi.ItemPrice, Me.Gold);
            game.Call("SingleSelectPopup", "StartClick");
            WaitForQuiz(1);
            // One vitamin for each of the two entries in this test.
            Assert.Equal(vitamins - 2, Me.Vitamin);
            Assert.True(GameInfo.useItem);
            Assert.Equal(1, GameInfo.chapterNumber);
            Assert.Equal(1, GameInfo.stageNumber);
        }

        // Refusal: with no vitamins left the stage is not entered and the popup offers the vitamin shop.
        [Fact]
        public void EnteringWithNoVitaminsIsRefused()
        {
            int vitamins = Me.Vitamin;
            // The vitamins are restored in finally because the guest is shared, even if an assert
            // fails.
            Me.Vitamin = 0;
            try
            {
                SelectFirstStage();
                game.Call("SingleSelectPopup", "StartClick");
                game.Until(() => Game.Active("YesButton"), 5, "the refusal popup");
                Assert.Contains("common.notEnoughVitaminGoBuy", game.Screen());
                // A refused entry stays in the Lobby.
                Assert.Equal("Lobby", game.Scene);
                game.Click("NoButton");
                game.Call("SingleSelectPopup", "CloseClick");
            }
            finally
            {
                Me.Vitamin = vitamins;
            }
        }

        // A right answer shows O and, when it has played, the next quiz; a quiz left unanswered times out with X.
        [Fact]
        public void AnswerShowsOThenTheNextQuizAndAnUnansweredQuizTimesOut()
        {
            EnterFirstStage();
            Assert.Contains("QuizText: " + GameInfo.quiz, game.Screen());
            Answer(true);
            game.Until(() => Game.Active("O_Object"), 5, "the O");
            WaitForQuiz(2);
            Assert.True(Me.Play.Points > 0);
            Assert.Contains("QuizText: " + GameInfo.quiz, game.Screen());

            // The second quiz is left unanswered; it has up to 20 seconds to time out.
            game.Until(() => Game.Active("X_Object"), 20, "the time-out's X");
            WaitForQuiz(3);
        }

        // Ten right answers to ten different quizzes: three stars, the points and the stage's rank list with me in it;
        // the players I passed and I in the ranking push, which is sent;
        // a retry spends a vitamin and starts again; after the next result the next stage's detail opens from the map.
        [Fact]
        public void ResultShowsStarsAndRanksThenRetryAndNextStage()
        {
            EnterFirstStage();
            // Ten distinct quiz ids means no quiz repeated within the stage.
            Assert.Equal(HttpApi.SingleQuestions, PlayToResult(true));
            string screen = game.Screen();
            Assert.Contains("COMPLETED", screen);
            Assert.Contains("UserName: " + UserInfo.userNickname, screen);
            Assert.Equal(3, Me.StageOf(1, 1).Stars);
            // The invariant culture keeps the separators fixed, so 12345 reads "12,345" on any
            // machine.
            string points = Me.StageOf(1, 1).Score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
            game.Until(() => GameObject.Find("PointScoreText").GetComponent<Text>().text == points, 10, "the points " + points);

            game.Until(() => Game.Active("changeRankingPopup"), 5, "the ranking push");
            Assert.Contains("Prev_Name: " + UserInfo.userNickname, game.Screen());
            game.Call("ChangeRankingPopup", "YES_ButtonAct");
            game.Until(() => !Game.Active("changeRankingPopup"), 5, "the push to be sent");

            int vitamins = Me.Vitamin;
            game.Call("SingleResultPopup", "RetryButton");
            WaitForQuiz(1);
            Assert.False(Game.Active("UI/ResultPopup"));
            Assert.Equal(vitamins - 1, Me.Vitamin);

            PlayToResult(true);
            game.Call("SingleResultPopup", "NextButtonAct");
            game.Until(() => game.Scene == "Lobby" && Game.Active("selectPopup"), 30, "the next stage's detail");
            // Gives the popup a moment to fill in its texts before the screen is read.
            game.Wait(1);
            Assert.Contains("StageText: 1 - 2", game.Screen());
            game.Call("SingleSelectPopup", "CloseClick");
        }

        // Retries without vitamins: the ad retry is free (and counted); a plain retry is refused with the shop popup.
        [Fact]
        public void AdRetryIsFreeAndAPlainRetryWithoutVitaminsIsRefused()
        {
            int vitamins = Me.Vitamin;
            EnterFirstStage();
            // Set after entering, so the entry itself still spends a vitamin.
            Me.Vitamin = 0;
            try
            {
                PlayToResult(false);
                Assert.Contains("FAILED", game.Screen());

                int ads = Me.RetryAdCount;
                game.Call("SingleResultPopup", "ShowRewardedAd", "AD_RetryButtonON");
                WaitForQuiz(1);
                // The ad retry uses one of the counted ad retries and leaves the vitamins at zero.
                Assert.Equal(ads - 1, Me.RetryAdCount);
                Assert.Equal(0, Me.Vitamin);

                PlayToResult(false);
                game.Call("SingleResultPopup", "RetryButton");
                game.Until(() => Game.Active("YesButton"), 5, "the refusal popup");
                Assert.Contains("common.notEnoughGoShop", game.Screen());
                // The refused retry keeps the player in the game scene.
                Assert.Equal("SingleGame", game.Scene);
            }
            finally
            {
                Me.Vitamin = vitamins;
            }
        }

        // The report button during a quiz: the server keeps the report of that quiz and the popup says so.
        [Fact]
        public void ReportingAQuizIsKeptAndConfirmed()
        {
            EnterFirstStage();
            long quizId = GameInfo.quizId;
            game.Call("SingleRoomManager", "QuizReport", "QuizReportButton");
            game.Until(() => Game.Active("Custom_Popup(Clone)"), 5, "the report's popup");
            Assert.Contains("CustomText: room.reportSuccess", game.Screen());
            // The server records a report as "userId quizId REPORT".
            Assert.Contains(UserInfo.userId + " " + quizId + " REPORT", game.State.Reports);
            game.Click("OkButton");
            game.Until(() => !Game.Active("Custom_Popup(Clone)"), 5, "the popup to close");
        }

        static bool ReviewAsked()
        {
            // Popups in the stack may already be destroyed, and those compare equal to null.
            return MasterAgent.Instance.PopupStack.Any(p => p != null && p.name == "ReviewPopup");
        }

        void ToLobby()
        {
            if (game.Scene == "SingleGame")
            {
                game.Call("SingleRoomManager", "LobbyButton");
                // Leaving a stage asks for confirmation first.
                game.Click("OkButton");
            }
            game.Until(() => game.Scene == "Lobby", 30, "the Lobby");
            game.Wait(1);
        }

        void OpenMap()
        {
            if (!Game.Active("SingleList_Popup"))
            {
                game.Call("PopupManager", "PopupOpen", "SingleList_Popup");
            }
            game.Until(() => Game.Active("ShowObject"), 10, "the stage map");
        }

        void SelectFirstStage()
        {
            OpenMap();
            game.Call("SingleStageButton", "StageClick");
            // The popup shows before its detail is filled, so the test also waits for a category
            // text.
            game.Until(() => Game.Active("selectPopup") && GameObject.Find("CategoryText").GetComponent<Text>().text != "", 5, "the stage's detail");
        }

        void EnterFirstStage()
        {
            SelectFirstStage();
            game.Call("SingleSelectPopup", "StartClick");
            WaitForQuiz(1);
        }

        // Until the given quiz is shown and can be answered.
        void WaitForQuiz(int number)
        {
            // The quiz number alone is not enough; a quiz can be answered only once the state is
            // PLAY.
            game.Until(() => game.Scene == "SingleGame" && GameInfo.currentQuizCount == number
                && SingleGameAgent.Instance.GameState == GAME_STATE.PLAY, 30, "quiz " + number);
        }

        // Touches the example whose answer is (or is not) the right one.
        void Answer(bool right)
        {
            // If none of the four examples matches, nothing is touched and the quiz times out.
            for (int i = 0; i < 4; i++)
            {
                string name = "ExampleList" + i;
                // Each example's tag carries its answer number, e.g. "Example_3" gives 3.
                int answer = int.Parse(GameObject.Find(name).tag.Substring("Example_".Length));
                if (Quizzes.IsRight(GameInfo.quizId, answer) == right)
                {
                    game.Call("SingleRoomManager", "SelectExample", name);
                    return;
                }
            }
        }

        // Plays the ten quizzes; the number of different quizzes among them.
        int PlayToResult(bool right)
        {
            System.Collections.Generic.HashSet<long> quizzes = new System.Collections.Generic.HashSet<long>();
            for (int quiz = 1; quiz <= HttpApi.SingleQuestions; quiz++)
            {
                WaitForQuiz(quiz);
                quizzes.Add(GameInfo.quizId);
                Answer(right);
            }
            game.Until(() => Game.Active("UI/ResultPopup") && Game.Active("PointScoreText"), 20, "the result");
            game.Wait(2);
            return quizzes.Count;
        }
    }
}
