using System;
using System.Linq;
using Com.Selreria.Game.Common;
using State = QuizServer.State;
using UnityEngine;
using Xunit;

namespace QuizTayo.Tests
{
    /// <summary>
    /// This class has its own fixture, which keeps the first Lobby screen for NoticesAndAds.
    /// </summary>
    public class SettingsTests : IClassFixture<SettingsTests.SignedIn>
    {
        // One guest signed in once; every test starts from the Lobby with no popup open.
        public sealed class SignedIn : IDisposable
        {
            public readonly Game Game = new Game();
            public readonly string FirstLobby;      // the Lobby as the first entry showed it

            public SignedIn()
            {
                Game.SignInAsGuest();
                // Captured before any Home, because the notice runs only on the first Lobby entry
                // of the day.
                FirstLobby = Game.Screen();
            }

            public void Dispose()
            {
                Game.Dispose();
            }
        }

        readonly Game game;
        readonly string firstLobby;

        public SettingsTests(SignedIn signedIn)
        {
            game = signedIn.Game;
            firstLobby = signedIn.FirstLobby;
            game.Home(60);
        }

        State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        static string Top
        {
            get { return MasterAgent.Instance.PopupStack.Count > 0 ? MasterAgent.Instance.PopupStack.Peek().name : ""; }
        }

        void OpenSettings()
        {
            // The settings are opened from the menu, so the menu goes first.
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            game.Call("SettingPopup", "SettingPopupOpen");
            game.Until(() => Game.Active("Setting_Popup"), 10, "the settings");
        }

        // The top popup's text, then a button of that popup (other popups' buttons share its names).
        void Confirm(string text, string button = "OkButton")
        {
            // Both the popup in front and its text must match, and ClickOnTop clicks only inside
            // that popup.
            game.Until(() => Top == "Custom_Popup(Clone)" && MasterAgent.Instance.PopupStack.Peek().GetComponent<CustomPopup>().CustomText.text == text, 10, text);
            Game.ClickOnTop(button);
        }

        // The switches and the language are saved to the server on close and read back on the next open; the back key saves too; the support mail.
        [Fact]
        public void LobbySettingsAreSavedAndReadBack()
        {
            OpenSettings();
            // Button 0 is FX, 1 is BGM and 2 is push. The dropdown's entry 0 is English and entry
            // 1 is Tagalog.
            Assert.Contains("ButtonText1: ON", game.Screen());
            game.Call("SettingPopup", "ButtonClick", "1");
            game.Call("SettingPopup", "ButtonClick", "2");
            game.Call("SettingPopup", "DropdownClick");
            game.Call("SettingPopup", "DropSelect", "0");
            game.Call("SettingPopup", "Close");
            game.Until(() => !Game.Active("Setting_Popup"), 10, "the settings to close");
            // The settings are saved on close, so they are checked only once the popup is gone.
            Assert.False(Me.IsBGM);
            Assert.False(Me.IsPush);
            Assert.True(Me.IsFX);
            Assert.Equal("English", Me.Language);

            OpenSettings();
            string screen = game.Screen();
            Assert.Contains("ButtonText0: ON", screen);
            Assert.Contains("ButtonText1: OFF", screen);
            Assert.Contains("ButtonText2: OFF", screen);
            Assert.Contains("LanguageText: English", screen);
            // Flipped back and Tagalog chosen, then left by the back key instead of Close.
            game.Call("SettingPopup", "ButtonClick", "1");
            game.Call("SettingPopup", "ButtonClick", "2");
            game.Call("SettingPopup", "DropSelect", "1");
            game.Back();
            // IsBGM is part of the wait because the save lands after the popup closes.
            game.Until(() => !Game.Active("Setting_Popup") && Me.IsBGM, 10, "the back key to save the settings");
            Assert.True(Me.IsPush);
            Assert.Equal("Tagalog", Me.Language);

            game.Call("LobbyActionManager", "CSButtonAct");
            // Output holds the lines of the URLs the game opened.
            Assert.Contains("[OpenURL] mailto:support@quizhelp.example?subject=", game.Output());
        }

        // The Google sign-in from the settings, then the sign-out.
        [Fact]
        public void GoogleSignInAndOut()
        {
            OpenSettings();
            Assert.Contains("GoogleText: SIGN IN", game.Screen());
            game.Call("LobbyActionManager", "GoogleButtonClick");
            game.Until(() => game.Screen().Contains("GoogleText: SIGN OUT"), 5, "the Google sign-in");
            // playLogin follows the Google sign-in state.
            Assert.True(UserInfo.playLogin);
            game.Call("LobbyActionManager", "GoogleButtonClick");
            game.Until(() => game.Screen().Contains("GoogleText: SIGN IN"), 5, "the Google sign-out");
            Assert.False(UserInfo.playLogin);
        }

