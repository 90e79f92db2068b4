using System;
using System.Linq;
using Com.Selreria.Game.Common;
using UnityEngine;
using State = QuizServer.State;
using Xunit;

namespace QuizTayo.Tests
{
    // Quests, achievements and rewards.
    public class QuestTests : IClassFixture<SignedInGame>
    {

        readonly Game game;

        public QuestTests(SignedInGame signedIn)
        {
            game = signedIn.Game;
            game.Home(60);
        }

        State.User Me
        {
            get { return game.State.Users[UserInfo.userId]; }
        }

        void Open(string popup)
        {
            game.Call("PopupManager", "PopupOpen", popup);
            game.Wait(1);
        }

        // The daily list (the stages the map lists are not stages played); a finished quest claimed; the daily total
        // claimed; the quest alarm's shortcut; the accumulated list; a quest already claimed elsewhere is refused.
        [Fact]
        public void QuestsClaimedAndAlarmShortcut()
        {
            Open("SingleList_Popup");
            game.Call("PopupManager", "HomeButtonClick");
            Open("Quest_Popup");
            QuestPrefab played = UnityEngine.Object.FindObjectsOfType<QuestPrefab>().Single(q => q.titleText.text == "Play single stages");
            Assert.Equal("<color=#FFD40C>0</color> / 3", played.gaugeText.text);
            game.Call("PopupManager", "HomeButtonClick");
            lock (game.State.Sync)
            {
                // three dailies done (3 stages played, a 1vs1, a bingo), the bingo one already claimed
                for (int i = 1; i <= 3; i++)
                {
                    Me.Stages["1-" + i] = new State.Stage { Stars = 3, Plays = 1 };
                }
                Me.VsTotal = 1;
                Me.BingoTotal = 1;
                Me.QuestsRewarded.Add(4);
            }
            long gold = Me.Gold;
            long gem = Me.Gem;
            Open("Quest_Popup");
            string screen = game.Screen();
            Assert.Contains("titleText: Play 1vs1", screen);
            Assert.Contains("gaugeText: <color=#FFD40C>1</color> / 1", screen);

            game.Call("QuestPrefab@Play 1vs1", "Reward");
            game.Wait(1);
            Assert.Equal(gold + 100, Me.Gold);
            Assert.Contains(3, Me.QuestsRewarded);

            game.Call("QuestPopup", "DailyReward");
            game.Wait(1);
            Assert.Equal(gem + 5, Me.Gem);
            Assert.Contains(1, Me.QuestsRewarded);

            // the refreshed list queues the unclaimed quests and the alarm shows the first: its shortcut opens the stage map
            game.Until(() => Game.Active("Quest_Alarm"), 5, "the quest alarm");
            Assert.Contains("titleText: Play single stages", game.Screen());
            QuestAlarm alarm = UnityEngine.Object.FindObjectOfType<QuestAlarm>();
            game.Call("QuestAlarm", "QuestClick");
            game.Wait(0.5f);
            Assert.True(Game.Active("SingleList_Popup"));
            // the last alarm moves back out of sight
            game.Until(() => alarm.GetComponent<RectTransform>().anchoredPosition == new Vector2(-330, -315), 2, "the alarm hidden");

            game.Call("PopupManager", "HomeButtonClick");
            Open("Quest_Popup");
            game.Call("QuestPopup", "ListTap", "1");
            game.Wait(1);
            Assert.Contains("titleText: Clear single stages", game.Screen());
            game.Call("QuestPopup", "ListTap", "0");
            game.Wait(1);
            lock (game.State.Sync)
            {
                Me.QuestsRewarded.Add(2);
            }
            game.Call("QuestPrefab@Play single stages", "Reward");
            game.Wait(1);
            Assert.Contains("CustomText: quest.alreadyReward", game.Screen());
            game.Wait(0.2f);
            game.Click("OkButton");
        }

        // The achievement list; a finished one claimed.
        [Fact]
        public void AchievementClaimed()
        {
            lock (game.State.Sync)
            {
                foreach (long id in new long[] { 11, 12, 13 })
                {
                    Me.Friends.Add(id);
                    game.State.Users[id].Friends.Add(Me.Id);
                }
                Me.AchievementsRewarded.Remove(3);
            }
            int vitamin = Me.Vitamin;
            Open("Achievement_Popup");
            string screen = game.Screen();
            Assert.Contains("titleText: Make 3 friends", screen);
            Assert.Contains("titleText: First 1vs1 win", screen);

            game.Call("AchievementPrefab@Make 3 friends", "Reward");
            game.Wait(1);
            Assert.Contains(3, Me.AchievementsRewarded);
            Assert.Equal(vitamin + 3, Me.Vitamin);
        }

