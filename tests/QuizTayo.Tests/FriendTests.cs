/*
 * Drives the signed-in game client through the friend, message, gift and profile popups, then
 * checks both the text on screen and the server's in-memory State after each action. xUnit gives
 * every test in this class the same SignedInGame, and the tests may run in any order. So each test
 * first resets the parts of State it relies on, under State.Sync, because other tests may have
 * added friends, requests, notes or gifts. Actions call a client component's method by name
 * (game.Call) or click a button, and a game.Wait follows so the request can reach the server and
 * the UI can update before Screen() is read.
 */
using System;
using System.Linq;
using Com.Selreria.Game.Common;
using QuizTayo.Player;
using UnityEngine;
using UnityEngine.UI;
using State = QuizServer.State;
using Xunit;

namespace QuizTayo.Tests
{
    // Friends, messages, gifts and profiles.
    public class FriendTests : IClassFixture<SignedInGame>
    {
        /// <summary>
        /// Ids of the players State's constructor creates; Bot is the one it marks IsBot. At
        /// sign-in Juan and Maria become a new user's friends and Jose gets a request pending to
        /// it, so tests reset these with Friends before relying on them.
        /// </summary>
        const long Juan = 11, Maria = 12, Jose = 13, Ana = 14, Bot = QuizServer.GameRoom.BotId;


        readonly Game game;

        /// <summary>
        /// xUnit builds a new instance of this class for each test but passes it the same fixture,
        /// so Home runs before every test, whatever the previous one left open.
        /// </summary>
        public FriendTests(SignedInGame signedIn)
        {
            game = signedIn.Game;
            game.Home(60);
        }

        /// <summary>
        /// Looks up the signed-in user by the id the client holds in UserInfo.userId and returns
        /// the live server object, so assertions see each change the server makes. The Dictionary
        /// indexer throws KeyNotFoundException if that id is absent.
        /// </summary>
        State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        State.User User(long id)
        {
            return game.State.Users[id];
        }

        // The friendships and requests a test starts from (other tests may have changed them).
        void Friends(params long[] ids)
        {
            lock (game.State.Sync)
            {
                foreach (State.User other in game.State.Users.Values.Where(u => u != Me))
                {
                    SetFriend(other, ids.Contains(other.Id));
                    other.RequestsSent.Remove(Me.Id);
                    Me.RequestsSent.Remove(other.Id);
                }
            }
        }

        /// <summary>
        /// A friendship is stored in both users' Friends sets, so both are changed together.
        /// HashSet Add and Remove make a repeated call harmless.
        /// </summary>
        void SetFriend(State.User other, bool friend)
        {
            if (friend)
            {
                Me.Friends.Add(other.Id);
                other.Friends.Add(Me.Id);
            }
            else
            {
                Me.Friends.Remove(other.Id);
                other.Friends.Remove(Me.Id);
            }
        }

        /// <summary>
        /// Opens a popup by name through PopupManager.PopupOpen, then waits so the popup can fetch
        /// its data before the caller reads the screen.
        /// </summary>
        void Open(string popup)
        {
            game.Call("PopupManager", "PopupOpen", popup);
            game.Wait(1);
        }

        /// <summary>
        /// A text dump of the visible UI, in lines such as "NicknameText: Juan" that the assertions
        /// search for.
        /// </summary>
        string Screen()
        {
            return game.Screen();
        }

        // The friend list; a gift to one, then to all; a second "all" is refused; a friend deleted.
        [Fact]
        public void FriendListSendsGiftsAndDeletes()
        {
            Friends(Juan, Maria);
            lock (game.State.Sync)
            {
                // Cleared so that gifts sent in earlier tests do not carry into this test's
                // success and refusal checks.
                Me.GiftSentAt.Clear();
            }
            // Counted before any send: the single gift must add exactly one to Maria's list.
            int mariaGifts = User(Maria).Gifts.Count;
            Open("Friend_Popup");
            string screen = Screen();
            Assert.Contains("NicknameText: Juan", screen);
            Assert.Contains("NicknameText: Maria", screen);

            game.Call("FriendPrefab@Maria", "SendGift");
            game.Wait(1);
            Assert.Contains("CustomText: friend.sendGiftSuccess", Screen());
            Assert.Equal(mariaGifts + 1, User(Maria).Gifts.Count);
            game.Click("OkButton");

            int juanGifts = User(Juan).Gifts.Count;
            // Sending to all gives Juan one gift, and Maria's count stays at one more than at the
            // start, so she does not get a second gift right after the first.
            game.Call("FriendPopup", "SendAllGift");
            game.Wait(1);
            Assert.Equal(juanGifts + 1, User(Juan).Gifts.Count);
            Assert.Equal(mariaGifts + 1, User(Maria).Gifts.Count);

            // A second send to all straight away is refused with friend.NOT_READY_VITAMIN.
            // Clicking OkButton dismisses that notice before the next step.
            game.Call("FriendPopup", "SendAllGift");
            game.Wait(1);
            Assert.Contains("CustomText: friend.NOT_READY_VITAMIN", Screen());
            game.Click("OkButton");

            // Remove asks for confirmation first, and the short wait lets that dialog appear
            // before YesButton is clicked. The last assertion reads State, so the friendship is
            // checked as gone on the server as well as on screen.
            game.Call("FriendPrefab@Juan", "Remove");
            game.Wait(0.2f);
            game.Click("YesButton");
            game.Wait(1);
            screen = Screen();
            Assert.DoesNotContain("NicknameText: Juan", screen);
            Assert.Contains("NicknameText: Maria", screen);
            Assert.DoesNotContain(Juan, Me.Friends);
        }

