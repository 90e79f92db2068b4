using Xunit;

namespace QuizTayo.Tests
{
    public class LoginTests
    {
        // J02, J04: a first start signs in as a guest, picks a gender and shows the user's goods in the Lobby.
        [Fact]
        public void GuestFirstStartReachesTheLobby()
        {
            using (Game game = new Game())
            {
                game.SignInAsGuest();
                string screen = game.Screen();
                Assert.Contains("scene: Lobby", screen);
                Assert.Equal("male", game.State.Users[Com.Selreria.Game.Common.UserInfo.userId].Gender);
            }
        }
    }
}
