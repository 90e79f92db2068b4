// Stand-in for the QuizTayo game server: shop, characters, friends, notes, gifts, quests, achievements, free rewards, quiz lab.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QuizServer
{
    public partial class HttpApi
    {
        public const int FriendMax = 50;
        public const int DrawGemPrice = 30;
        public const int QuizLabLevel = 5;

        // ---------------------------------------------------------------- shop

        // itemCode -> (tab, price, value, priced in quiz points)
        private static readonly (string code, string tab, long price, int value, bool quizPoint)[] ShopItems =
        {
            ("GEM_01", "Gem", 50, 10, false), ("GEM_02", "Gem", 100, 22, false), ("GEM_03", "Gem", 250, 60, false),
            ("GEM_04", "Gem", 500, 130, false), ("GEM_05", "Gem", 1000, 280, false), ("GEM_06", "Gem", 2500, 750, false),
            ("GOLD_01", "Gold", 5, 500, false), ("GOLD_02", "Gold", 10, 1100, false), ("GOLD_03", "Gold", 20, 2300, false),
            ("GOLD_04", "Gold", 50, 6000, false), ("GOLD_05", "Gold", 100, 12500, false), ("GOLD_06", "Gold", 200, 26000, false),
            ("GOLD_QP_01", "Gold", 50, 500, true), ("GOLD_QP_02", "Gold", 100, 1100, true), ("GOLD_QP_03", "Gold", 200, 2300, true),
            ("GOLD_QP_04", "Gold", 500, 6000, true), ("GOLD_QP_05", "Gold", 1000, 12500, true), ("GOLD_QP_06", "Gold", 2000, 26000, true),
            ("VIT_01", "Vitamin", 5, 5, false), ("VIT_02", "Vitamin", 10, 11, false), ("VIT_03", "Vitamin", 20, 23, false),
            ("VIT_04", "Vitamin", 50, 60, false), ("VIT_05", "Vitamin", 100, 125, false), ("VIT_06", "Vitamin", 200, 260, false),
            ("VIT_QP_01", "Vitamin", 50, 5, true), ("VIT_QP_02", "Vitamin", 100, 11, true), ("VIT_QP_03", "Vitamin", 200, 23, true),
            ("VIT_QP_04", "Vitamin", 500, 60, true), ("VIT_QP_05", "Vitamin", 1000, 125, true), ("VIT_QP_06", "Vitamin", 2000, 260, true)
        };

        private void ShopRoutes()
        {
            Get("shop/{uid}/{tab}", c => new
            {
                result = "OK",
                isGemEvent = false,
                isGoldEvent = false,
                isVitaminEvent = false,
                quizOpenGrade = State.Grades[0],
                quizOpenCount = 1,
                isGoldQuizOpen = true,
                isVitaminQuizOpen = true,
                limitItemList = new object[0],
                itemList = ShopItems.Where(i => i.tab == c.Arg("tab")).Select(i => new { itemCode = i.code, itemName = i.code, itemPrice = i.price, itemType = i.tab, itemValue = i.value, addItemValue = 0, isEvent = false })
            });
            Post("shop", c =>
            {
                string code = c.Text("itemCode");
                var item = ShopItems.FirstOrDefault(i => i.code == code);
                string result = "OK";
                if (item.code == null)
                {
                    result = "NOT_FOUND_ITEM";
                }
                else if (item.tab == "Gem")
                {
                    // bought with money: only a purchase the store vouched for (a receipt) counts
                    if (!((bool?)c.Body["isCash"] ?? false) || string.IsNullOrEmpty(c.Text("signedData")) || string.IsNullOrEmpty(c.Text("orderId")))
                    {
                        result = "NOT_PAID";
                    }
                    else
                    {
                        c.Me.Gem += item.value;
                    }
                }
                else if (item.quizPoint ? c.Me.QuizPoint < item.price : c.Me.Gem < item.price)
                {
                    result = item.quizPoint ? "NOT_ENOUGH_QUIZPOINT" : "NOT_ENOUGH_USERGEM";
                }
                else
                {
                    if (item.quizPoint)
                    {
                        c.Me.QuizPoint -= item.price;
                    }
                    else
                    {
                        c.Me.Gem -= item.price;
                    }
                    State.Reward(c.Me, item.tab, item.value);
                }
                return With(Goods(c.Me), new { result = result, itemCode = code });
            });

            // ---------------------------------------------------------------- characters

            Get("character/{uid}", c => With(CharacterList(c.Me), new
            {
                isTutorial = state.Tutorial(c.Me, "Character"),
                buyRemain = c.Me.LastFreeDraw,
                buyType = "Gem",
                buyValue = DrawGemPrice,
                equipExpMaxList = Enumerable.Range(1, 30).Select(l => new { characterName = "", characterLevel = l, characterExpMax = l * 100 })
            }));
            Post("character", c =>
            {
                long id = (long?)c.Body["characterId"] ?? 0;
                c.Me.Equip = c.Me.Characters.Any(ch => ch.Id == id) ? id.ToString() : "";
                return new { result = "OK" };
            });
            Post("character/levelup", c =>
            {
                List<long> ids = (c.Body["list"] as JArray ?? new JArray()).Select(t => (long)t).ToList();
                State.Character target = c.Me.Equipped();
                List<State.Character> food = c.Me.Characters.Where(ch => ids.Contains(ch.Id) && ch != target).ToList();
                long price = food.Count * 100L;
                string result = "OK";
                if (target == null || food.Count == 0)
                {
                    result = "NOT_SELECT";
                }
                else if (c.Me.Gold < price)
                {
                    result = "NOT_ENOUGH_GOLD";
                }
                else
                {
                    c.Me.Gold -= price;
                    food.ForEach(f => c.Me.Characters.Remove(f));
                    target.Exp += food.Sum(f => 50 * f.Level);
                    while (target.Exp >= target.Level * 100)
                    {
                        target.Exp -= target.Level * 100;
                        target.Level++;
                    }
                }
                return With(With(CharacterList(c.Me), Goods(c.Me)), new { result = result, abilityUpList = new object[0] });
            });
            Post("character/sell", c =>
            {
                List<long> ids = (c.Body["list"] as JArray ?? new JArray()).Select(t => (long)t).ToList();
                List<State.Character> sold = c.Me.Characters.Where(ch => ids.Contains(ch.Id) && ch != c.Me.Equipped()).ToList();
                long gold = sold.Sum(s => s.Level * 50L);
                sold.ForEach(s => c.Me.Characters.Remove(s));
                c.Me.Gold += gold;
                return With(With(CharacterList(c.Me), Goods(c.Me)), new { result = sold.Count > 0 ? "OK" : "NOT_SELECT", sellGold = gold });
            });
            Get("character/add/open/{uid}", c => new { buyRemain = c.Me.LastFreeDraw, buyType = "Gem", buyValue = DrawGemPrice });
            Get("character/buy/{uid}/{type}", c =>
            {
                bool free = c.Arg("type") == "Free";
                string result = "OK";
                if (c.Me.Characters.Count >= c.Me.CharacterSlotMax)
                {
                    result = "SLOT_FULL";
                }
                else if (free && c.Me.LastFreeDraw + 86400000L > State.Now())
                {
                    result = "NOT_FREE_TIME";
                }
                else if (!free && c.Me.Gem < DrawGemPrice)
                {
                    result = "NOT_ENOUGH_USERGEM";
                }
                JObject character = null;
                if (result == "OK")
                {
                    if (free)
                    {
                        c.Me.LastFreeDraw = State.Now();
                    }
                    else
                    {
                        c.Me.Gem -= DrawGemPrice;
                    }
                    State.Character drawn = state.NewCharacter(State.CharacterNames[state.Random.Next(State.CharacterNames.Length)]);
                    c.Me.Characters.Add(drawn);
                    character = drawn.Json();
                }
                return With(Goods(c.Me), new { result = result, buyType = c.Arg("type"), userCharacter = character, again = true, againType = "Gem", againValue = DrawGemPrice });
            });
        }

        private JObject CharacterList(State.User user)
        {
            return JObject.FromObject(new
            {
                equipCharacter = user.Equipped() != null ? user.Equip : user.Gender ?? "",
                characterSlot = user.Characters.Count,
                characterSlotMax = user.CharacterSlotMax,
                userCharacterList = user.Characters.Select(ch => ch.Json())
            });
        }

        // ---------------------------------------------------------------- friends

        private void Notify(State.User user, string type, string description)
        {
            if (user != null && user.Api != null)
            {
                user.Api.Send(Sockets.Push("QNSS0", new { userId = user.Id, notificationType = type, description = description }));
            }
        }

        private void SocialRoutes()
        {
            Get("friend/{uid}", c => new
            {
                isTutorial = state.Tutorial(c.Me, "Friend"),
                friendCount = c.Me.Friends.Count,
                friendMaxCount = FriendMax,
                friendRemoveCount = c.Me.FriendRemoveCount,
                friends = c.Me.Friends.Select(state.Get).Where(u => u != null).Select(u => Player(u, c.Me))
            });
            Get("friend/request/{uid}", c => new
            {
                friendCount = c.Me.Friends.Count,
                friendMaxCount = FriendMax,
                friends = state.Users.Values.Where(u => c.Me.RequestsSent.Contains(u.Id) || u.RequestsSent.Contains(c.Me.Id)).Select(u => Player(u, c.Me))
            });
            Get("friend/find/{uid}/{nickname}", c => new
            {
                friendCount = c.Me.Friends.Count,
                friendMaxCount = FriendMax,
                friends = state.Users.Values.Where(u => !u.IsBot && u.Nickname.IndexOf(c.Arg("nickname"), StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(u => u.Nickname != c.Arg("nickname")).Select(u => Player(u, c.Me))
            });
            Get("friend/find/{uid}", c => new
            {
                friends = state.Users.Values.Where(u => u != c.Me && !u.IsBot && Player(u, c.Me)["state"].ToString() == "None").Take(10).Select(u => Player(u, c.Me))
            });
            Put("friend/giftAll/{uid}", c =>
            {
                if (c.Me.Friends.Count == 0)
                {
                    return new { result = "NOT_FOUND_FRIEND" };
                }
                List<State.User> ready = c.Me.Friends.Select(state.Get).Where(u => u != null && (bool)Player(u, c.Me)["isSendGift"]).ToList();
                ready.ForEach(u => SendGift(c.Me, u));
                return new { result = ready.Count > 0 ? "OK" : "NOT_READY_VITAMIN" };
            });
            Put("friend/gift/{uid}/{friendId}", c =>
            {
                State.User friend = state.Get(c.Long("friendId"));
                if (friend == null || !c.Me.Friends.Contains(friend.Id))
                {
                    return new { result = "NOT_FOUND_FRIEND" };
                }
                if (!(bool)Player(friend, c.Me)["isSendGift"])
                {
                    return new { result = "NOT_READY_VITAMIN" };
                }
                SendGift(c.Me, friend);
                return new { result = "OK" };
            });
            Delete("friend/{uid}/{targetId}", c =>
            {
                State.User other = state.Get(c.Long("targetId"));
                if (other != null)
                {
                    if (c.Me.Friends.Remove(other.Id))
                    {
                        c.Me.FriendRemoveCount++;
                    }
                    other.Friends.Remove(c.Me.Id);
                    c.Me.RequestsSent.Remove(other.Id);
                    other.RequestsSent.Remove(c.Me.Id);
                }
                return new { result = "OK" };
            });
            Put("friend/{uid}/{targetId}", c =>
            {
                State.User other = state.Get(c.Long("targetId"));
                if (other == null || other == c.Me)
                {
                    return new { result = "NOT_FOUND_USER" };
                }
                if (c.Me.Friends.Contains(other.Id))
                {
                    return new { result = "AlreadyFriend" };
                }
                if (c.Me.RequestsSent.Contains(other.Id))
                {
                    return new { result = "AlreadyRequest" };
                }
                if (c.Me.Friends.Count >= FriendMax)
                {
                    return new { result = "FriendMax" };
                }
                if (other.Friends.Count >= FriendMax)
                {
                    return new { result = "OtherFriendMax" };
                }
                c.Me.RequestsSent.Add(other.Id);
                Notify(other, "FRIEND_REQUEST", c.Me.Nickname);
                return new { result = "OK" };
            });
            Put("friend/approval/{uid}/{requestUserId}/{accept}", c =>
            {
                State.User other = state.Get(c.Long("requestUserId"));
                if (other != null && other.RequestsSent.Remove(c.Me.Id) && string.Equals(c.Arg("accept"), "True", StringComparison.OrdinalIgnoreCase))
                {
                    c.Me.Friends.Add(other.Id);
                    other.Friends.Add(c.Me.Id);
                }
                return new { result = "OK" };
            });

            // ---------------------------------------------------------------- notes (messages)

            Get("message/{uid}", c => new
            {
                isTutorial = state.Tutorial(c.Me, "Message"),
                list = c.Me.Notes.Select(n => NoteJson(n, state.Get(n.From), "sender"))
            });
            Get("message/send/list/{uid}", c => new
            {
                list = c.Me.SentNotes.Select(n => NoteJson(n, state.Get(n.To), "receiver"))
            });
            Get("message/system/list/{uid}", c => new
            {
                list = c.Me.SystemNotes.Select(n => new { noteId = n.Id, imageUrl = "", title = n.Title, content = n.Content, getDate = n.Date })
            });
            Delete("message/system/{uid}/{noteId}", c => new { result = c.Me.SystemNotes.RemoveAll(n => n.Id == c.Long("noteId")) > 0 ? "OK" : "NOT_FOUND_MESSAGE" });
            Delete("message/{uid}/{noteId}", c => new { result = c.Me.Notes.RemoveAll(n => n.Id == c.Long("noteId")) > 0 ? "OK" : "NOT_FOUND_MESSAGE" });
            Post("message", c =>
            {
                string content = c.Text("content") ?? "";
                if (Slang(content))
                {
                    return new { result = "SLANG" };
                }
                State.User target = state.Get((long?)c.Body["targetUserId"] ?? 0) ?? state.Users.Values.FirstOrDefault(u => u.Nickname == c.Text("targetNickName"));
                if (target == null)
                {
                    return new { result = "NOT_FOUND_USER" };
                }
                State.Note note = new State.Note { Id = state.NextId(), From = c.Me.Id, To = target.Id, Title = "", Content = content, Date = State.Now() };
                target.Notes.Add(note);
                c.Me.SentNotes.Add(note);
                Notify(target, "MESSAGE", c.Me.Nickname);
                return new { result = "OK" };
            });
        }

        private void SendGift(State.User me, State.User friend)
        {
            me.GiftSentAt[friend.Id] = State.Now();
            friend.Gifts.Add(new State.Gift { Id = state.NextId(), Type = "FRIEND", Title = me.Nickname, RewardType = "Vitamin", RewardValue = 1, Date = State.Now() });
            Notify(friend, "GIFT", me.Nickname);
        }

        private JObject NoteJson(State.Note note, State.User other, string role)
        {
            other = other ?? new State.User { Nickname = "?" };
            JObject json = JObject.FromObject(new
            {
                noteId = note.Id,
                userGrade = other.Grade,
                iconCount = other.IconCount,
                title = note.Title,
                content = note.Content ?? "",
                userCharacter = state.CharacterJson(other),
                receiveDate = note.Date,
                getDate = note.Date,
                sendDate = note.Date
            });
            json[role + "Id"] = other.Id;
            json[role + "Level"] = other.Level;
            json[role + "Nickname"] = other.Nickname;
            return json;
        }

        // ---------------------------------------------------------------- gifts, quests, achievements, free rewards

        private JObject Received(State.User user, IEnumerable<State.Gift> gifts)
        {
            List<State.Gift> list = gifts.ToList();
            foreach (State.Gift gift in list)
            {
                State.Reward(user, gift.RewardType, gift.RewardValue);
                user.Gifts.Remove(gift);
            }
            return With(Goods(user), new
            {
                result = list.Count > 0 ? "OK" : "NOT_FOUND_GIFT",
                recevieGold = list.Where(g => g.RewardType == "Gold").Sum(g => g.RewardValue),
                recevieGem = list.Where(g => g.RewardType == "Gem").Sum(g => g.RewardValue),
                recevieVitamin = list.Where(g => g.RewardType == "Vitamin").Sum(g => g.RewardValue)
            });
        }

        // (id, daily, mode, type, name, total, reward type, reward value); the daily "Quest" entry is the all-dailies bar
        private static readonly (int id, bool daily, string mode, string type, string name, int total, string rewardType, int rewardValue)[] QuestTable =
        {
            (1, true, "Quest", "Clear", "Daily quests", 3, "Gem", 5),
            (2, true, "Single", "Play", "Play single stages", 3, "Gold", 100),
            (3, true, "VS", "Play", "Play 1vs1", 1, "Gold", 100),
            (4, true, "Bingo", "Play", "Play multi bingo", 1, "Vitamin", 2),
            (11, false, "Single", "Clear", "Clear single stages", 10, "Gem", 10),
            (12, false, "VS", "Win", "Win 1vs1 games", 5, "Gem", 10),
            (13, false, "Bingo", "Win", "Win multi bingo games", 5, "Gem", 10),
            (14, false, "Runaway", "Play", "Play run away", 3, "Gold", 300)
        };

        private static int QuestValue(State.User user, int id)
        {
            switch (id)
            {
                case 1:
                    return QuestTable.Count(q => q.daily && q.id != 1 && QuestValue(user, q.id) >= q.total);
                case 2:
                    return user.Stages.Values.Count(s => s.Plays > 0);
                case 3:
                    return user.VsTotal;
                case 4:
                    return user.BingoTotal;
                case 11:
                    return user.SingleClears;
                case 12:
                    return user.VsWin;
                case 13:
                    return user.BingoWin;
                default:
                    return 0;
            }
        }

        private List<JObject> Quests(State.User user, bool daily)
        {
            return QuestTable.Where(q => q.daily == daily).Select(q => JObject.FromObject(new
            {
                questId = q.id,
                questMode = q.mode,
                questType = q.type,
                questName = q.name,
                content = q.name,
                image = "",
                totalValue = q.total,
                achieceValue = Math.Min(q.total, QuestValue(user, q.id)),
                rewardType = q.rewardType,
                rewardValue = q.rewardValue,
                isReward = user.QuestsRewarded.Contains(q.id),
                isComplete = QuestValue(user, q.id) >= q.total
            })).ToList();
        }

        private static readonly (int id, string title, int total, string rewardType, int rewardValue)[] AchievementTable =
        {
            (1, "First 1vs1 win", 1, "Gem", 5),
            (2, "Reach level 5", 5, "Gold", 500),
            (3, "Make 3 friends", 3, "Vitamin", 3),
            (4, "Clear 5 single stages", 5, "Gem", 10)
        };

        private List<JObject> Achievements(State.User user)
        {
            return AchievementTable.Select(a =>
            {
                int value = a.id == 1 ? user.VsWin : a.id == 2 ? user.Level : a.id == 3 ? user.Friends.Count : user.SingleClears;
                return JObject.FromObject(new
                {
                    achievementId = a.id,
                    googleId = "",
                    iosId = "",
                    title = a.title,
                    content = a.title,
                    image = "",
                    totalValue = a.total,
                    achieceValue = Math.Min(a.total, value),
                    rewardType = a.rewardType,
                    rewardValue = a.rewardValue,
                    isReward = user.AchievementsRewarded.Contains(a.id),
                    isComplete = value >= a.total
                });
            }).ToList();
        }

        private JObject Rewarded(State.User user, string result, string rewardType, int rewardValue)
        {
            if (result == "OK")
            {
                State.Reward(user, rewardType, rewardValue);
            }
            return With(Goods(user), new
            {
                result = result,
                recevieGold = result == "OK" && rewardType == "Gold" ? rewardValue : 0,
                recevieGem = result == "OK" && rewardType == "Gem" ? rewardValue : 0,
                recevieVitamin = result == "OK" && rewardType == "Vitamin" ? rewardValue : 0,
                recevieQuizPoint = result == "OK" && rewardType == "QuizPoint" ? rewardValue : 0
            });
        }

        private static readonly (long id, string adType, int max, string title, string rewardType, int rewardValue)[] FreeRewardTable =
        {
            (1, "WATCH", 5, "Watch a video", "Gold", 50),
            (2, "EARN", 1, "Visit our page", "Gem", 5),
            (3, "WATCH", 3, "Watch for vitamins", "Vitamin", 1)
        };

        private void RewardRoutes()
        {
            Get("gift/{uid}", c => new
            {
                list = c.Me.Gifts.Select(g => new { giftId = g.Id, giftType = g.Type, title = g.Title, getDate = g.Date, content = g.Title, remainDate = g.Date + 7 * 86400000L, rewardType = g.RewardType, rewardValue = g.RewardValue })
            });
            Put("gift/{uid}", c => Received(c.Me, c.Me.Gifts.ToList()));
            Put("gift/{uid}/{giftId}", c => Received(c.Me, c.Me.Gifts.Where(g => g.Id == c.Long("giftId"))));
            Get("gift/show/{uid}", c => new
            {
                totalGold = c.Me.Gifts.Where(g => g.RewardType == "Gold").Sum(g => g.RewardValue),
                totalGem = c.Me.Gifts.Where(g => g.RewardType == "Gem").Sum(g => g.RewardValue),
                totalVitamin = c.Me.Gifts.Where(g => g.RewardType == "Vitamin").Sum(g => g.RewardValue)
            });
            Get("quest/{uid}/{kind}", c => new { isTutorial = true, list = Quests(c.Me, c.Arg("kind") == "Day") });
            Put("quest/{uid}/{questId}", c =>
            {
                var quest = QuestTable.FirstOrDefault(q => q.id == c.Int("questId"));
                string result = quest.id == 0 ? "NOT_FOUND_QUEST" : c.Me.QuestsRewarded.Contains(quest.id) ? "AlreadyAccept" : QuestValue(c.Me, quest.id) < quest.total ? "NOT_COMPLETE" : "OK";
                if (result == "OK")
                {
                    c.Me.QuestsRewarded.Add(quest.id);
                }
                return Rewarded(c.Me, result, quest.rewardType, quest.rewardValue);
            });
            Get("achievement/{uid}", c => new { isTutorial = true, list = Achievements(c.Me) });
            Put("achievement/{uid}/{achievementId}", c =>
            {
                JObject achievement = Achievements(c.Me).FirstOrDefault(a => (int)a["achievementId"] == c.Int("achievementId"));
                string result = achievement == null ? "NOT_FOUND_ACHIEVEMENT" : (bool)achievement["isReward"] ? "AlreadyAccept" : !(bool)achievement["isComplete"] ? "NOT_COMPLETE" : "OK";
                if (result == "OK")
                {
                    c.Me.AchievementsRewarded.Add(c.Int("achievementId"));
                }
                return Rewarded(c.Me, result, achievement == null ? "" : (string)achievement["rewardType"], achievement == null ? 0 : (int)achievement["rewardValue"]);
            });
            Get("freeReward/list/{uid}", c => new { rewardList = FreeRewards(c.Me) });
            Post("freeReward/get", c =>
            {
                long id = (long?)c.Body["rewardId"] ?? 0;
                var reward = FreeRewardTable.FirstOrDefault(r => r.id == id);
                int taken;
                c.Me.FreeRewardsTaken.TryGetValue(id, out taken);
                string result = reward.id == 0 ? "NOT_FOUND_REWARD" : taken >= reward.max ? "ALREADY_REWARD" : "OK";
                if (result == "OK")
                {
                    c.Me.FreeRewardsTaken[id] = taken + 1;
                }
                return With(Rewarded(c.Me, result, reward.rewardType, reward.rewardValue), new { rewardList = FreeRewards(c.Me) });
            });
        }

        private IEnumerable<JObject> FreeRewards(State.User user)
        {
            return FreeRewardTable.Select(r =>
            {
                int taken;
                user.FreeRewardsTaken.TryGetValue(r.id, out taken);
                return JObject.FromObject(new
                {
                    rewardId = r.id,
                    adType = r.adType,
                    count = taken,
                    maxCount = r.max,
                    PlayCount = taken,
                    imageUrl = state.ImageUrl("reward" + r.id),
                    title = r.title,
                    content = r.title,
                    url = "http://" + state.Host + "/quiz-api/ingame/banners",
                    rewardType = r.rewardType,
                    rewardValue = r.rewardValue
                });
            });
        }

        // ---------------------------------------------------------------- quiz lab

        private readonly Dictionary<long, long> lastEvaluateQuiz = new Dictionary<long, long>();
        public const long SuggestedQuizId = 100000;

        private void QuizLabRoutes()
        {
            Get("quizlab/{uid}/{lang}", c => new
            {
                // closed below QuizLabLevel: the grade and icons then tell the level it opens at
                isOpenQuizLab = c.Me.Level >= QuizLabLevel,
                userGrade = new State.User { Level = QuizLabLevel }.Grade,
                iconCount = new State.User { Level = QuizLabLevel }.IconCount,
                suggestCount = c.Me.QuizSuggested,
                evaluateCount = c.Me.QuizEvaluated,
                evaluableCount = Evaluable(c.Me).Count(q => !c.Me.Evaluated.Contains(q.quizId))
            });
            Get("quizlab/suggest/{uid}/{lang}", c =>
            {
                Func<string, int> count = cat => state.Suggestions.Count(s => s.UserId == c.Me.Id && s.Category == cat);
                return new { edu = count("EDU"), ent = count("ENT"), gnk = count("GNK"), soc = count("SOC"), spo = count("SPO") };
            });
            Get("quizlab/evaluate/{uid}/{lang}", c =>
            {
                // evaluateXXX: quizzes the user evaluated in that category; xxx: those left to evaluate
                List<Quizzes.Quiz> evaluable = Evaluable(c.Me);
                Func<string, bool, int> count = (cat, done) => evaluable.Count(q => q.category == cat && c.Me.Evaluated.Contains(q.quizId) == done);
                return new
                {
                    evaluateEDU = count("EDU", true), evaluateENT = count("ENT", true), evaluateGNK = count("GNK", true), evaluateSOC = count("SOC", true), evaluateSPO = count("SPO", true),
                    edu = count("EDU", false), ent = count("ENT", false), gnk = count("GNK", false), soc = count("SOC", false), spo = count("SPO", false)
                };
            });
            Get("quizlab/evaluate/{uid}/{category}/{lang}", c =>
            {
                // the next one after the quiz last shown (a skipped quiz comes again only after the others)
                List<Quizzes.Quiz> left = Evaluable(c.Me).Where(q => q.category == c.Arg("category") && !c.Me.Evaluated.Contains(q.quizId)).ToList();
                long last;
                lastEvaluateQuiz.TryGetValue(c.Me.Id, out last);
                Quizzes.Quiz quiz = left.FirstOrDefault(q => q.quizId > last) ?? left.FirstOrDefault();
                if (quiz == null)
                {
                    return new JObject { ["result"] = "NOTHING" };
                }
                lastEvaluateQuiz[c.Me.Id] = quiz.quizId;
                return With(Quizzes.Info(quiz), new { result = "OK" });
            });
            Post("quizlab/suggest", c =>
            {
                string quiz = c.Text("quiz");
                List<string> examples = (c.Body["exampleList"] as JArray ?? new JArray()).Select(t => t.ToString()).ToList();
                if (Slang(quiz) || examples.Any(Slang))
                {
                    return new { result = "SLANG" };
                }
                state.Suggestions.Add(new State.Suggestion { UserId = c.Me.Id, Category = Category(c.Text("category")), Locale = c.Text("locale"), Quiz = quiz, Examples = examples });
                c.Me.QuizSuggested++;
                return new { result = "OK" };
            });
            Post("quizlab/report", c =>
            {
                long quizId = (long?)c.Body["quizId"] ?? 0;
                if (!c.Me.Evaluated.Add(quizId))
                {
                    return new { result = "ALREADY_EVALUATE" };
                }
                c.Me.QuizEvaluated++;
                state.Reports.Add(c.Me.Id + " " + quizId + " " + c.Text("report"));
                return new { result = "OK" };
            });
            // the in-game "report quiz" button (REQ_QuizReport {quizId}), as Helper.RequestQuizReport posts it
            Post("quiz/report", c =>
            {
                state.Reports.Add(c.Me.Id + " " + c.Text("quizId") + " REPORT");
                return new { result = "OK" };
            });
        }

        // the quizzes a user may evaluate: the shipped ones, then those the other users suggested (ids from SuggestedQuizId, in
        // order; the first answer typed is the right one)
        private List<Quizzes.Quiz> Evaluable(State.User user)
        {
            IEnumerable<Quizzes.Quiz> suggested = state.Suggestions
                .Select((s, i) => s.UserId == user.Id ? null : new Quizzes.Quiz { quizId = SuggestedQuizId + i, category = s.Category, quiz = s.Quiz, examples = s.Examples, answer = 1 })
                .Where(q => q != null);
            return Quizzes.All.Concat(suggested).ToList();
        }

        // CATEGORY sent by name or by number (EDU, ENT, GNK, SOC, SPO in that order)
        private static string Category(string value)
        {
            int index;
            return int.TryParse(value, out index) && index >= 0 && index < Quizzes.Categories.Length ? Quizzes.Categories[index] : value;
        }
    }
}
