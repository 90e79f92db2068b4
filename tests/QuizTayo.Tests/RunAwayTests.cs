/*
 * Tests the run-away board game end to end: each test drives the client by calling UI handlers by
 * name, waits for screen text or scene changes, and checks the result against the in-process
 * server state. xUnit creates a new instance for each test, but the class fixture shares one
 * signed-in game across all of them. The constructor therefore first leaves any board a failed
 * test left open. EnterMyRoom must run before ServerRoom is read, because it records the room id
 * that ServerRoom looks up. Server state is read or changed only under the State.Sync lock.
 */
using System;
using System.Linq;
using Com.Selreria.Game.Common;
using QuizServer;
using State = QuizServer.State;
using UnityEngine;
using Xunit;

namespace QuizTayo.Tests
{
    public class RunAwayTests : IClassFixture<SignedInGame>
    {
        readonly Game game;
        string roomId;      // the room last entered

        public RunAwayTests(SignedInGame signedIn)
        {
            game = signedIn.Game;
            if (game.Scene == "RunAwayGame")
            {
                game.Call("RunAwayRoomManager", "GoToLobby");   // after a failed test
            }
            // Each test then starts from the Lobby, whichever scene the previous test ended in.
            game.Home(30);
        }

        State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        State.RunAwayRoom ServerRoom
        {
            get
            {
                // C# locks are reentrant, so callers that already hold Sync (as the turn changes
                // below do) can still read this property.
                lock (game.State.Sync)
                {
                    // First throws when no server room has this id, for example if a test reads
                    // ServerRoom before EnterMyRoom has set roomId.
                    return game.State.RunAwayRooms.Values.First(r => r.RoomId == roomId);
                }
            }
        }

        static RunAwayRoomManager Room
        {
            // FindObjectOfType returns null outside the RunAwayGame scene, so read this only while
            // a board is open.
            get { return (RunAwayRoomManager)UnityEngine.Object.FindObjectOfType(typeof(RunAwayRoomManager)); }
        }

        static string Top
        {
            // The empty string stands in for an empty stack, so comparisons against popup names
            // never call Peek on an empty stack.
            get { return MasterAgent.Instance.PopupStack.Count > 0 ? MasterAgent.Instance.PopupStack.Peek().name : ""; }
        }

        // The run-away lobby list: a new game when no room waits on my turn, then that room.
        void EnterMyRoom()
        {
            OpenList();
            // An existing room on my turn is reused, so later tests may continue a room an earlier
            // test left.
            if (!game.Screen().Contains("MyTurnPrefab(Clone)"))
            {
                game.Call("RunAwayLobbyPopup", "NewGameClick");
                game.Until(() => game.Screen().Contains("MyTurnPrefab(Clone)"), 10, "the new room in the list");
            }
            game.Call("MyTurnPrefab", "RoomClick");
            game.Until(() => game.Scene == "RunAwayGame" && game.Screen().Contains("GameInfoText:"), 15, "the board");
            // Read only after the board shows, when GameInfo holds the entered room.
            roomId = GameInfo.roomId;
            game.Wait(0.5f);
        }

        // The run-away lobby list (the Lobby reopens it on the way back from a room).
        void OpenList()
        {
            game.Wait(1);
            // The list may already be open after a return from a room; calling MultiJoin is
            // skipped then.
            if (!Game.Active("RunAwayLobby_Popup"))
            {
                game.Call("LobbyActionManager", "MultiJoin", "RunAwayGame");
            }
            game.Until(() => game.Screen().Contains("NumText:"), 10, "the run-away lobby list");
        }

        int MyRooms
        {
            get
            {
                lock (game.State.Sync)
                {
                    // Finished rooms are counted too, since Winner is not checked here.
                    return game.State.RunAwayRooms.Values.Count(r => r.Players.Contains(Me.Id));
                }
            }
        }

        // The next step's quiz.
        void PickNextStep()
        {
            // Steps are numbered from the player's current one: standing on step 2 opens step "3".
            game.Call("RunAwayRoomManager", "SelectStepButton", (Room.roomIn.userStep + 1).ToString());
            game.Until(() => Top == "QuizPanel" && GameInfo.IS_Playing, 10, "the step's quiz");
        }

        void Answer(bool right)
        {
            // Each answer object's tag is "Example_N"; N is checked against the current quiz, and
            // the first example whose rightness equals the wanted value is touched.
            GameObject pick = Room.ExampleList.First(e => Quizzes.IsRight(GameInfo.quizId, int.Parse(e.tag.Substring("Example_".Length))) == right);
            game.Call("RunAwayRoomManager", "SelectAnswerButton", "RoomManager/" + pick.name);
        }

