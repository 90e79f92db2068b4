using System;
using System.Collections.Generic;
using System.Linq;
using Com.Selreria.Game.Common;
using QuizServer;
using State = QuizServer.State;
using Xunit;

namespace QuizTayo.Tests
{
    public class QuizLabTests : IClassFixture<SignedInGame>
    {

        readonly Game game;

        /// <summary>
        /// This is built again for each test, so each test starts from the Lobby.
        /// </summary>
        public QuizLabTests(SignedInGame signedIn)
        {
            game = signedIn.Game;
            game.Home(60);
        }

        State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        void SetLevel(int level)
        {
            lock (game.State.Sync)
            {
                Me.Level = level;
            }
        }

        // Menu, then the Quiz Lab button, its notice, and the lab's main panel with its counts.
        void OpenQuizLab()
        {
            // The level is set to the one at which the Quiz Lab opens.
            SetLevel(HttpApi.QuizLabLevel);
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            game.Until(() => Game.Active("Menu_Popup"), 10, "the menu");
            // The button shows the notice, and ShowQuizLabPopup goes on past it to the lab.
            game.Call("LobbyActionManager", "QuizLabButton");
            game.Call("LobbyActionManager", "ShowQuizLabPopup");
            game.Until(() => Game.Active("MainPanel"), 10, "the Quiz Lab's main panel");
        }

        // Below its level the menu covers the Quiz Lab button and shows the level it opens at.
        [Fact]
        public void QuizLabIsClosedBelowItsLevel()
        {
            SetLevel(1);
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            game.Until(() => Game.Active("Menu_Popup"), 10, "the menu");
            Assert.True(Game.Active("QuizLabButton_OFF"));

            SetLevel(HttpApi.QuizLabLevel);
            game.Call("PopupManager", "HomeButtonClick");
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            // The reopened menu must reflect the new level before the cover is checked as gone.
            game.Until(() => Game.Active("Menu_Popup") && !Game.Active("QuizLabButton_OFF"), 10, "the open Quiz Lab button");
        }

        // The Quiz Lab opens with the user's counts.
        [Fact]
        public void QuizLabOpens()
        {
            OpenQuizLab();
            string screen = game.Screen();
            Assert.Contains("open: QuizLab_Popup", screen);
            Assert.Contains("EvaluableQuizText: /", screen);
            Assert.Contains("LanguageDropText: Tagalog", screen);
        }

        // A category, the quiz and its four answers, OK: the server holds the suggestion.
        [Fact]
        public void SuggestAQuiz()
        {
            OpenQuizLab();
            game.Call("QuizLabPopup", "SuggestQuizButton");
            game.Until(() => Game.Active("SuggestCategoryPanel"), 10, "the categories");
            game.Call("QuizLabPopup", "ChoiceSuggestCategory", "SPO");
            game.Type("Input_Quiz", "How many players are on a basketball court per team?");
            game.Type("Input_Answer_1", "5");
            game.Type("Input_Answer_2", "6");
            game.Type("Input_Answer_3", "11");
            Assert.True(Game.Active("Suggest_OK_Button_OFF"));    // an empty answer: the OK button stays covered
            game.Type("Input_Answer_4", "9");
            Assert.False(Game.Active("Suggest_OK_Button_OFF"));
            game.Call("QuizLabPopup", "OK_SuggestQuizButton");
            game.Until(() => game.Screen().Contains("CustomText: quizlab.successSuggest"), 10, "the success popup");
            game.Click("OkButton");
            game.Until(() => Game.Active("MainPanel"), 10, "the main panel");

            // Single holds only while this is the one test here that keeps a suggestion from me.
            State.Suggestion suggestion = game.State.Suggestions.Single(s => s.UserId == Me.Id);
            Assert.Equal("SPO", suggestion.Category);
            Assert.Equal(new[] { "5", "6", "11", "9" }, suggestion.Examples);
        }