        // The game room's settings popup: BGM off is saved, the switches it does not show are kept.
        [Fact]
        public void GameSettingsInAGameRoom()
        {
            game.Call("LobbyActionManager", "MultiJoin", "1vs1Game");
            game.Until(() => game.Scene == "1vs1Game", 20, "the 1vs1 room");
            game.Wait(1);
            game.Call("OneVsOneRoomManager", "SettingPopupON");
            game.Until(() => Top == "Setting_Popup(Clone)", 10, "the game settings");
            Assert.Contains("ButtonText1: ON", game.Screen());
            // Clicked by name, since only the game's settings popup is open.
            game.Click("BGM_Button");
            Assert.Contains("ButtonText1: OFF", game.Screen());
            game.Call("GameSettingPopup", "Close");
            game.Until(() => !Game.Active("Setting_Popup(Clone)"), 10, "the game settings to close");
            Assert.False(Me.IsBGM);
            // The game's popup shows BGM only; the other switches must keep their values and not
            // be reset.
            Assert.True(Me.IsFX);
            Assert.True(Me.IsPush);
            Assert.True(Me.IsInvite);

            game.Call("OneVsOneRoomManager", "SettingPopupON");
            game.Until(() => Top == "Setting_Popup(Clone)", 10, "the game settings");
            // BGM goes back on, so later tests start with it on.
            game.Click("BGM_Button");
            game.Call("GameSettingPopup", "Close");
            game.Until(() => !Game.Active("Setting_Popup(Clone)") && Me.IsBGM, 10, "BGM on again");

            // Back in a room asks before leaving; confirming it returns to the Lobby.
            game.Back();
            Confirm("room.out");
            game.Until(() => game.Scene == "Lobby", 20, "the Lobby");
        }

        // A guest links to Facebook with a new nickname (the Login scene signs in again as that account), then signs out;
        // the Login scene's Facebook sign-in brings that account back.
        [Fact]
        public void GuestLinksToFacebookAndSignsOut()
        {
            long guest = UserInfo.userId;
            game.Call("LobbyActionManager", "FacebookButtonClick");
            game.Until(() => Top == "FacebookPopup", 10, "the Facebook nickname popup");
            // Read once the popup opened: the Facebook id that sign-in brought.
            string facebookId = UserInfo.socialId;
            // Built from the user id, so the nickname differs for every guest.
            game.Type("NicknameInputField", "Linked" + guest);
            game.Call("LobbyActionManager", "NickNameOkClick");
            // Linking restarts at the Login scene, which signs in again and returns to the Lobby.
            game.Until(() => game.Scene == "Login", 20, "the Login scene");
            game.Until(() => game.Scene == "Lobby", 60, "the Lobby again");
            // Same user id, so the guest account was linked and not replaced.
            Assert.Equal(guest, UserInfo.userId);
            Assert.Equal(facebookId, Me.SocialId);
            Assert.Contains("NicknameText: Linked" + guest, game.Screen());

            OpenSettings();
            Assert.Contains("FacebookText: SIGN OUT", game.Screen());
            game.Call("LobbyActionManager", "FacebookButtonClick");
            game.Until(() => game.Scene == "Login" && Game.Active("ButtonsPanel"), 40, "the sign-in buttons");
            // Signing out clears the access token.
            Assert.Equal("", UserInfo.accessToken);
            game.Call("LoginManager", "SigninButtonClick");
            game.Until(() => game.Scene == "Lobby", 60, "the Lobby as the linked account");
            Assert.Equal(guest, UserInfo.userId);
            game.Call("LobbyActionManager", "FacebookSignOut", "false");   // ends that session (the other tests start signed out of Facebook)
        }

        // Refusals: a nickname taken or rude, the Facebook popup cancelled, and a Facebook id that another account holds.
        [Fact]
        public void FacebookLinkRefusals()
        {
            game.Call("LobbyActionManager", "FacebookButtonClick");
            game.Until(() => Top == "FacebookPopup", 10, "the Facebook nickname popup");
            string facebookId = UserInfo.socialId;
            // First throws when no other user exists.
            string taken = game.State.Users.Values.First(u => u != Me).Nickname;
            game.Type("NicknameInputField", taken);
            game.Call("LobbyActionManager", "NickNameOkClick");
            Confirm("nickname.alreadyNickname");
            game.Type("NicknameInputField", "gago");
            game.Call("LobbyActionManager", "NickNameOkClick");
            Confirm("common.slang");
            game.Call("LobbyActionManager", "FacebookLoginCancel");
            Confirm("facebook.signInFail");
            // None of these refusals linked the account.
            Assert.NotEqual(facebookId, Me.SocialId);

            State.User other = game.State.Users.Values.First(u => u != Me);
            string before = other.SocialId;
            lock (game.State.Sync)
            {
                // The id is moved to another account to get the already-linked refusal.
                other.SocialId = facebookId;
            }
            try
            {
                game.Call("LobbyActionManager", "FacebookButtonClick");
                // NoButton declines; the guest stays in the Lobby with its social fields cleared.
                Confirm("facebook.alreadyLogin", "NoButton");
                game.Wait(1);
                Assert.Equal("Lobby", game.Scene);
                Assert.Equal("", UserInfo.socialId);
                Assert.False(UserInfo.socialLogin);
            }
            finally
            {
                // Restored even when an assertion fails, because the state is shared with later
                // tests.
                lock (game.State.Sync)
                {
                    other.SocialId = before;
                }
            }
        }