        // Give up (back to the Lobby from the board).
        void GiveUp()
        {
            game.Call("RunAwayRoomManager", "LobbyButtonWithPopup", "Out_Button");
            game.Until(() => game.Screen().Contains("CustomText: runaway.giveupGame"), 5, "the give-up question");
            game.Click("OkButton");
            game.Until(() => game.Scene == "Lobby", 15, "the Lobby");
            game.Wait(1);
        }

        // The list of my rooms; a new game makes a room on my turn; the room opens on the board.
        [Fact]
        public void LobbyListNewGameAndResume()
        {
            OpenList();
            Assert.Contains("RunAwayLobby_Popup", game.Screen());
            int vitamin = Me.Vitamin;
            // Counted before the click so the wait below can require exactly one room more.
            int rooms = MyRooms;

            game.Call("RunAwayLobbyPopup", "NewGameClick");
            game.Until(() => MyRooms == rooms + 1 && game.Screen().Contains("MyTurnPrefab(Clone)"), 10, "the new room in the list");
            State.RunAwayRoom room;
            lock (game.State.Sync)
            {
                room = game.State.RunAwayRooms.Values.Last(r => r.Players.Contains(Me.Id));
                // A new game costs one vitamin.
                Assert.Equal(vitamin - 1, Me.Vitamin);
            }
            string screen = game.Screen();
            // The new row must show the nickname of the player at index 1 and a 0 : 0 score.
            Assert.Contains("NicknameText: " + game.State.Users[room.Players[1]].Nickname, screen);
            Assert.Contains("StepText: 0 : 0", screen);

            game.Call("MyTurnPrefab", "RoomClick");
            game.Until(() => game.Scene == "RunAwayGame" && game.Screen().Contains("GameInfoText: My turn is in progress."), 15, "the board on my turn");
            Assert.Equal(room.RoomId, GameInfo.roomId);
            GiveUp();
        }

        // Refusals: no vitamin for a new game; every room slot taken.
        [Fact]
        public void NewGameRefusals()
        {
            lock (game.State.Sync)
            {
                Me.Vitamin = 0;
            }
            OpenList();
            game.Call("RunAwayLobbyPopup", "NewGameClick");
            game.Until(() => game.Screen().Contains("CustomText: common.notEnoughVitaminGoBuy"), 10, "the vitamin offer");
            lock (game.State.Sync)
            {
                Me.Vitamin = State.VitaminMax;
            }
            game.Call("PopupManager", "HomeButtonClick");
            game.Wait(1);

            OpenList();
            // Creates rooms from the number of my unfinished rooms (Winner still 0) up to the
            // limit: with 2 open and a limit of 5, three more are made.
            for (int i = game.State.RunAwayRooms.Values.Count(r => r.Players.Contains(Me.Id) && r.Winner == 0); i < State.MaxRunAwayRooms; i++)
            {
                // Split yields one more piece than there are rows, so a larger length means a row
                // was added.
                int rows = game.Screen().Split("MyTurnPrefab(Clone)").Length;
                game.Call("RunAwayLobbyPopup", "NewGameClick");
                game.Until(() => game.Screen().Split("MyTurnPrefab(Clone)").Length > rows, 10, "one more room");
            }
            game.Output();
            // With every slot taken, one more request must be refused.
            game.Call("RunAwayLobbyPopup", "NewGameClick");
            game.Until(() => game.Screen().Contains("CustomText: runaway.Max_Room"), 10, "the full list");
        }

        // A right answer moves me on and the next step waits for me; a wrong one ends my turn.
        [Fact]
        public void MyTurnRightMovesOnWrongEndsTurn()
        {
            EnterMyRoom();
            int step = Room.roomIn.userStep;
            PickNextStep();
            Answer(true);
            // The server's step is waited on first; the client's character move is checked
            // separately after it.
            game.Until(() => ServerRoom.Steps[ServerRoom.IndexOf(Me.Id)] > step, 10, "the server's move");
            int moved = ServerRoom.Steps[ServerRoom.IndexOf(Me.Id)];
            game.Until(() => Room.roomIn.userStep == moved && Room.HandObject != null, 15, "the character's move");
            Assert.Contains("GameInfoText: My turn is in progress.", game.Screen());

            PickNextStep();
            Answer(false);
            game.Until(() => Top == "NotTurnObject", 10, "the not-my-turn popup");
            game.Call("RunAwayRoomManager", "NotTurnPopupClose");
            Assert.Contains("GameInfoText: The opponent's turn is in progress.", game.Screen());
            // The wrong answer left the server step where the right answer had put it.
            Assert.Equal(moved, ServerRoom.Steps[ServerRoom.IndexOf(Me.Id)]);
            GiveUp();
        }

