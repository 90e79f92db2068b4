using System;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Com.Selreria.Game.Common;
using Newtonsoft.Json.Linq;
using QuizServer;
using State = QuizServer.State;
using UnityEngine;
using Xunit;

namespace QuizTayo.Tests
{
    /// <summary>
    /// All tests here drive one signed-in game, in no fixed order; the constructor brings each back
    /// to the Lobby's home screen whatever the last test left.
    /// </summary>
    public class LobbyTests : IClassFixture<SignedInGame>
    {
        readonly Game game;

        public LobbyTests(SignedInGame signedIn)
        {
            game = signedIn.Game;
            // a test that ended at the Login scene: the stored token signs in again
            game.Home(60);
        }

        State.User Me
        {
            // The server's record of the Player's own user; throws if the server does not know
            // that id.
            get { return game.State.Users[UserInfo.userId]; }
        }

        static LobbyManager Lobby
        {
            // Looked up on each use, since the Lobby scene is loaded anew after games and
            // sign-ins.
            get { return (LobbyManager)UnityEngine.Object.FindObjectOfType(typeof(LobbyManager)); }
        }

        static MasterAgent Master
        {
            get { return MasterAgent.Instance; }
        }

        static string Top
        {
            get { return Master.PopupStack.Count > 0 ? Master.PopupStack.Peek().name : ""; }
        }

        // The Player would end at Application.Quit; this shared game goes on.
        static void ForgetQuit()
        {
            // The setter is not public, so it is reached by reflection; the assert checks that the
            // reset took.
            typeof(Host).GetProperty("QuitRequested").GetSetMethod(true).Invoke(null, new object[] { false });
            Assert.False(Host.QuitRequested);
        }

        // The HUD shows what the server holds; the bottom menu opens and closes its popups on the stack; Home clears them.
        [Fact]
        public void HudAndBottomMenu()
        {
            // The server's state is changed under its Sync lock, as its own threads read it too.
            lock (game.State.Sync)
            {
                Me.Gold = 4321;
                Me.Gem = 77;
            }
            game.Call("PopupManager", "HomeButtonClick");
            // The HUD formats gold with a thousands separator: 4321 shows as "4,321".
            game.Until(() => game.Screen().Contains("GoldText: 4,321"), 5, "the refreshed gold");
            Assert.Contains("GemText: 77", game.Screen());
            Assert.Contains("NicknameText: " + Me.Nickname, game.Screen());

            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            game.Until(() => Game.Active("Menu_Popup"), 5, "the menu");
            Assert.Equal("Menu_Popup", Top);
            // Opening the popup that is already open closes it, leaving the stack empty.
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            Assert.False(Game.Active("Menu_Popup"));
            Assert.Empty(Master.PopupStack);

            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            game.Until(() => Game.Active("Menu_Popup"), 5, "the menu");
            // Opening another bottom-menu popup replaces the open one rather than stacking on it.
            game.Call("PopupManager", "PopupOpen", "Shop_Popup");
            game.Until(() => Top == "Shop_Popup" && Game.Active("Shop_Popup"), 5, "the shop");
            Assert.False(Game.Active("Menu_Popup"));
            Assert.Single(Master.PopupStack);
            game.Call("PopupManager", "HomeButtonClick");
            game.Wait(1);
            Assert.False(Game.Active("Shop_Popup"));
            Assert.Empty(Master.PopupStack);
        }

        // Leaving a game returns to the Lobby where LobbyActionManager.Start routes it: the weekly ranking list again.
        [Fact]
        public void ReturnFromAGameReopensItsList()
        {
            game.Call("LobbyActionManager", "RankingListShow", "0");
            game.Until(() => Game.Active("RankingList_Popup"), 5, "the ranking list");
            game.Call("RankingListPopup", "RankingStartButtonClick");
            game.Until(() => game.Scene == "RankingGame", 10, "the ranking game");
            game.Wait(1);
            game.Back();
            // The back key in a game asks first; the screen shows the localization key room.out.
            game.Until(() => game.Screen().Contains("CustomText: room.out"), 5, "the leave popup");
            game.Click("OkButton");
            game.Until(() => game.Scene == "Lobby", 10, "the Lobby");
            game.Until(() => Top == "RankingList_Popup" && Game.Active("RankingList_Popup"), 5, "the ranking list again");
        }