        // With a server that reports a new user's tutorial as not done, the friend tutorial shows once (skip ends it),
        // not on the next open; the tutorial list replays it to its end.
        [Fact]
        public void TutorialShownOnceAndReplayedFromTheList()
        {
            // Reset in finally, because the state is shared with later tests.
            game.State.ShowTutorials = true;
            try
            {
                game.Call("PopupManager", "PopupOpen", "Friend_Popup");
                game.Until(() => Game.Active("Tuto_Friend"), 10, "the friend tutorial");
                // The key is stored as soon as the tutorial shows, which keeps it from showing
                // again.
                Assert.Equal("OK", PlayerPrefs.GetString("Tutorial_Friend"));
                game.Call("Tutorial_Friend", "NextButton", "0");
                game.Call("Tutorial_Friend", "EndTutorial");
                Confirm("tutorial.skip");
                Assert.False(Game.Active("Tuto_Friend"));

                game.Call("PopupManager", "HomeButtonClick");
                game.Call("PopupManager", "PopupOpen", "Friend_Popup");
                // Gives time to a tutorial that would show.
                game.Wait(2);
                Assert.False(Game.Active("Tuto_Friend"));

                game.Call("PopupManager", "HomeButtonClick");
                game.Call("PopupManager", "PopupOpen", "Menu_Popup");
                game.Call("PopupManager", "PopupOpen", "TutorialList_Popup");
                game.Wait(0.5f);
                game.Call("TutorialList_Popup", "ViewButton", "Friend");
                Assert.True(Game.Active("Tuto_Friend"));
                int panels = UnityEngine.Object.FindObjectOfType<Tutorial_Friend>().PanelList.Length;
                // Each panel index is stepped through; the last one ends the tutorial.
                for (int i = 0; i < panels; i++)
                {
                    game.Call("Tutorial_Friend", "NextButton", i.ToString());
                }
                Assert.False(Game.Active("Tuto_Friend"));
                Assert.Equal("TutorialList_Popup", Top);
            }
            finally
            {
                game.State.ShowTutorials = false;
            }
        }

        // The GameTayo popup signs in at its own server (the server address setting points it here) and shows the id it got.
        [Fact]
        public void GameTayoShowsItsId()
        {
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            game.Call("PopupManager", "PopupOpen", "GameTayo_Popup");
            // The trailing newline keeps a longer id from matching. For user 12, "GT123" must not
            // pass.
            game.Until(() => game.Screen().Contains("GameTayoIDText: GT" + UserInfo.userId + "\n"), 10, "the GameTayo id");
            game.Call("GameTayoPopup", "ShowLink");
            Assert.Contains("[OpenURL] https://m.me/examplequizpage?ref=GT" + UserInfo.userId, game.Output());
        }

        // The game's log lines reach the server's logger and its screens log analytics events;
        // the push token the sign-in asked for reached the server.
        [Fact]
        public void LogsReachTheLogger()
        {
            game.Call("PopupManager", "PopupOpen", "Menu_Popup");
            Assert.Contains("FirebaseAnalytics.LogEvent Menu_Join", game.Output());
            // The logger's line starts with the user id, " send Url : ", then the request URL.
            string line = UserInfo.userId + " send Url : " + game.Server.Url + "/quiz-api/quizlab/" + UserInfo.userId;
            game.Until(() => { lock (game.State.Sync) { return game.State.Logs.Any(l => l.StartsWith(line)); } }, 10, "the log line at the logger");
            // DeviceId holds the push token the sign-in sent.
            Assert.False(string.IsNullOrEmpty(Me.DeviceId));
        }

        // The first Lobby entry of the day runs the Naver notice (the phone path; the day is stored); the lobby ad is shown
        // at once, and the next one, not loaded yet, as soon as it is.
        [Fact]
        public void NoticesAndAds()
        {
            Assert.Contains("GLink.executeHome", firstLobby);
            // The stored day is the day of the month.
            Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("notice"));
            game.Call("LobbyActionManager", "AdMobShow");
            Assert.Contains("GoogleMobileAd: interstitial shown", game.Output());
            // No ad is loaded yet, so the show is deferred until it loads.
            game.Call("LobbyActionManager", "AdMobShow");
            Assert.True(MasterAgent.Instance.isAdmobLoad);
            game.Until(() => game.Output().Contains("GoogleMobileAd: interstitial shown"), 5, "the ad shown once loaded");
            // The flag is cleared once the ad is shown.
            Assert.False(MasterAgent.Instance.isAdmobLoad);
        }
    }
}