        // A quiz the server's word filter refuses shows its popup and nothing is kept.
        [Fact]
        public void ASlangQuizIsRefused()
        {
            OpenQuizLab();
            // The count is taken first, so the refusal is shown by an unchanged total.
            int before = game.State.Suggestions.Count;
            game.Call("QuizLabPopup", "SuggestQuizButton");
            game.Until(() => Game.Active("SuggestCategoryPanel"), 10, "the categories");
            game.Call("QuizLabPopup", "ChoiceSuggestCategory", "EDU");
            game.Type("Input_Quiz", "Sino ang gago?");
            for (int i = 1; i <= 4; i++)
            {
                game.Type("Input_Answer_" + i, "a" + i);
            }
            game.Call("QuizLabPopup", "OK_SuggestQuizButton");
            game.Until(() => game.Screen().Contains("CustomText: common.slang"), 10, "the slang popup");
            game.Click("OkButton");
            Assert.Equal(before, game.State.Suggestions.Count);
        }

        // In the EvaluateQuiz scene: answer, like and send; answer, report a problem and send; skip; the quiz another
        // player suggested comes next; stop, back to the lab.
        [Fact]
        public void EvaluateQuizzes()
        {
            lock (game.State.Sync)
            {
                // three shipped quizzes left in the category, and one that Juan suggested
                foreach (Quizzes.Quiz q in Quizzes.All.Where(q => q.category == "GNK").Skip(3))
                {
                    Me.Evaluated.Add(q.quizId);
                }
                // User 11's suggestion comes after the shipped quizzes.
                game.State.Suggestions.Add(new State.Suggestion { UserId = 11, Category = "GNK", Locale = "Tagalog", Quiz = "Which fruit is yellow and curved?", Examples = new List<string> { "Banana", "Apple", "Grape", "Mango" } });
            }
            OpenQuizLab();
            game.Call("QuizLabPopup", "EvaluateQuizButton");
            game.Until(() => Game.Active("EvaluateCategoryPanel"), 10, "the categories");
            game.Call("QuizLabPopup", "ChoiceEvaluateCategory", "GNK");
            game.Until(() => game.Scene == "EvaluateQuiz", 20, "the EvaluateQuiz scene");

            Answer();
            game.Call("ReportQuizPopup", "LikeButton");
            game.Call("ReportQuizPopup", "SendReport");
            game.Until(() => !Game.Active("ReportQuiz_Popup"), 10, "the next quiz");
            Answer();
            game.Call("ReportQuizPopup", "ProblemButton", "WRONG_ANSWER");
            game.Call("ReportQuizPopup", "SendReport");
            game.Until(() => !Game.Active("ReportQuiz_Popup"), 10, "the next quiz");
            // A report is kept as a string that starts with the user id and a space and ends with
            // the problem.
            Assert.Equal(2, game.State.Reports.Count(r => r.StartsWith(Me.Id + " ")));
            Assert.Contains(game.State.Reports, r => r.StartsWith(Me.Id + " ") && r.EndsWith("WRONG_ANSWER"));

            string quiz = QuizText();
            game.Call("EvaluateRoomManager", "SkipQuiz_Button");
            // Skipping sends no report, and the next quiz is the suggestion.
            game.Until(() => QuizText() != quiz, 10, "another quiz");
            Assert.Equal("Which fruit is yellow and curved?", QuizText());

            game.Call("EvaluateRoomManager", "StopEvaluate");
            game.Until(() => game.Screen().Contains("CustomText: quizlab.stop"), 10, "the stop popup");
            game.Click("OkButton");
            game.Until(() => game.Scene == "Lobby" && Game.Active("QuizLab_Popup"), 30, "the Quiz Lab in the Lobby");
            // Only the two quizzes sent count; the skipped one does not.
            Assert.Equal(2, Me.QuizEvaluated);
        }

        // The first answer once the quiz is playing; the report popup follows.
        void Answer()
        {
            // The answer is tried again every 0.5 s because a touch before the quiz is playing
            // does nothing.
            game.Until(() =>
            {
                game.Call("EvaluateRoomManager", "SelectExample", "ExampleList0");
                game.Wait(0.5f);
                return Game.Active("ReportQuiz_Popup");
            }, 15, "the report popup");
        }

        static string QuizText()
        {
            return UnityEngine.Object.FindObjectOfType<EvaluateRoomManager>().QuizText.text;
        }
    }
}