        // The recommended friends, a nickname nobody has, a nickname found, a request sent; a second one is refused.
        [Fact]
        public void FindFriendByNicknameAndRequest()
        {
            // With Maria as my only friend, both Ana and Juan are non-friends, and the recommended
            // list is expected to show both.
            Friends(Maria);
            Open("Friend_Popup");
            game.Call("FriendPopup", "FindFriendClick");
            game.Wait(1);
            string screen = Screen();
            Assert.Contains("InfoText: Ana", screen);
            Assert.Contains("InfoText: Juan", screen);

            // A nickname that no user has shows NotFindObject. A matching one shows
            // FindScrollObject with that user's prefab.
            Touches.Enter("NicknameInputField", "Nobody");
            game.Wait(1);
            Assert.True(Game.Active("NotFindObject"));

            Touches.Enter("NicknameInputField", "Ana");
            game.Wait(1);
            Assert.True(Game.Active("FindScrollObject"));
            // The request is checked in my RequestsSent in State, not only by the success notice.
            game.Call("FriendFindPrefab@Ana", "Request");
            game.Wait(1);
            Assert.Contains("CustomText: friend.requestSuccess", Screen());
            Assert.Contains(Ana, Me.RequestsSent);
            game.Click("OkButton");

            // Searching for someone who is already a friend answers friend.alreadyAFriend instead
            // of listing her.
            Touches.Enter("NicknameInputField", "Maria");
            game.Wait(1);
            Assert.Contains("CustomText: friend.alreadyAFriend", Screen());
        }

        // A request received approved, another rejected, one sent cancelled.
        [Fact]
        public void RequestsApprovedRejectedAndCancelled()
        {
            Friends(Maria);
            lock (game.State.Sync)
            {
                // Friends cleared the request Jose sent at sign-in, so it is added back here.
                // Together with the bot's request and mine to Ana, this gives two received
                // requests and one sent.
                User(Jose).RequestsSent.Add(Me.Id);
                User(Bot).RequestsSent.Add(Me.Id);
                Me.RequestsSent.Add(Ana);
            }
            Open("Friend_Popup");
            // Tab 1 lists received and sent requests together, so all three names appear.
            game.Call("FriendPopup", "ListTap", "1");
            game.Wait(1);
            string screen = Screen();
            Assert.Contains("NicknameText: Jose", screen);
            Assert.Contains("NicknameText: QuizBot", screen);
            Assert.Contains("NicknameText: Ana", screen);

            game.Call("RequestFriendPrefab@Jose", "RequestFriendSelect", "true");
            game.Wait(1);
            game.Call("RequestFriendPrefab@QuizBot", "RequestFriendSelect", "false");
            game.Wait(1);
            game.Call("RequestFriendPrefab@Ana", "RequestFriendSelect", "false");
            game.Wait(1);
            // With all three handled, the list shows its empty text. The State checks show that
            // approving made Jose a friend, rejecting emptied the bot's RequestsSent, and
            // cancelling emptied mine.
            Assert.Contains("RequestNotListText: friend.notRequestList", Screen());
            Assert.Contains(Jose, Me.Friends);
            Assert.DoesNotContain(Bot, Me.Friends);
            Assert.Empty(User(Bot).RequestsSent);
            Assert.Empty(Me.RequestsSent);

            // Back on tab 0, the friend list now shows the approved Jose.
            game.Call("FriendPopup", "ListTap", "0");
            game.Wait(1);
            Assert.Contains("NicknameText: Jose", Screen());
        }

