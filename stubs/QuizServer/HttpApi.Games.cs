// Stand-in for the QuizTayo game server: single stages, weekly and event rankings, matching and invites, run-away rooms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace QuizServer
{
    public partial class HttpApi
    {
        public const int SingleQuestions = 10;
        public const long FirstStar = 500;
        public const long SecondStar = 1000;
        public const long ThirdStar = 1500;
        public const long MaxStarPoint = 2000;
        public const int ItemPrice = 100;
        public const int RunAwaySteps = 30;

        private long weekEnd = State.Now() + 3 * 86400000L;
        private long eventEnd = State.Now() + 5 * 86400000L;

        // ---------------------------------------------------------------- single game

        private static string StageCategory(int chapter, int stage)
        {
            return Quizzes.Categories[(chapter + stage) % Quizzes.Categories.Length];
        }

        // the first stage not cleared yet (every stage up to it is open)
        private static (int chapter, int stage) Farthest(State.User user)
        {
            for (int ch = 1; ch <= State.Chapters; ch++)
            {
                for (int st = 1; st <= State.StagesPerChapter; st++)
                {
                    State.Stage s;
                    if (!user.Stages.TryGetValue(ch + "-" + st, out s) || s.Stars == 0)
                    {
                        return (ch, st);
                    }
                }
            }
            return (State.Chapters, State.StagesPerChapter);
        }

        // the other players' scores on a stage (made up from their ids) and mine
        private List<(State.User user, long score, float time)> StageRanking(State.User me, int chapter, int stage)
        {
            List<(State.User user, long score, float time)> list = state.Users.Values.Where(u => !u.IsBot && u != me && u.SocialId == null)
                .Select(u => (u, (u.Id * 37 + chapter * 11 + stage * 7) % 15 * 100 + 300, 60f)).ToList();
            State.Stage mine;
            if (me.Stages.TryGetValue(chapter + "-" + stage, out mine) && mine.Score > 0)
            {
                list.Add((me, mine.Score, mine.UsedTime));
            }
            return list.OrderByDescending(r => r.score).ToList();
        }

        private JObject FirstQuiz(State.User user, string mode, string category, int chapter = 0, int stage = 0)
        {
            user.Play = new State.Session { Mode = mode, Chapter = chapter, Stage = stage };
            return Quizzes.List(Quizzes.Pick(state.Random, user.Play.Served, category));
        }

        private void SingleRoutes()
        {
            Get("singleGame/{uid}", c =>
            {
                (int farChapter, int farStage) = Farthest(c.Me);
                List<State.User> others = state.Users.Values.Where(u => !u.IsBot && u != c.Me).OrderBy(u => u.Level).ToList();
                State.User previous = others.LastOrDefault(u => u.Level <= c.Me.Level);
                State.User next = others.FirstOrDefault(u => u.Level > c.Me.Level);
                return new
                {
                    isTutorial = state.Tutorial(c.Me, "Single"),
                    isStage1Ad = c.Me.StageAdsTaken.Contains(1),
                    isStage2Ad = c.Me.StageAdsTaken.Contains(2),
                    isStage3Ad = c.Me.StageAdsTaken.Contains(3),
                    isStage4Ad = c.Me.StageAdsTaken.Contains(4),
                    isStage5Ad = c.Me.StageAdsTaken.Contains(5),
                    isReview = !c.Me.ReviewDone,
                    lastChapter = c.Me.LastChapter,
                    lastStage = c.Me.LastStage,
                    farChapter = farChapter,
                    farStage = farStage,
                    previousCharacter = previous != null ? state.CharacterJson(previous) : null,
                    previousNickname = previous?.Nickname,
                    previousLevel = previous?.Level ?? 0,
                    previousGrade = previous?.Grade,
                    previcousIconCount = previous?.IconCount ?? 0,
                    nextCharacter = next != null ? state.CharacterJson(next) : null,
                    nextNickname = next?.Nickname,
                    nextLevel = next?.Level ?? 0,
                    nextGrade = next?.Grade,
                    nextIconCount = next?.IconCount ?? 0,
                    chapterInfos = Enumerable.Range(1, State.Chapters).Select(ch => new
                    {
                        chapterNumber = ch,
                        chapterName = "Chapter " + ch,
                        chapterStar = Enumerable.Range(1, State.StagesPerChapter).Sum(st => c.Me.StageOf(ch, st).Stars),
                        stageInfo = Enumerable.Range(1, State.StagesPerChapter).Select(st => new
                        {
                            stageNumber = st,
                            category = StageCategory(ch, st),
                            isClear = c.Me.StageOf(ch, st).Stars > 0,
                            acquiredStar = c.Me.StageOf(ch, st).Stars,
                            limitStar = 0,
                            limitLevel = 0,
                            limitGrade = State.Grades[0],
                            limitIconCount = 0
                        })
                    })
                };
            });
            Post("singleGame/ad", c =>
            {
                int stage = (int?)c.Body["adStage"] ?? 0;
                int gem = c.Me.StageAdsTaken.Add(stage) ? 3 : 0;
                c.Me.Gem += gem;
                return With(Goods(c.Me), new { result = gem > 0 ? "OK" : "ALREADY_REWARD", recevieGem = gem, recevieGold = 0, recevieVitamin = 0, recevieQuizPoint = 0 });
            });
            // stage detail, enter and x2 item (the URLs SingleSelectPopup calls)
            Get("singleGame/select/{uid}/{chapter}/{stage}", c =>
            {
                State.Stage s = c.Me.StageOf(c.Int("chapter"), c.Int("stage"));
                return new
                {
                    category = StageCategory(c.Int("chapter"), c.Int("stage")),
                    isClear = s.Stars > 0,
                    starCount = s.Stars,
                    usedTime = s.UsedTime,
                    scorePoint = s.Score,
                    vitamin = "1",
                    itemPrice = ItemPrice,
                    ranker = StageRanking(c.Me, c.Int("chapter"), c.Int("stage")).Take(3).Select(r => new { userId = r.user.Id, nickname = r.user.Nickname, userCharacter = state.CharacterJson(r.user), usedTime = r.time, scorePoint = r.score })
                };
            });
            Post("singleGame/in", c =>
            {
                int chapter = (int?)c.Body["chapterNumber"] ?? 1;
                int stage = (int?)c.Body["stageNumber"] ?? 1;
                bool item = (bool?)c.Body["itemUse"] ?? false;
                string result = !State.Spend(c.Me, 1) ? "NOT_ENOUGH_VITAMIN" : "OK";
                if (result == "OK")
                {
                    c.Me.LastChapter = chapter;
                    c.Me.LastStage = stage;
                    if (!item && c.Me.SingleItem)
                    {
                        // bought in the stage popup and not used: given back
                        c.Me.Gold += ItemPrice;
                    }
                    c.Me.SingleItem = item && c.Me.SingleItem;
                }
                return With(Goods(c.Me), new { result = result, chapterNumber = chapter, stageNumber = stage });
            });
            Post("singleGame/item", c =>
            {
                bool want = (bool?)c.Body["isItem"] ?? true;
                string result = "OK";
                if (want && !c.Me.SingleItem)
                {
                    if (c.Me.Gold < ItemPrice)
                    {
                        result = "NOT_ENOUGH_GOLD";
                    }
                    else
                    {
                        c.Me.Gold -= ItemPrice;
                        c.Me.SingleItem = true;
                    }
                }
                else if (!want && c.Me.SingleItem)
                {
                    c.Me.Gold += ItemPrice;
                    c.Me.SingleItem = false;
                }
                return new { result = result, isItem = c.Me.SingleItem, userGold = c.Me.Gold };
            });
            Get("singleGame/start/{uid}/{chapter}/{stage}", c => new
            {
                maxStarPoint = MaxStarPoint,
                firstStarPoint = FirstStar,
                secondStarPoint = SecondStar,
                thirdStarPoint = ThirdStar,
                quizList = FirstQuiz(c.Me, "Single", StageCategory(c.Int("chapter"), c.Int("stage")), c.Int("chapter"), c.Int("stage"))
            });
            Get("singleGame/answer/{uid}/{quizId}/{answer}/{usedTime}/{combo}", c =>
            {
                long point = SinglePoint(c.Long("quizId"), c.Int("answer"), c.Arg("usedTime"), c.Int("combo"));
                c.Me.Play.Points += point;
                c.Me.Play.Right += point > 0 ? 1 : 0;
                Count(c.Me, c.Long("quizId"));
                return new { isRight = point > 0, getPoint = point };
            });
            Get("singleGame/nextQuiz/{uid}/{chapter}/{stage}", c => new { quizList = Quizzes.List(Quizzes.Pick(state.Random, c.Me.Play.Served, StageCategory(c.Int("chapter"), c.Int("stage")))) });
            Post("singleGame/result", c => SingleResult(c));
            Get("singleGame/retry/{uid}/{chapter}/{stage}/{isAd}", c =>
            {
                bool ad = string.Equals(c.Arg("isAd"), "True", StringComparison.OrdinalIgnoreCase);
                string result = ad || State.Spend(c.Me, 1) ? "OK" : "NotEnoughVitamin";
                return new { result = result, chapterNumber = c.Int("chapter"), stageNumber = c.Int("stage"), userVitamin = c.Me.Vitamin };
            });
            Get("singleGame/retryAd/{uid}", c =>
            {
                string result = c.Me.RetryAdCount > 0 ? "OK" : "NOT_ENOUGH_COUNT";
                if (result == "OK")
                {
                    c.Me.RetryAdCount--;
                }
                return new { result = result, retryAdCount = c.Me.RetryAdCount };
            });
            Post("singleGame/result/push", c => new { result = "OK" });
        }

        private static long SinglePoint(long quizId, int answer, string remaining, int combo)
        {
            if (!Quizzes.IsRight(quizId, answer))
            {
                return 0;
            }
            float seconds;
            float.TryParse((remaining ?? "0").Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds);
            return 100 + (long)(Math.Max(0, seconds) * 5) + Math.Max(0, combo) * 10;
        }

        private static void Count(State.User user, long quizId)
        {
            Quizzes.Quiz quiz = Quizzes.Find(quizId);
            if (quiz != null)
            {
                user.CategoryCounts[Array.IndexOf(Quizzes.Categories, quiz.category)]++;
            }
        }

        private JObject SingleResult(Call c)
        {
            State.User me = c.Me;
            int chapter = (int?)c.Body["chapterNumber"] ?? me.Play.Chapter;
            int stage = (int?)c.Body["stageNumber"] ?? me.Play.Stage;
            long last = SinglePoint((long?)c.Body["quizId"] ?? 0, (int?)c.Body["answer"] ?? 0, c.Text("usedTime"), (int?)c.Body["combo"] ?? 0);
            Count(me, (long?)c.Body["quizId"] ?? 0);
            long total = me.Play.Points + last;
            int stars = total >= ThirdStar ? 3 : total >= SecondStar ? 2 : total >= FirstStar ? 1 : 0;
            float usedTime = (State.Now() - me.Play.Started) / 1000f;
            List<(State.User user, long score, float time)> before = StageRanking(me, chapter, stage);
            State.Stage s = me.StageOf(chapter, stage);
            s.Plays++;
            if (stars > 0 && s.Stars == 0)
            {
                me.SingleClears++;
            }
            if (total > s.Score)
            {
                s.Score = total;
                s.UsedTime = usedTime;
            }
            s.Stars = Math.Max(s.Stars, stars);
            int levelBefore = me.Level;
            long exp = stars * 20 + 10;
            int expItem = me.SingleItem ? (int)exp : 0;
            bool levelUp = State.AddExp(me, exp + expItem);
            me.SingleItem = false;
            long gold = stars * 30;
            me.Gold += gold;
            List<(State.User user, long score, float time)> after = StageRanking(me, chapter, stage);
            int myRank = after.FindIndex(r => r.user == me) + 1;
            // the players who were above me (or all of them, if I had no record) and now are below me
            int was = before.FindIndex(r => r.user == me);
            List<(State.User user, long score, float time)> passed = before.Where((r, i) => myRank > 0 && r.user != me && (was < 0 || i < was) && after.FindIndex(x => x.user == r.user) > myRank - 1).ToList();
            return JObject.FromObject(new
            {
                result = "OK",
                isRight = last > 0,
                getPoint = last,
                isNextStageOpen = stars > 0,
                starCount = stars,
                usedTime = (long)usedTime,
                scoreCount = me.Play.Right + (last > 0 ? 1 : 0),
                totalPoint = total,
                isLevelUp = levelUp,
                userLevel = me.Level,
                userGrade = me.Grade,
                iconCount = me.IconCount,
                userExp = me.Exp,
                maxUserExp = State.MaxExp(me.Level),
                prevMaxUserExp = State.MaxExp(levelBefore),
                totalExp = exp + expItem,
                expX2Item = expItem,
                expCharacter = 0,
                userGold = me.Gold,
                goldTotal = gold,
                goldCharacter = 0,
                retryVitamin = 1,
                retryAdCount = me.RetryAdCount,
                combo = (int?)c.Body["combo"] ?? 0,
                rankList = after.Take(10).Select(r => new { userId = r.user.Id, nickName = r.user.Nickname, scorePoint = r.score, userCharacter = state.CharacterJson(r.user) }),
                isPass = passed.Count > 0,
                passUserId = passed.Select(r => r.user.Id),
                passList = after.Where(r => r.user == me && passed.Count > 0).Concat(passed).Select(r => new { userId = r.user.Id, nickName = r.user.Nickname, userLevel = r.user.Level, userGrade = r.user.Grade, iconCount = r.user.IconCount, rank = after.FindIndex(x => x.user == r.user) + 1, scorePoint = r.score, userCharacter = state.CharacterJson(r.user) })
            });
        }

        // ---------------------------------------------------------------- weekly ranking and event games

        private void RankingRoutes()
        {
            Get("eventRankingGame/{uid}", c => new
            {
                isTutorial = true,
                weeklyCount = c.Me.WeeklyCount,
                weeklyRank = Ranks(c.Me, "Weekly").FindIndex(r => r.user == c.Me) + 1,
                weeklyRemainDate = PeriodEnd("Weekly"),
                eventCount = c.Me.EventCount,
                eventRank = Ranks(c.Me, "Event").FindIndex(r => r.user == c.Me) + 1,
                eventRemainDate = PeriodEnd("Event")
            });
            Get("eventRankingGame/{uid}/{mode}", c =>
            {
                string mode = c.Arg("mode") == "Event" ? "Event" : "Weekly";
                long end = PeriodEnd(mode);
                JObject before;
                c.Me.ClosedRanks.Remove(mode, out before);     // my rank in the period that closed, answered once
                List<(State.User user, int quiz, float time)> ranks = Ranks(c.Me, mode);
                Func<int, (State.User user, int quiz, float time), JObject> entry = (rank, r) => JObject.FromObject(new
                {
                    rank = rank,
                    userId = r.user.Id,
                    userNickname = r.user.Nickname,
                    userLevel = r.user.Level,
                    userGrade = r.user.Grade,
                    iconCount = r.user.IconCount,
                    userCharacter = state.CharacterJson(r.user),
                    clearQuiz = r.quiz,
                    clearTime = r.time,
                    rewardType = rank <= 3 ? "Gem" : "Gold",
                    rewardValue = rank <= 3 ? 30 - rank * 5 : 100,
                    rewardUrl = state.ImageUrl("rank" + Math.Min(rank, 4))
                });
                int myIndex = ranks.FindIndex(r => r.user == c.Me);
                JArray list = new JArray { entry(myIndex + 1, ranks[myIndex]) };
                for (int i = 0; i < ranks.Count; i++)
                {
                    list.Add(entry(i + 1, ranks[i]));
                }
                return With(before ?? new JObject(), new
                {
                    result = "OK",
                    isRemainNew = before != null,
                    remainDate = end,
                    eventRewardUrl = state.ImageUrl(mode.ToLowerInvariant()),
                    userNickname = c.Me.Nickname,
                    userLevel = c.Me.Level,
                    userGrade = c.Me.Grade,
                    iconCount = c.Me.IconCount,
                    userCharacter = state.CharacterJson(c.Me),
                    ranks = list
                });
            });
            Get("eventRankingGame/in/{uid}/{mode}", c => new { result = UsePlay(c.Me, c.Arg("mode") == "Event") ? "OK" : "NotEnoughCount" });
            foreach (string mode in new[] { "ranking", "event" })
            {
                bool isEvent = mode == "event";
                Get(mode + "/start/{uid}", c => new { quizList = FirstQuiz(c.Me, mode, null) });
                Get(mode + "/answer/{uid}/{quizId}/{answer}", c =>
                {
                    bool right = Quizzes.IsRight(c.Long("quizId"), c.Int("answer"));
                    c.Me.Play.Right += right ? 1 : 0;
                    Count(c.Me, c.Long("quizId"));
                    return new { isRight = right };
                });
                Get(mode + "/nextQuiz/{uid}", c => new { quizList = Quizzes.List(Quizzes.Pick(state.Random, c.Me.Play.Served)) });
                Post(mode + "/result", c =>
                {
                    int score = c.Me.Play.Right;
                    float time;
                    float.TryParse((c.Text("usedTime") ?? "0").Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out time);
                    if (isEvent ? score > c.Me.EventBest : score > c.Me.WeeklyBest)
                    {
                        if (isEvent)
                        {
                            c.Me.EventBest = score;
                            c.Me.EventBestTime = time;
                        }
                        else
                        {
                            c.Me.WeeklyBest = score;
                            c.Me.WeeklyBestTime = time;
                        }
                    }
                    long gold = score * 10;
                    c.Me.Gold += gold;
                    c.Me.Play.Right = 0;
                    return new { isRight = false, usedTime = (long)time, scoreCount = score, goldTotal = gold, goldCharacter = 0, retryCount = isEvent ? c.Me.EventCount : c.Me.WeeklyCount };
                });
                Get(mode + "/retry/{uid}", c => new { result = UsePlay(c.Me, isEvent) ? "OK" : "NotEnoughCount" });
            }
        }

        // The end of the mode's period, at most RankingPeriod seconds away. A period that has ended closes: each player's rank
        // and reward in it are kept (and given) for the next list, the records start again, and the next period begins.
        private long PeriodEnd(string mode)
        {
            bool isEvent = mode == "Event";
            long end = Math.Min(isEvent ? eventEnd : weekEnd, State.Now() + (long)(state.RankingPeriod * 1000));
            // the list counts down whole seconds and asks again at 0: less than a second left counts as ended
            if (State.Now() + 1000 > end)
            {
                List<(State.User user, int quiz, float time)> ranks = Ranks(null, mode);
                for (int i = 0; i < ranks.Count; i++)
                {
                    int rank = i + 1;
                    string type = rank <= 3 ? "Gem" : "Gold";
                    int value = rank <= 3 ? 30 - rank * 5 : 100;
                    State.Reward(ranks[i].user, type, value);
                    ranks[i].user.ClosedRanks[mode] = JObject.FromObject(new { beforeRank = rank, beforeRewardType = type, beforeRewardVale = value });
                    if (isEvent)
                    {
                        ranks[i].user.EventBest = -1;
                    }
                    else
                    {
                        ranks[i].user.WeeklyBest = -1;
                    }
                }
                end = State.Now() + (long)(state.RankingPeriod * 1000);
            }
            if (isEvent)
            {
                eventEnd = end;
            }
            else
            {
                weekEnd = end;
            }
            return end;
        }

        private static bool UsePlay(State.User user, bool isEvent)
        {
            if (isEvent ? user.EventCount <= 0 : user.WeeklyCount <= 0)
            {
                return false;
            }
            if (isEvent)
            {
                user.EventCount--;
            }
            else
            {
                user.WeeklyCount--;
            }
            return true;
        }

        // everyone's best (the seeded players' made up from their ids), best first; I am always in it (-1 = no record)
        private List<(State.User user, int quiz, float time)> Ranks(State.User me, string mode)
        {
            bool isEvent = mode == "Event";
            return state.Users.Values.Where(u => !u.IsBot && (u == me || u.SocialId == null || (isEvent ? u.EventBest : u.WeeklyBest) >= 0))
                .Select(u => u.SocialId == null && u != me ? (u, (int)(u.Id * 3 % 17), 90f + u.Id) : (u, isEvent ? u.EventBest : u.WeeklyBest, isEvent ? u.EventBestTime : u.WeeklyBestTime))
                .OrderByDescending(r => r.Item2).ThenBy(r => r.Item3).ToList();
        }

        // ---------------------------------------------------------------- matching and invites (the games run on the game socket)

        private void MatchRoutes()
        {
            Post("requestMatching", c =>
            {
                string gameType = GameType(c.Text("gameType"));
                string request = c.Text("requestType") ?? "REQ";
                if (request == "CANCEL")
                {
                    GameRoom.CancelMatching(state, c.Me, gameType);
                    return new { result = "OK", requestType = "CANCEL", isMatching = false };
                }
                if (gameType == "Runaway")
                {
                    if (!State.Spend(c.Me, 1))
                    {
                        return new { result = "NOT_ENOUGH_VITAMIN", requestType = request, isMatching = false };
                    }
                    State.RunAwayRoom room = NewRunAway(c.Me);
                    State.User me = c.Me;
                    Task.Delay(1000).ContinueWith(t =>
                    {
                        lock (state.Sync)
                        {
                            me.Api?.Send(Sockets.Push("QMCS0", new { userId = me.Id, roomId = room.RoomId, isMatching = true, gameType = "Runaway", serverId = 1, gameSocketUrl = "" }));
                        }
                    });
                    return new { result = "OK", requestType = request, isMatching = true };
                }
                if (gameType != "VS" && gameType != "MultiBingo")
                {
                    return new { result = "NOT_FOUND_GAME", requestType = request, isMatching = false };
                }
                if (!State.Spend(c.Me, 1))
                {
                    return new { result = "NOT_ENOUGH_VITAMIN", requestType = request, isMatching = false };
                }
                GameRoom.RequestMatching(state, c.Me, gameType);
                return new { result = "OK", requestType = request, isMatching = true };
            });
            Get("multiGame/in/{uid}/{type}", c =>
            {
                State.Recharge(c.Me);
                return With(Goods(c.Me), new
                {
                    result = c.Me.Vitamin >= 1 ? "OK" : "NOT_ENOUGH_VITAMIN",
                    isVsTutorial = state.Tutorial(c.Me, "VS"),
                    isMultiBingoTutorial = state.Tutorial(c.Me, "MultiBingo")
                });
            });
            Get("gameVitaminCheck/{uid}/{type}", c =>
            {
                State.Recharge(c.Me);
                return new { result = c.Me.Vitamin >= 1 ? "OK" : "NOT_ENOUGH_VITAMIN" };
            });
            Get("invite/list/{uid}", c =>
            {
                State.Recharge(c.Me);
                return new
                {
                    result = c.Me.Vitamin >= 1 ? "OK" : "NOT_ENOUGH_VITAMIN",
                    inviteList = c.Me.Friends.Select(state.Get).Where(u => u != null).Select(u => Player(u, c.Me))
                };
            });
            Put("invite/{uid}/{friendId}/{gameType}", c =>
            {
                State.User friend = state.Get(c.Long("friendId"));
                if (friend == null)
                {
                    return new { result = "NOT_FOUND_USER" };
                }
                if (!State.Spend(c.Me, 1))
                {
                    return new { result = "NOT_ENOUGH_VITAMIN" };
                }
                GameRoom room = GameRoom.Invite(state, c.Me, friend, GameType(c.Arg("gameType")));
                return new { result = "OK", roomId = room.RoomId, gameSocketUrl = room.SocketUrl, serverId = room.ServerId };
            });
        }

        // ---------------------------------------------------------------- run-away (turn based, HTTP only)

        private State.RunAwayRoom NewRunAway(State.User me)
        {
            List<State.User> others = state.Users.Values.Where(u => u != me && u.SocialId == null).ToList();
            State.User opponent = others[state.Random.Next(others.Count)];
            State.RunAwayRoom room = new State.RunAwayRoom { RoomId = "RA" + state.NextId(), EndDate = State.Now() + 3 * 86400000L };
            room.Players[0] = me.Id;
            room.Players[1] = opponent.Id;
            for (int step = 1; step <= RunAwaySteps; step++)
            {
                string type = step == RunAwaySteps ? "None" : step % 10 == 0 ? "Gem" : step % 7 == 0 ? "Move" : step % 5 == 0 ? "Gold" : step % 13 == 0 ? "Vitamin" : "None";
                int value = type == "Gem" ? 3 : type == "Move" ? 2 : type == "Gold" ? 50 : type == "Vitamin" ? 1 : 0;
                room.StepList.Add(JObject.FromObject(new { step = step, rewardType = type, rewardValue = value }));
            }
            state.RunAwayRooms[room.RoomId] = room;
            return room;
        }

        private State.RunAwayRoom RunAwayOf(Call c)
        {
            State.RunAwayRoom room;
            string id = c.Arg("roomId") ?? c.Text("roomId");
            return id != null && state.RunAwayRooms.TryGetValue(id, out room) && room.Players.Contains(c.Me.Id) ? room : null;
        }

        private JObject RunAwayUser(State.RunAwayRoom room, int index)
        {
            State.User user = state.Get(room.Players[index]);
            return JObject.FromObject(new
            {
                userId = user.Id,
                nickname = user.Nickname,
                isTurn = room.Winner == 0 && room.Turn == index,
                userGrade = user.Grade,
                iconCount = user.IconCount,
                characterName = (string)state.CharacterJson(user)["characterName"],
                step = Math.Min(RunAwaySteps, room.Steps[index])
            });
        }

        // My turn is over: the other player moves RunAwayDelay seconds later (one to three steps; at once when 0), then it is my
        // turn again and I am told so wherever I am.
        private void EndTurn(State.RunAwayRoom room, State.User me)
        {
            int mine = room.IndexOf(me.Id);
            int other = 1 - mine;
            room.Turn = other;
            Task.Delay(TimeSpan.FromSeconds(state.RunAwayDelay)).ContinueWith(t =>
            {
                lock (state.Sync)
                {
                    if (room.Winner != 0 || room.Turn != other)
                    {
                        return;
                    }
                    room.Steps[other] = Math.Min(RunAwaySteps, room.Steps[other] + state.Random.Next(0, 4));
                    if (room.Steps[other] >= RunAwaySteps)
                    {
                        room.Winner = room.Players[other];
                        return;
                    }
                    room.Turn = mine;
                    me.Api?.Send(Sockets.Push("QRSS0", new { userId = me.Id, popupType = "TURN", content = state.Get(room.Players[other]).Nickname + " has moved. It is your turn!" }));
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        private void RunAwayRoutes()
        {
            JObject list(State.User me) => JObject.FromObject(new
            {
                isTutorial = state.Tutorial(me, "RunAway"),
                gameRoom = state.RunAwayRooms.Values.Where(r => r.Players.Contains(me.Id)).Select(r =>
                {
                    int mine = r.IndexOf(me.Id);
                    State.User other = state.Get(r.Players[1 - mine]);
                    return new
                    {
                        roomId = r.RoomId,
                        status = r.Winner == 0 ? "PLAY" : r.Winner == me.Id ? "WIN" : "LOSE",   // "MATCH" would mean: still waiting for an opponent
                        userId = other.Id,
                        winUserId = r.Winner,
                        nickname = other.Nickname,
                        userGrade = other.Grade,
                        iconCount = other.IconCount,
                        characterName = (string)state.CharacterJson(other)["characterName"],
                        endDate = r.EndDate,
                        myStep = r.Steps[mine],
                        step = r.Steps[1 - mine],
                        isTurn = r.Winner == 0 && r.Turn == mine
                    };
                })
            });
            Get("runaway/list/{uid}", c => list(c.Me));
            Get("runaway/lobby/{uid}", c => list(c.Me));
            Get("runaway/check/{uid}", c =>
            {
                State.Recharge(c.Me);
                string result = c.Me.Vitamin < 1 ? "NOT_ENOUGH_VITAMIN" : state.RunAwayRooms.Values.Count(r => r.Players.Contains(c.Me.Id) && r.Winner == 0) >= State.MaxRunAwayRooms ? "MAX_GAMEROOM" : "OK";
                return With(Goods(c.Me), new { result = result });
            });
            Get("runAwayGame/in/{uid}/{roomId}", c =>
            {
                State.RunAwayRoom room = RunAwayOf(c);
                if (room == null)
                {
                    return new JObject { ["result"] = "END_GAME", ["roomId"] = c.Arg("roomId") };
                }
                // a finished room answers OK too: the winner's step is 30, so the client goes to the result
                int mine = room.IndexOf(c.Me.Id);
                State.User other = state.Get(room.Players[1 - mine]);
                return JObject.FromObject(new
                {
                    result = "OK",
                    roomId = room.RoomId,
                    endDate = room.EndDate,
                    playTime = 15,
                    userList = new[] { RunAwayUser(room, mine), RunAwayUser(room, 1 - mine) },
                    stepList = room.StepList.Where(s => (string)s["rewardType"] != "None"),   // only the steps with a reward (the board shows one on each)
                    isMyTurn = room.Turn == mine,
                    targetId = other.Id,
                    targetNickname = other.Nickname,
                    characterName = (string)state.CharacterJson(other)["characterName"],
                    userStep = room.Steps[mine],
                    targetStep = room.Steps[1 - mine]
                });
            });
            Get("runaway/quiz/{uid}/{roomId}", c =>
            {
                State.RunAwayRoom room = RunAwayOf(c);
                if (room == null || room.Winner != 0)
                {
                    return new { result = "END_GAME", roomId = c.Arg("roomId") };
                }
                return JObject.FromObject(new { result = "OK", roomId = room.RoomId, step = room.Steps[room.IndexOf(c.Me.Id)] + 1, quizList = Quizzes.List(Quizzes.Pick(state.Random, room.Served)) });
            });
            Get("runaway/answer/{uid}/{roomId}/{quizId}/{answer}/{step}", c =>
            {
                State.RunAwayRoom room = RunAwayOf(c);
                if (room == null || room.Winner != 0)
                {
                    return new { result = "END_GAME", roomId = c.Arg("roomId"), isRight = false, moveStep = 0, isFinish = true };
                }
                int mine = room.IndexOf(c.Me.Id);
                bool right = c.Int("answer") > 0 && Quizzes.IsRight(c.Long("quizId"), c.Int("answer"));
                int move = 0;
                if (right)
                {
                    Count(c.Me, c.Long("quizId"));
                    move = 1;
                    int landing = Math.Min(RunAwaySteps, room.Steps[mine] + 1);
                    JObject reward = room.StepList[landing - 1];
                    if ((string)reward["rewardType"] == "Move")
                    {
                        move += (int)reward["rewardValue"];
                    }
                    else
                    {
                        State.Reward(c.Me, (string)reward["rewardType"], (int)reward["rewardValue"]);
                    }
                    room.Steps[mine] = Math.Min(RunAwaySteps, room.Steps[mine] + move);
                    if (room.Steps[mine] >= RunAwaySteps)
                    {
                        room.Winner = c.Me.Id;
                    }
                }
                else
                {
                    EndTurn(room, c.Me);
                }
                return new { result = "OK", roomId = room.RoomId, isRight = right, moveStep = move, isFinish = room.Winner != 0 };
            });
            Post("runaway/result", c =>
            {
                State.RunAwayRoom room = RunAwayOf(c);
                if (room == null)
                {
                    return new { result = "NOT_FOUND_ROOM", roomId = c.Text("roomId"), resultList = new object[0] };
                }
                JArray results = new JArray();
                for (int i = 0; i < 2; i++)
                {
                    State.User user = state.Get(room.Players[i]);
                    bool win = room.Winner == user.Id || (room.Winner == 0 && room.Steps[i] > room.Steps[1 - i]);
                    int levelBefore = user.Level;
                    bool human = user == c.Me && !room.Rewarded;
                    long exp = human ? (win ? 30 : 10) : 0;
                    long gold = human ? (win ? 150 : 30) : 0;
                    bool levelUp = human && State.AddExp(user, exp);
                    user.Gold += gold;
                    results.Add(JObject.FromObject(new
                    {
                        userId = user.Id,
                        nickname = user.Nickname,
                        characterName = (string)state.CharacterJson(user)["characterName"],
                        step = room.Steps[i],
                        isWin = win,
                        isLevelUp = levelUp,
                        userLevel = user.Level,
                        userGrade = user.Grade,
                        iconCount = user.IconCount,
                        userGold = user.Gold,
                        userExp = user.Exp,
                        maxUserExp = State.MaxExp(user.Level),
                        prevMaxUserExp = State.MaxExp(levelBefore),
                        totalExp = exp,
                        expWin = exp,
                        expCharacter = 0,
                        totalGold = gold,
                        goldWin = gold,
                        goldCharacter = 0
                    }));
                }
                room.Rewarded = true;
                return new { result = "OK", roomId = room.RoomId, resultList = results };
            });
            Post("runaway/out/{uid}/{roomId}", c =>
            {
                State.RunAwayRoom room = RunAwayOf(c);
                if (room != null && room.Winner == 0 && room.Turn == room.IndexOf(c.Me.Id))
                {
                    EndTurn(room, c.Me);
                }
                return new { result = "OK", roomId = c.Arg("roomId") };
            });
        }
    }
}