        // The server's notices: the ticker shows a maintenance notice; message, friend and gift pushes light their badges.
        [Fact]
        public void ServerPushes()
        {
            lock (game.State.Sync)
            {
                // Notes, gifts and others' requests to this user are cleared so every badge starts
                // off.
                Me.Notes.Clear();
                Me.SystemNotes.Clear();
                Me.Gifts.Clear();
                foreach (State.User other in game.State.Users.Values)
                {
                    other.RequestsSent.Remove(Me.Id);
                }
            }
            game.Call("PopupManager", "HomeButtonClick");
            // Waited on the gift badge alone; the other two are expected off by then.
            game.Until(() => !Lobby.NewObject[(int)MenuUI.NewGift].activeSelf, 5, "no badges");
            Assert.False(Lobby.NewObject[(int)MenuUI.NewMessage].activeSelf);
            Assert.False(Lobby.NewObject[(int)MenuUI.NewFriend].activeSelf);

            Push("SERVERNOTICE", "Maintenance at 02:00 today");
            game.Until(() => game.Screen().Contains("NoticeText: Maintenance at 02:00 today"), 5, "the notice ticker");

            Push("MESSAGE", "a note");
            Push("FRIEND_REQUEST", "a request");
            Push("GIFT", "a gift");
            game.Until(() => Lobby.NewObject[(int)MenuUI.NewGift].activeSelf, 5, "the gift badge");
            Assert.True(Lobby.NewObject[(int)MenuUI.NewMessage].activeSelf);
            Assert.True(Lobby.NewObject[(int)MenuUI.NewFriend].activeSelf);
        }

        void Push(string type, string description)
        {
            // Sent over this user's own API socket on the server side, as a QNSS0 push.
            Me.Api.Send(Sockets.Push("QNSS0", new { userId = Me.Id, notificationType = type, description = description }));
        }

        // The timer counts down to the next vitamin, and the refill check adds it and counts down to the one after.
        [Fact]
        public void VitaminRegenerates()
        {
            lock (game.State.Sync)
            {
                // One short of the maximum with 3 seconds left in the period: the timer is near
                // zero and within 10 s the refill brings 29/30 to 30/30, where the timer hides.
                Me.Vitamin = State.VitaminMax - 1;
                Me.VitaminSince = State.Now() - (State.VitaminSeconds - 3) * 1000L;
            }
            game.Call("PopupManager", "HomeButtonClick");
            game.Until(() => game.Screen().Contains("VitaminTimerText: 0   0"), 5, "the vitamin timer");
            Assert.Contains("VitaminText: 29/30", game.Screen());
            game.Until(() => game.Screen().Contains("VitaminText: 30/30"), 10, "the refilled vitamin");
            Assert.False(Lobby.VitaminTimerObject.activeSelf);

            // two short, with the server a minute into the next period when it refills one: the next comes in two minutes
            lock (game.State.Sync)
            {
                // Two short, so one refill still leaves the timer running.
                Me.Vitamin = State.VitaminMax - 2;
                Me.VitaminSince = State.Now() - (State.VitaminSeconds - 3) * 1000L;
            }
            game.Call("PopupManager", "HomeButtonClick");
            game.Until(() => game.Screen().Contains("VitaminText: 28/30"), 5, "the two short");
            lock (game.State.Sync)
            {
                // Done once 28/30 shows, so the server's refill lands a minute into the next
                // period.
                Me.VitaminSince -= 60 * 1000L;
            }
            game.Until(() => game.Screen().Contains("VitaminText: 29/30"), 10, "one refilled vitamin");
            Assert.Contains("VitaminTimerText: 2   0", game.Screen());
        }

        // With no vitamin left, a game's entry offers the vitamin shop.
        [Fact]
        public void NoVitaminOffersTheShop()
        {
            lock (game.State.Sync)
            {
                Me.Vitamin = 0;
                Me.VitaminSince = State.Now();
            }
            game.Call("LobbyActionManager", "MultiJoin", "1vs1Game");
            game.Until(() => game.Screen().Contains("CustomText: common.notEnoughVitaminGoBuy"), 5, "the offer");
            game.Click("YesButton");
            game.Until(() => Top == "Shop_Popup" && Game.Active("Shop_Popup"), 5, "the shop");
            // The vitamin offer opens the shop at its Vitamin page, and the game stays in the
            // Lobby.
            Assert.Equal("Vitamin", Lobby.Shop_Popup.GetPage());
            Assert.Equal("Lobby", game.Scene);
            lock (game.State.Sync)
            {
                // Refilled for the later tests, which share this user.
                Me.Vitamin = State.VitaminMax;
            }
        }