        // The inbox and the empty sent list, a message opened and answered; the sent and system lists; a system message deleted.
        [Fact]
        public void MessagesListedOpenedRepliedAndDeleted()
        {
            lock (game.State.Sync)
            {
                // Juan's note has an empty Title, and its prefab is addressed below by its
                // content. The system note's prefab is addressed by its title, "Maintenance".
                // SentNotes is cleared so that the sent tab starts out empty.
                Me.Notes.Add(new State.Note { Id = game.State.NextId(), From = Juan, To = Me.Id, Title = "", Content = "How are you?", Date = State.Now() });
                Me.SystemNotes.Add(new State.Note { Id = game.State.NextId(), Title = "Maintenance", Content = "Back soon.", Date = State.Now() });
                Me.SentNotes.Clear();
            }
            Open("Message_Popup");
            Assert.Contains("ContentText: How are you?", Screen());
            // The tabs are 0 for received, 1 for sent and 2 for system messages, as the checks in
            // this test show.
            game.Call("MessagePopup", "ListTap", "1");
            game.Wait(1);
            Assert.Contains("SendNotListText: message.notSendList", Screen());
            game.Call("MessagePopup", "ListTap", "0");
            game.Wait(1);

            game.Call("MessagePrefab@How are you?", "PrefabClick");
            game.Wait(1);
            string screen = Screen();
            Assert.Contains("open: MessageReceive_Popup", screen);
            Assert.Contains("UserNameText: Juan", screen);

            // Reply opens the send popup with Juan already filled in as the addressee, so only the
            // text is typed. The delivery is then checked in Juan's Notes on the server.
            game.Call("MessageReceivePopup", "ReplyClick");
            game.Wait(1);
            Assert.Contains("UserNameText: Juan", Screen());
            game.Type("ContentInputField", "Fine, thanks");
            game.Call("MessageSendFindPopup", "MessageSend");
            game.Wait(1);
            Assert.Contains("CustomText: message.sendOk", Screen());
            Assert.Contains(User(Juan).Notes, n => n.From == Me.Id && n.Content == "Fine, thanks");

            // Going home and reopening the popup makes the sent tab list the reply just written.
            game.Call("PopupManager", "HomeButtonClick");
            Open("Message_Popup");
            game.Call("MessagePopup", "ListTap", "1");
            game.Wait(1);
            Assert.Contains("ContentText: Fine, thanks", Screen());

            game.Call("MessagePopup", "ListTap", "2");
            game.Wait(1);
            Assert.Contains("ContentText: Back soon.", Screen());
            // Deleting removes the note from my SystemNotes in State, not only from the screen.
            game.Call("MessagePrefab@Maintenance", "MessageDelete");
            game.Wait(1);
            Assert.DoesNotContain("ContentText: Back soon.", Screen());
            Assert.DoesNotContain(Me.SystemNotes, n => n.Title == "Maintenance");
        }

        // The send button stays off until a friend and a text are given; the message is sent; slang is refused.
        [Fact]
        public void MessageWrittenAndSent()
        {
            Open("Message_Popup");
            game.Call("MessagePopup", "SendPopupOpen");
            game.Wait(0.5f);
            // Reads the Unity Button directly, so its interactable flag can be checked as the text
            // and the addressee are filled in one at a time.
            Button send = UnityEngine.Object.FindObjectOfType<MessageSendFindPopup>().SendButton.button;
            Assert.False(send.interactable);
            game.Type("ContentInputField", "Hello Maria");
            Assert.False(send.interactable);

            // Once Maria is found and shown as the addressee, both inputs are set and the button
            // turns on.
            game.Type("MessageSendFind_Popup/NicknameInputField", "Maria");
            game.Wait(1);
            Assert.Contains("UserNameText: Maria", Screen());
            Assert.True(send.interactable);

            // This text is answered with common.slang. The check on Maria's Notes proves it never
            // reached her.
            game.Type("ContentInputField", "you gago");
            game.Call("MessageSendFindPopup", "MessageSend");
            game.Wait(1);
            Assert.Contains("CustomText: common.slang", Screen());
            game.Click("OkButton");
            Assert.DoesNotContain(User(Maria).Notes, n => n.Content == "you gago");

            // A plain text sent from the same popup succeeds, so the addressee stayed set after
            // the refusal.
            game.Type("ContentInputField", "Hello Maria");
            game.Call("MessageSendFindPopup", "MessageSend");
            game.Wait(1);
            Assert.Contains("CustomText: message.sendOk", Screen());
            Assert.Contains(User(Maria).Notes, n => n.From == Me.Id && n.Content == "Hello Maria");
        }

