using System;
using System.Linq;
using Com.Selreria.Game.Common;
using QuizServer;
using State = QuizServer.State;
using Xunit;

namespace QuizTayo.Tests
{
    public class ShopTests : IClassFixture<SignedInGame>
    {

        readonly Game game;

        public ShopTests(SignedInGame signedIn)
        {
            game = signedIn.Game;
            game.Home(60);
        }

        State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        void SetGoods(long gem, long gold, long quizPoint)
        {
            lock (game.State.Sync)
            {
                Me.Gem = gem;
                Me.Gold = gold;
                Me.QuizPoint = quizPoint;
            }
        }

        void OpenTab(string tab)
        {
            if (!Game.Active("Shop_Popup"))
            {
                game.Call("PopupManager", "PopupOpen", "Shop_Popup");
            }
            game.Call("ShopPopup", "ListTap", tab);
            ShopPopup shop = UnityEngine.Object.FindObjectOfType<ShopPopup>();
            // the tab buttons wait for the list; then every tab but the shown one can be pressed
            game.Until(() => shop.GetPage() == tab && (shop.GemTapButton.interactable || shop.GoldTapButton.interactable), 10, "the " + tab + " tab");
        }

        void Popup(string text)
        {
            game.Until(() => game.Screen().Contains("CustomText: " + text), 10, "the popup " + text);
        }

        // The gold tab's first pack for gems, confirmed: the server and the Lobby show the new balance.
        [Fact]
        public void BuyGoldWithGems()
        {
            SetGoods(50, 1000, 100);
            OpenTab("Gold");
            game.Call("ShopPopup", "ItemBuy", "0");
            Popup("shop.showBuyGold1");
            game.Click("YesButton");
            Popup("shop.purchaseSuccess");
            game.Click("OkButton");
            game.Until(() => game.Screen().Contains("GoldText: 1,500"), 10, "the new gold in the Lobby");
            Assert.Equal(45, Me.Gem);
            Assert.Equal(1500, Me.Gold);
        }

        // Too few gems, too few quiz points, and the in-app gem pack and limited offer (the store answers unpaid): refused.
        [Fact]
        public void PurchasesThatCannotBePaidAreRefused()
        {
            SetGoods(10, 1000, 100);
            OpenTab("Vitamin");
            game.Call("ShopPopup", "ItemBuy", "5");
            Popup("common.notEnoughGem");
            game.Click("NoButton");

            OpenTab("Gold");
            game.Call("ShopPopup", "QuizPointItemBuy", "5");
            Popup("common.notEnoughQuizPoint");
            game.Click("OkButton");

            OpenTab("Gem");
            game.Call("ShopPopup", "ItemBuy", "0");
            Popup("shop.purchaseFailed");
            game.Click("OkButton");
            Assert.True(Game.Active("Shop_Popup"), "the shop stays open after a failed purchase");

            OpenTab("Gem");
            game.Call("ShopPopup", "LimitItemBuy", "0");
            Popup("shop.purchaseFailed");
            game.Click("OkButton");
            Assert.True(Game.Active("Shop_Popup"), "the shop stays open after a failed purchase");

            Assert.Equal(10, Me.Gem);
            Assert.Equal(1000, Me.Gold);
            Assert.Equal(100, Me.QuizPoint);
        }

        // A list row's character (the row object is named after the character's id).
        static CharacterListPrefab Row(long characterId)
        {
            return UnityEngine.Object.FindObjectsOfType<CharacterListPrefab>().First(r => r.name == characterId.ToString());
        }

        State.Character Give(string name)
        {
            lock (game.State.Sync)
            {
                State.Character character = game.State.NewCharacter(name);
                Me.Characters.Add(character);
                return character;
            }
        }

        void OpenCharacters()
        {
            game.Call("PopupManager", "PopupOpen", "Character_Popup");
            game.Until(() => game.Screen().Contains("OwnedText:"), 10, "the character list");
        }

        // A character from the list, its info, equip: the server holds it as equipped.
        [Fact]
        public void EquipACharacter()
        {
            State.Character ryan = Give("Ryan");
            OpenCharacters();
            game.Until(() => UnityEngine.Object.FindObjectsOfType<CharacterListPrefab>().Any(r => r.name == ryan.Id.ToString()), 10, "Ryan's row");
            Row(ryan.Id).CharacterSelect();
            game.Until(() => Game.Active("OtherCharacterInfo"), 10, "the character's info");
            game.Call("CharacterInfo", "EquipClick");
            game.Until(() => Me.Equip == ryan.Id.ToString(), 10, "Ryan equipped");
        }