        // The back key closes the top popup; with none open it asks to quit; No stays, Yes ends the program.
        [Fact]
        public void BackKey()
        {
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            game.Until(() => Game.Active("Menu_Popup"), 5, "the menu");
            game.Back();
            game.Wait(0.5f);
            Assert.False(Game.Active("Menu_Popup"));
            Assert.Empty(Master.PopupStack);

            game.Back();
            game.Wait(0.5f);
            Assert.Contains("CustomText: common.quit", game.Screen());
            game.Click("NoButton");
            game.Wait(1);
            Assert.DoesNotContain("common.quit", game.Screen());
            Assert.False(Host.QuitRequested);

            game.Back();
            game.Wait(0.5f);
            game.Click("YesButton");
            game.Until(() => Host.QuitRequested, 3, "the quit");
            // The quit popup's flag is cleared by hand, as this shared game goes on instead of
            // ending.
            Master.isQuitPopup = false;
            ForgetQuit();
        }

        // Maintenance (503) shows its end date and quits; an old app (426) is sent to the update page and quits.
        [Fact]
        public void MaintenanceAndUpdate()
        {
            // The home screen's next request is answered with the maintenance reply while this is
            // set.
            game.State.MaintenanceEnd = "2030-01-01 09:00";
            game.Call("PopupManager", "HomeButtonClick");
            game.Until(() => game.Screen().Contains("2030-01-01 09:00"), 5, "the maintenance popup");
            Assert.Contains("maintenance", game.Screen());
            // Cleared before OK, so the requests after this step are answered normally.
            game.State.MaintenanceEnd = null;
            game.Click("OkButton");
            game.Until(() => Host.QuitRequested, 3, "the quit");
            ForgetQuit();

            // Like the maintenance end above: set only until the update popup shows.
            game.State.UpdateRequired = true;
            game.Call("PopupManager", "HomeButtonClick");
            game.Until(() => game.Screen().Contains("Press OK to update game."), 5, "the update popup");
            game.State.UpdateRequired = false;
            game.Click("OkButton");
            // The game logs the page it opens as "[OpenURL] " and the address.
            Assert.Contains("[OpenURL] " + Global.AppUpdateURL, game.Output());
            game.Until(() => Host.QuitRequested, 3, "the quit");
            ForgetQuit();
        }

        // The home button and back a little later: the Lobby asks again for the resources, which changed meanwhile.
        [Fact]
        public void BackFromTheBackground()
        {
            lock (game.State.Sync)
            {
                Me.Gold += 1234;
            }
            // Formatted from the new gold, as the HUD shows it.
            string gold = "GoldText: " + Com.Selreria.Game.Support.Helper.FormatComma(Me.Gold, 0);
            // Not shown yet: the Lobby has not asked the server since the change.
            Assert.DoesNotContain(gold, game.Screen());
            // A two-second pause stands for the home button; on return the Lobby asks for the
            // resources again.
            game.Pause(2);
            game.Until(() => game.Screen().Contains(gold), 5, "the renewed gold");
        }

        // The same user signs in on another device: this one is told it is signed in elsewhere, and quits.
        [Fact]
        public void SignedInElsewhere()
        {
            using (HttpClient http = new HttpClient())
            using (ClientWebSocket other = new ClientWebSocket())
            {
                // The same socialId signs in over HTTP; opening the WebSocket the reply names
                // makes a second session for this user, which the server reports to this one.
                StringContent body = new StringContent(new JObject { ["socialId"] = Me.SocialId }.ToString(), Encoding.UTF8, "application/json");
                JObject signin = JObject.Parse(http.PostAsync(game.Server.Url + HttpApi.Prefix + "signin", body).Result.Content.ReadAsStringAsync().Result);
                other.ConnectAsync(new Uri((string)signin["webSocketUrl"]), CancellationToken.None).Wait();
                game.Until(() => game.Screen().Contains("CustomText: common.alreadyLogin"), 10, "the signed-in-elsewhere popup");
                game.Click("OkButton");
                game.Until(() => Host.QuitRequested, 3, "the quit");
            }
            // This start has quit; the next one signs in with the stored token, and the next
            // test's constructor waits up to 60 s for the Lobby.
            game.Restart();     // the next start signs in again
        }

        // The server drops the API socket: the disconnect popup, then back to Login (which signs in again).
        [Fact]
        public void SocketLoss()
        {
            // The game then ends at Login; the next test's constructor signs in again from there.
            game.State.DropApiSession(Me.Id);
            game.Until(() => game.Screen().Contains("CustomText: common.disconnect"), 10, "the disconnect popup");
            game.Click("OkButton");
            game.Until(() => game.Scene == "Login", 10, "the Login scene");
        }
    }
}