        // The gift list; one gift received; the rest received at once (RecevieAllPopup).
        [Fact]
        public void GiftsReceivedOneThenAll()
        {
            lock (game.State.Sync)
            {
                // Exactly three gifts: 100 gold, 1 vitamin and 7 gems. Gold and gems are read
                // next, so the rewards can be checked as differences.
                Me.Gifts.Clear();
                Me.Gifts.Add(new State.Gift { Id = game.State.NextId(), Type = "DAILY", Title = "Daily gift", RewardType = "Gold", RewardValue = 100, Date = State.Now() });
                Me.Gifts.Add(new State.Gift { Id = game.State.NextId(), Type = "FRIEND", Title = "Juan", RewardType = "Vitamin", RewardValue = 1, Date = State.Now() });
                Me.Gifts.Add(new State.Gift { Id = game.State.NextId(), Type = "EVENT", Title = "Event gift", RewardType = "Gem", RewardValue = 7, Date = State.Now() });
            }
            long gold = Me.Gold;
            long gem = Me.Gem;
            Open("Gift_Popup");
            string screen = Screen();
            Assert.Contains("TypeText: Daily gift", screen);
            Assert.Contains("TypeText: Juan", screen);

            // Receiving the daily gift adds its 100 gold. The longer wait comes before checking
            // that the gift has left the list.
            game.Call("GiftPrefab@Daily gift", "GiftReceive");
            game.Wait(2.5f);
            screen = Screen();
            Assert.DoesNotContain("TypeText: Daily gift", screen);
            Assert.Equal(gold + 100, Me.Gold);

            // Receiving the rest takes the two gifts that remain. The result popup shows the gem
            // reward as "X7", and Me.Gifts is already empty on the server when the popup is up.
            game.Call("GiftPopup", "RecevieAll");
            game.Wait(1);
            screen = Screen();
            Assert.Contains("RecevieAll_Popup", screen);
            Assert.Contains("ItemText: X7", screen);
            Assert.Equal(gem + 7, Me.Gem);
            Assert.Empty(Me.Gifts);

            // After OK the result popup closes, and the empty gift list shows gift.notGiftList.
            game.Call("RecevieAllPopup", "OkClick");
            game.Wait(2.5f);
            screen = Screen();
            Assert.DoesNotContain("RecevieAll_Popup", screen);
            Assert.DoesNotContain("ItemText: X7", screen);
            Assert.Contains("NotListText: gift.notGiftList", screen);
        }

        // Another user's profile from the friend list: abilities, a message, the friend removed and asked again.
        [Fact]
        public void ProfileShowsAbilitiesAndActs()
        {
            Friends(Maria);
            Open("Friend_Popup");
            game.Call("FriendPrefab@Maria", "ProfileShow");
            game.Wait(1);
            string screen = Screen();
            Assert.Contains("Profile_Popup", screen);
            Assert.Contains("UserNameText: Maria", screen);
            // Only the label is checked, not the value after it.
            Assert.Contains("PointText:", screen);

            // The profile's message button opens the send popup with Maria as the addressee, so
            // only the text is typed.
            game.Call("ProfilePopup", "MessageButtonClick");
            game.Wait(0.5f);
            Assert.True(Game.Active("MessageSendFind_Popup"));
            game.Type("ContentInputField", "Nice profile");
            game.Call("MessageSendFindPopup", "MessageSend");
            game.Wait(1);
            Assert.Contains(User(Maria).Notes, n => n.From == Me.Id && n.Content == "Nice profile");
            game.Click("OkButton");

            // While Maria is a friend, this button removes her after YesButton. Pressed again, it
            // sends her a request, so the same button switches between removing and requesting.
            game.Call("ProfilePopup", "FriendButtonClick");
            game.Wait(0.2f);
            game.Click("YesButton");
            game.Wait(1);
            Assert.DoesNotContain(Maria, Me.Friends);
            game.Call("ProfilePopup", "FriendButtonClick");
            game.Wait(1);
            Assert.Contains("CustomText: friend.requestSuccess", Screen());
            Assert.Contains(Maria, Me.RequestsSent);
            game.Click("OkButton");
        }

        // My own profile, as the Lobby's avatar opens it: my name and goods, no friend buttons.
        [Fact]
        public void MyProfileShowsMyGoods()
        {
            Open("Profile_Popup");
            // MyProfileShow fills the opened popup with my own data, and FriendObjects stays
            // hidden. The vitamin check matches only the "n / " prefix, so the maximum shown after
            // it is not checked.
            game.Call("ProfilePopup", "MyProfileShow");
            game.Wait(1);
            string screen = Screen();
            Assert.Contains("UserNameText: " + Me.Nickname, screen);
            Assert.Contains("VitaminText: " + Me.Vitamin + " / ", screen);
            Assert.False(Game.Active("FriendObjects"));
            game.Call("ProfilePopup", "ProfileClose");
        }
    }
}