        // Sell mode, a character picked; a sale the server refuses leaves the list as it was; sell: it is gone and its gold is the user's.
        [Fact]
        public void SellACharacter()
        {
            SetGoods(50, 1000, 100);
            State.Character dino = Give("Dino-Ryan");
            OpenCharacters();
            game.Call("CharacterPopup", "ModeInit", "Sell");
            game.Until(() => UnityEngine.Object.FindObjectsOfType<CharacterListPrefab>().Any(r => r.name == dino.Id.ToString()), 10, "the row to sell");
            Row(dino.Id).CharacterSelect();
            // sold elsewhere first: the server refuses; the list's rows still take a touch
            lock (game.State.Sync)
            {
                Me.Characters.Remove(dino);
            }
            game.Call("CharacterPopup", "CharacterSell");
            Popup("character.NOT_SELECT");
            game.Click("OkButton");
            Row(dino.Id).CharacterSelect();
            Row(dino.Id).CharacterSelect();
            lock (game.State.Sync)
            {
                Me.Characters.Add(dino);
            }
            game.Call("CharacterPopup", "CharacterSell");
            game.Until(() => !Me.Characters.Contains(dino), 10, "the character sold");
            Assert.Equal(1000 + dino.Level * 50, Me.Gold);
        }

        // Level-up mode, a character fed to the equipped one (refused first, short of gold): the equipped one gains its experience.
        [Fact]
        public void LevelUpTheEquippedCharacter()
        {
            SetGoods(50, 1000, 100);
            State.Character target = Give("Doctor-Ryan");
            State.Character food = Give("Singer-Ryan");
            lock (game.State.Sync)
            {
                Me.Equip = target.Id.ToString();
            }
            OpenCharacters();
            game.Call("CharacterPopup", "ModeInit", "Levelup");
            game.Until(() => UnityEngine.Object.FindObjectsOfType<CharacterListPrefab>().Any(r => r.name == food.Id.ToString()), 10, "the row to feed");
            Row(food.Id).CharacterSelect();
            // the gold spent elsewhere first: the server refuses; the list's rows still take a touch
            SetGoods(50, 50, 100);
            game.Call("CharacterPopup", "LevelUp");
            Popup("common.notEnoughGold");
            game.Click("OkButton");
            Row(food.Id).CharacterSelect();
            Row(food.Id).CharacterSelect();
            SetGoods(50, 1000, 100);
            game.Call("CharacterPopup", "LevelUp");
            game.Until(() => !Me.Characters.Contains(food), 10, "the character fed");
            Assert.Equal(50, target.Exp);
            Assert.Equal(900, Me.Gold);
        }

        // The sort by name: the list (after the equipped character) in order, then the same choice again in reverse.
        [Fact]
        public void SortTheCharactersByName()
        {
            Give("Singer-Ryan");
            Give("Dino-Ryan");
            State.Character last = Give("Doctor-Ryan");
            OpenCharacters();
            game.Until(() => UnityEngine.Object.FindObjectsOfType<CharacterListPrefab>().Any(r => r.name == last.Id.ToString()), 10, "the list with the new characters");
            game.Call("CharacterPopup", "SortDropdownClick");
            game.Call("CharacterPopup", "SortDropSelect", "2");
            game.Wait(0.5f);
            string[] names = ShownNames();
            Assert.True(names.Length >= 4);
            Assert.Equal(names.Skip(1).OrderBy(n => n, StringComparer.CurrentCultureIgnoreCase), names.Skip(1));

            game.Call("CharacterPopup", "SortDropdownClick");
            game.Call("CharacterPopup", "SortDropSelect", "2");
            game.Wait(0.5f);
            Assert.Equal(names.Take(1).Concat(names.Skip(1).Reverse()), ShownNames());
        }

        // The names on the character list's rows, in the order shown.
        static string[] ShownNames()
        {
            return UnityEngine.Object.FindObjectsOfType<CharacterListItem>().SelectMany(row => row.Items).Where(r => r.gameObject.activeInHierarchy)
                .OrderBy(r => r.index).Select(r => r.CharacterNameText.text).ToArray();
        }

        // The free character, then one for gems; a second free one within 24 hours is not offered; the server refuses one without gems.
        [Fact]
        public void GetNewCharacters()
        {
            SetGoods(100, 1000, 100);
            lock (game.State.Sync)
            {
                Me.LastFreeDraw = 0;
            }
            int before = Me.Characters.Count;
            game.Call("PopupManager", "PopupOpen", "Character_Popup");
            game.Until(() => game.Screen().Contains("OwnedText:"), 10, "the character list");
            game.Call("CharacterPopup", "CharacterGetClick");
            game.Until(() => Game.Active("GetFreeObject"), 10, "the free offer");
            game.Call("CharacterGetPopup", "GetButtonClick", "true");
            game.Until(() => Me.Characters.Count == before + 1, 10, "the free character");
            game.Until(() => game.Screen().Contains("CharacterNameText:"), 10, "the new character's name");

            game.Call("CharacterPopup", "CharacterGetClick");
            game.Until(() => Game.Active("TimeCheckObject"), 10, "the free offer's timer");
            game.Call("CharacterGetPopup", "GetButtonClick", "false");
            game.Until(() => Me.Characters.Count == before + 2, 10, "the character bought with gems");
            Assert.Equal(100 - HttpApi.DrawGemPrice, Me.Gem);

            // gems spent elsewhere meanwhile: the server's refusal is shown
            SetGoods(0, 1000, 100);
            game.Call("CharacterGetPopup", "GetButtonClick", "false");
            game.Until(() => game.Screen().Contains("CustomText: common.notEnoughGem"), 10, "the refusal");
            Assert.Equal(before + 2, Me.Characters.Count);
        }
    }
}
