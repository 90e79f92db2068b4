using Com.Selreria.Game.Common;
using Xunit;

namespace QuizTayo.Tests
{
    /// <summary>
    /// Each test makes its own Game: a fresh server and a fresh PlayerPrefs folder, so every test
    /// is a true first start.
    /// </summary>
    public class LoginTests
    {
        // A first start as a guest picks a gender and reaches the Lobby with the user's goods;
        // the next start signs in by itself with the stored token.
        [Fact]
        public void GuestFirstStartThenTheStoredTokenSignsIn()
        {
            using (Game game = new Game())
            {
                game.SignInAsGuest();
                long userId = UserInfo.userId;
                // SignInAsGuest picks gender 1 by default, which the server keeps as "male".
                Assert.Equal("male", game.State.Users[userId].Gender);
                // A guest's nickname is "Guest" and its user id.
                Assert.Contains("Guest" + userId, game.Screen());

                // Same server and same data folder, so the token stored by this start is there on
                // the next.
                game.Restart();
                game.Until(() => game.Scene == "Lobby", 60, "the Lobby without a touch");
                Assert.Equal(userId, UserInfo.userId);
            }
        }

        // A first Facebook sign-in opens the nickname form, which refuses no gender, an emptied nickname, then a taken one;
        // a free one goes on to the Lobby as that Facebook user, who is still signed in on the next start.
        [Fact]
        public void FacebookSignInNicknameFormRefusesNoGenderAndATakenNickname()
        {
            using (Game game = new Game())
            {
                game.Wait(0.5f);
                game.Until(() => Game.Active("ButtonsPanel"), 30, "the sign-in buttons");
                game.Call("LoginManager", "SigninButtonClick");
                game.Until(() => Game.Active("FacebookPanel"), 20, "the nickname form");

                game.Call("LoginManager", "NickOkButtonClick");
                Assert.Contains("login.notGender", game.Screen());

                // a nickname typed and cleared again is not sent when the gender is picked
                game.Type("NicknameInputField", "Juan");
                game.Type("NicknameInputField", "");
                // Gender 2 is stored as "female", as checked further down.
                game.Call("LoginManager", "GenderSelect", "2");
                game.Call("LoginManager", "NickOkButtonClick");
                game.Wait(1);
                Assert.Contains("login.notNickName", game.Screen());

                // The server refuses "Juan" as taken, and the form stays open for another try.
                game.Type("NicknameInputField", "Juan");
                game.Call("LoginManager", "NickOkButtonClick");
                game.Wait(1);
                Assert.Contains("nickname.alreadyNickname", game.Screen());
                Assert.True(Game.Active("FacebookPanel"));

                game.Type("NicknameInputField", "Pedro");
                game.Call("LoginManager", "NickOkButtonClick");
                game.Until(() => game.Scene == "Lobby", 40, "the Lobby");
                Assert.Equal("Pedro", game.State.Users[UserInfo.userId].Nickname);
                Assert.Equal("female", game.State.Users[UserInfo.userId].Gender);
                // The server's user carries the Facebook id the game signed in with.
                Assert.Equal(UserInfo.socialId, game.State.Users[UserInfo.userId].SocialId);
                Assert.True(UserInfo.socialLogin);

                // the next start is still signed in to Facebook: no guest warning, the settings offer to sign out
                game.Restart();
                game.Until(() => game.Scene == "Lobby", 60, "the Lobby without a touch");
                game.Wait(1);
                Assert.DoesNotContain("login.guestLogin", game.Screen());
                game.Call("PopupManager", "PopupOpen", "Menu_Popup");
                game.Call("SettingPopup", "SettingPopupOpen");
                game.Until(() => Game.Active("Setting_Popup"), 10, "the settings");
                Assert.Contains("FacebookText: SIGN OUT", game.Screen());
            }
        }
    }
}