        // Closing the quiz panel or letting the time run out ends my turn too; on the opponent's turn no step opens.
        [Fact]
        public void ClosingOrTimeOutEndsTurnAndOpponentsTurnIsShown()
        {
            EnterMyRoom();
            int step = Room.roomIn.userStep;
            PickNextStep();
            game.Call("RunAwayRoomManager", "ClosePopupQuiz");
            game.Until(() => Top == "NotTurnObject", 10, "the not-my-turn popup");
            game.Call("RunAwayRoomManager", "NotTurnPopupClose");
            Assert.Contains("GameInfoText: The opponent's turn is in progress.", game.Screen());
            GiveUp();

            EnterMyRoom();
            PickNextStep();
            // Nothing is touched here: the quiz is left to run out within 30 seconds.
            game.Until(() => Top == "NotTurnObject", 30, "the time-out");
            game.Call("RunAwayRoomManager", "NotTurnPopupClose");
            // Neither the closed quiz nor the time-out moved me past the step held before the
            // first entry.
            Assert.Equal(step, ServerRoom.Steps[ServerRoom.IndexOf(Me.Id)]);
            GiveUp();

            // the opponent's turn
            lock (game.State.Sync)
            {
                State.RunAwayRoom room = ServerRoom;
                // With two players at indexes 0 and 1, this hands the turn to the other one: if my
                // index is 0, Turn becomes 1.
                room.Turn = 1 - room.IndexOf(Me.Id);
            }
            game.Call("PopupManager", "HomeButtonClick");
            OpenList();
            game.Until(() => game.Screen().Contains("OpponentPrefab(Clone)"), 10, "the room on the opponent's turn");
            game.Call("OpponentPrefab", "RoomClick");
            game.Until(() => game.Scene == "RunAwayGame" && game.Screen().Contains("GameInfoText: The opponent's turn is in progress."), 15, "the board on the opponent's turn");
            game.Call("RunAwayRoomManager", "SelectStepButton", (Room.roomIn.userStep + 1).ToString());
            game.Wait(1);
            // On the opponent's turn, selecting a step must not open the quiz panel.
            Assert.NotEqual("QuizPanel", Top);
            lock (game.State.Sync)
            {
                State.RunAwayRoom room = ServerRoom;
                // Gives the turn back so the room is playable again for later tests.
                room.Turn = room.IndexOf(Me.Id);
            }
            GiveUp();
        }

        // The last step's right answer wins: the result, then the Lobby, where the room is listed as a result.
        [Fact]
        public void ReachingTheGoalShowsTheResult()
        {
            EnterMyRoom();
            // Entering once creates or finds the room and records its id, so the server state can
            // be changed while back in the Lobby.
            GiveUp();
            lock (game.State.Sync)
            {
                State.RunAwayRoom room = ServerRoom;
                // Puts me one step short of the goal and the opponent at the start, on my turn.
                room.Steps[room.IndexOf(Me.Id)] = HttpApi.RunAwaySteps - 1;
                room.Steps[1 - room.IndexOf(Me.Id)] = 0;
                room.Turn = room.IndexOf(Me.Id);
            }
            long gold = Me.Gold;
            EnterMyRoom();
            Assert.Equal(HttpApi.RunAwaySteps - 1, Room.roomIn.userStep);
            PickNextStep();
            Answer(true);
            game.Until(() => Room.ResultPopup.activeInHierarchy, 20, "the result");
            Assert.Contains("Step_L: " + HttpApi.RunAwaySteps, game.Screen());
            Assert.Equal(Me.Id, ServerRoom.Winner);
            // Only an increase is checked, not the reward's amount.
            Assert.True(Me.Gold > gold);

            game.Call("RunAwayRoomManager", "GoToLobby");
            game.Until(() => game.Scene == "Lobby", 15, "the Lobby");
            OpenList();
            // A finished room is listed with the result row type instead of a turn row.
            game.Until(() => game.Screen().Contains("ResultPrefab(Clone)"), 10, "the finished room");
        }

        // The server's "your turn" push while in the Lobby opens its popup.
        [Fact]
        public void YourTurnPushInTheLobby()
        {
            lock (game.State.Sync)
            {
                // The push goes through my own user's connection, as if the server had sent it.
                Me.Api.Send(Sockets.Push("QRSS0", new { userId = Me.Id, popupType = "TURN", content = "Ana has moved. It is your turn!" }));
            }
            game.Until(() => game.Screen().Contains("RunAwayMessagePopup"), 10, "the your-turn popup");
            Assert.Contains("ContentText: Ana has moved. It is your turn!", game.Screen());
            game.Call("RunAwayTurnPopup", "GoClick");
        }
    }
}