        // A video watched (the ad stand-in) and a page visited, each claimed; a claim past its count is refused.
        [Fact]
        public void FreeRewardsClaimedAndRefused()
        {
            lock (game.State.Sync)
            {
                Me.FreeRewardsTaken.Clear();
            }
            long gold = Me.Gold;
            long gem = Me.Gem;
            Open("FreeReward_Popup");
            string screen = game.Screen();
            Assert.Contains("WatchContentText: Watch a video", screen);
            Assert.Contains("EarnTitleText: Visit our page", screen);

            game.Call("FreeRewardPrefab@Watch a video", "Reward");
            game.Wait(2.5f);
            Assert.Contains("Advertisement shown: rewardedVideo", game.Output());
            Assert.Equal(gold + 50, Me.Gold);
            Assert.Equal(1, Me.FreeRewardsTaken[1]);

            game.Call("FreeRewardPrefab@Visit our page", "Reward");
            game.Wait(1);
            screen = game.Screen();
            Assert.Contains("[OpenURL]", screen);
            Assert.Contains("CustomText: freeReward.earnOK", screen);
            Assert.Equal(gem + 5, Me.Gem);
            game.Wait(0.2f);
            game.Click("OkButton");

            // the list still offers the vitamin video, but its count was used up meanwhile
            game.Call("PopupManager", "HomeButtonClick");
            Open("FreeReward_Popup");
            lock (game.State.Sync)
            {
                Me.FreeRewardsTaken[3] = 3;
            }
            int vitamin = Me.Vitamin;
            game.Call("FreeRewardPrefab@Watch for vitamins", "Reward");
            game.Wait(1);
            Assert.Contains("CustomText: quest.alreadyReward", game.Screen());
            Assert.Equal(vitamin, Me.Vitamin);
            game.Wait(0.2f);
            game.Click("OkButton");
        }

        // A guest is asked to sign in to Facebook first (linking the account); then the friends invited give a gem each,
        // once: inviting them again gives nothing.
        [Fact]
        public void FacebookInviteRewardedOnce()
        {
            long gem = Me.Gem;
            game.Call("LobbyActionManager", "FacebookInvite");
            game.Wait(0.5f);
            Assert.Contains("CustomText: facebook.notLogin", game.Screen());
            game.Click("YesButton");
            game.Until(() => MasterAgent.Instance.PopupStack.Count > 0 && MasterAgent.Instance.PopupStack.Peek().name == "FacebookPopup", 10, "the Facebook nickname popup");
            game.Type("NicknameInputField", "Inviter" + UserInfo.userId);
            game.Call("LobbyActionManager", "NickNameOkClick");
            game.Until(() => game.Scene == "Login", 20, "the Login scene");
            game.Home(60);

            game.Call("LobbyActionManager", "FacebookInvite");
            game.Until(() => game.Screen().Contains("CustomText: facebook.inviteOK"), 10, "the invite reward");
            Assert.Equal(3, Me.FacebookInvited.Count);
            Assert.Equal(gem + 3, Me.Gem);
            game.Click("OkButton");
            game.Call("LobbyActionManager", "FacebookInvite");
            game.Until(() => game.Screen().Contains("CustomText: facebook.alreadyInviteAll"), 10, "the invite refused");
            Assert.Equal(gem + 3, Me.Gem);
            game.Click("OkButton");
            game.Call("LobbyActionManager", "FacebookSignOut", "false");   // ends that session (the other tests start signed out of Facebook)
        }

        // "later" gives nothing and is remembered; "OK" opens the store page and gives the reward once.
        [Fact]
        public void AppReviewRewarded()
        {
            long gem = Me.Gem;
            game.Call("LobbyActionManager", "ReviewSelect", "LATER");
            game.Wait(1);
            Assert.Equal(gem, Me.Gem);
            Assert.Equal(1, PlayerPrefs.GetInt("SingleReview"));

            game.Call("LobbyActionManager", "ReviewSelect", "OK");
            game.Wait(1);
            string screen = game.Screen();
            Assert.Contains("[OpenURL]", screen);
            Assert.Contains("ReviewOkPopup", screen);
            Assert.Equal(gem + 10, Me.Gem);

            game.Call("LobbyActionManager", "ReviewOk");
            game.Wait(2);
            Assert.DoesNotContain("ReviewOkPopup", game.Screen());
            Assert.Contains("GemText: " + (gem + 10), game.Screen());
        }
    }
}
