// Stand-in for the QuizTayo game server: the HTTP API under /quiz-api/ (a table of method + URL template -> handler).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuizServer
{
    public partial class HttpApi
    {
        public const string Prefix = "/quiz-api/";

        private readonly State state;
        private readonly List<Route> routes = new List<Route>();

        private class Route
        {
            public string Method;
            public string[] Parts;
            public bool Anonymous;
            public Func<Call, object> Handler;
        }

        // One request: its path arguments ({name} in the template), its JSON body, and the calling user.
        public class Call
        {
            public State State;
            public HttpContext Context;
            public Dictionary<string, string> Args = new Dictionary<string, string>();
            public JObject Body = new JObject();
            public State.User Me;
            public int Status = 200;

            public string Arg(string name)
            {
                string value;
                return Args.TryGetValue(name, out value) ? value : null;
            }

            public long Long(string name)
            {
                long value;
                return long.TryParse(Arg(name), out value) ? value : 0;
            }

            public int Int(string name)
            {
                int value;
                return int.TryParse(Arg(name), out value) ? value : 0;
            }

            public string Text(string field)
            {
                JToken token = Body[field];
                return token == null || token.Type == JTokenType.Null ? null : token.ToString();
            }
        }

        public HttpApi(State state)
        {
            this.state = state;
            AccountRoutes();
            ShopRoutes();
            SocialRoutes();
            RewardRoutes();
            QuizLabRoutes();
            SingleRoutes();
            RankingRoutes();
            MatchRoutes();
            RunAwayRoutes();
        }

        // Adds a handler. Template segments are literal or {name}; a literal segment wins over {name} when both match.
        public void Add(string method, string template, Func<Call, object> handler, bool anonymous = false)
        {
            routes.Add(new Route { Method = method, Parts = template.Split('/'), Handler = handler, Anonymous = anonymous });
        }

        private void Get(string template, Func<Call, object> handler)
        {
            Add("GET", template, handler);
        }

        private void Post(string template, Func<Call, object> handler)
        {
            Add("POST", template, handler);
        }

        private void Put(string template, Func<Call, object> handler)
        {
            Add("PUT", template, handler);
        }

        private void Delete(string template, Func<Call, object> handler)
        {
            Add("DELETE", template, handler);
        }

        private Route Match(string method, string[] parts, Dictionary<string, string> args)
        {
            Route best = null;
            int bestLiterals = -1;
            foreach (Route route in routes.Where(r => r.Method == method && r.Parts.Length == parts.Length))
            {
                int literals = 0;
                bool ok = true;
                for (int i = 0; i < parts.Length && ok; i++)
                {
                    bool param = route.Parts[i].StartsWith("{");
                    ok = param || string.Equals(route.Parts[i], parts[i], StringComparison.OrdinalIgnoreCase);
                    literals += param ? 0 : 1;
                }
                if (ok && literals > bestLiterals)
                {
                    best = route;
                    bestLiterals = literals;
                }
            }
            if (best != null)
            {
                for (int i = 0; i < parts.Length; i++)
                {
                    if (best.Parts[i].StartsWith("{"))
                    {
                        args[best.Parts[i].Trim('{', '}')] = parts[i];
                    }
                }
            }
            return best;
        }

        public async Task Handle(HttpContext context)
        {
            string path = context.Request.Path.Value.Substring(Prefix.Length).Trim('/');
            string method = context.Request.Method.ToUpperInvariant();
            string text;
            using (StreamReader reader = new StreamReader(context.Request.Body, Encoding.UTF8))
            {
                text = await reader.ReadToEndAsync();
            }
            // maintenance (503, with its end date, until that date) or an app too old (426): every request gets that answer
            DateTime end;
            bool maintenance = state.MaintenanceEnd != null && !(DateTime.TryParse(state.MaintenanceEnd, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out end) && end <= DateTime.Now);
            if (maintenance || state.UpdateRequired)
            {
                context.Response.StatusCode = maintenance ? 503 : 426;
                await context.Response.WriteAsync(new JObject(new JProperty("endDate", state.MaintenanceEnd)).ToString(Formatting.None));
                return;
            }
            Call call = new Call { State = state, Context = context };
            if (!string.IsNullOrWhiteSpace(text))
            {
                try
                {
                    call.Body = JObject.Parse(text);
                }
                catch (JsonException)
                {
                }
            }
            JObject reply;
            lock (state.Sync)
            {
                state.Host = context.Request.Host.ToString();
                Route route = Match(method, path.Split('/').Select(Uri.UnescapeDataString).ToArray(), call.Args);
                if (state.Verbose || route == null)
                {
                    Console.WriteLine("HTTP " + method + " " + Prefix + path + (route == null ? "  (not served)" : "") + (text.Length > 0 ? " " + text : ""));
                }
                if (route == null)
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                call.Me = Caller(call);
                if (call.Me == null && !route.Anonymous)
                {
                    reply = JObject.FromObject(new { userId = call.Long("uid"), result = "NOT_FOUND_USER" });
                }
                else
                {
                    object result = route.Handler(call);
                    reply = result as JObject ?? (result == null ? new JObject() : JObject.FromObject(result));
                    if (reply["userId"] == null)
                    {
                        reply.AddFirst(new JProperty("userId", call.Me != null ? call.Me.Id : 0));
                    }
                }
            }
            string json = reply.ToString(Formatting.None);
            if (state.Verbose)
            {
                Console.WriteLine("  -> " + call.Status + " " + json);
            }
            context.Response.StatusCode = call.Status;
            context.Response.ContentType = "application/json; charset=UTF-8";
            await context.Response.WriteAsync(json);
        }

        // The caller: by the accessToken header, else the userId header, the body's userId or the {uid} in the path.
        private State.User Caller(Call call)
        {
            State.User user = state.ByToken(call.Context.Request.Headers["accessToken"].ToString());
            if (user != null)
            {
                return user;
            }
            long id;
            if (long.TryParse(call.Context.Request.Headers["userId"].ToString(), out id) && state.Get(id) != null)
            {
                return state.Get(id);
            }
            id = (long?)call.Body["userId"] ?? 0;
            if (id == 0)
            {
                id = call.Long("uid");
            }
            return state.Get(id);
        }

        // ---------------------------------------------------------------- shared reply parts

        private static bool Slang(string text)
        {
            string lower = (text ?? "").ToLowerInvariant();
            return new[] { "fuck", "shit", "bitch", "gago", "putang" }.Any(lower.Contains);
        }

        // an enum sent by name or by number (the client's GAME_TYPE: VS = 10, MultiBingo = 11, Runaway = 13)
        private static string GameType(string value)
        {
            switch (value)
            {
                case "10":
                    return "VS";
                case "11":
                    return "MultiBingo";
                case "13":
                    return "Runaway";
                default:
                    return value;
            }
        }

        private JObject Goods(State.User user)
        {
            State.Recharge(user);
            return JObject.FromObject(new { userGold = user.Gold, userGem = user.Gem, userVitamin = user.Vitamin, userQuizPoint = user.QuizPoint });
        }

        private static JObject With(JObject target, object fields)
        {
            target.Merge(fields as JObject ?? JObject.FromObject(fields));
            return target;
        }

        // a player as the lists show one (friend, request, invite, search)
        private JObject Player(State.User user, State.User me)
        {
            long sent;
            long remain = me != null && me.GiftSentAt.TryGetValue(user.Id, out sent) ? Math.Max(0, (sent + 86400000L - State.Now()) / 1000) : 0;
            string relation = me == null ? "None" : me.Friends.Contains(user.Id) ? "Friend" : me.RequestsSent.Contains(user.Id) || user.RequestsSent.Contains(me.Id) ? "Request" : "None";
            return JObject.FromObject(new
            {
                userId = user.Id,
                userNickname = user.Nickname,
                userCharacter = state.CharacterJson(user),
                userLevel = user.Level,
                userGrade = user.Grade,
                iconCount = user.IconCount,
                lastLoginDate = user.LastLogin,
                isOnline = user.Online,
                isSendGift = remain == 0,
                remainTime = remain,
                state = relation,
                isSendRequest = me != null && me.RequestsSent.Contains(user.Id)
            });
        }

        // ---------------------------------------------------------------- account, lobby, settings

        private JObject SigninReply(State.User user)
        {
            return JObject.FromObject(new
            {
                userId = user.Id,
                result = "OK",
                userNickname = user.Nickname,
                userGender = user.Gender,
                userCharacter = state.CharacterJson(user),
                isFX = user.IsFX,
                isBGM = user.IsBGM,
                isPush = user.IsPush,
                isInvite = user.IsInvite,
                userLanguage = user.Language,
                accessToken = user.Token,
                refreshToken = user.Token,
                remainTime = "86400",
                isGender = !string.IsNullOrEmpty(user.Gender) && user.Gender != "0",
                webSocketUrl = state.WsUrl(Sockets.ApiPath + "?userId=" + user.Id)
            });
        }

        private void AccountRoutes()
        {
            Add("POST", "signin", c =>
            {
                string socialId = c.Text("socialId") ?? c.Text("deviceId") ?? "anonymous";
                if (c.Body["userNickname"] != null && c.Me != null)
                {
                    // REQ_FacebookSignin from the Lobby: link this guest to the Facebook id
                    string nickname = c.Text("userNickname");
                    if (Slang(nickname))
                    {
                        return new { userId = c.Me.Id, result = "SLANG" };
                    }
                    if (state.Users.Values.Any(u => u != c.Me && u.Nickname == nickname))
                    {
                        return new { userId = c.Me.Id, result = "ALREADY_NICKNAME" };
                    }
                    foreach (State.User other in state.Users.Values.Where(u => u.SocialId == socialId))
                    {
                        other.SocialId = null;
                    }
                    c.Me.SocialId = socialId;
                    c.Me.Nickname = nickname;
                    c.Me.Token = Guid.NewGuid().ToString("N");
                    return SigninReply(c.Me);
                }
                return SigninReply(state.SignIn(socialId));
            }, true);
            Post("nickname", c =>
            {
                string nickname = c.Text("userNickname");
                if (Slang(nickname))
                {
                    return new { result = "SLANG" };
                }
                if (string.IsNullOrEmpty(nickname) || state.Users.Values.Any(u => u != c.Me && u.Nickname == nickname))
                {
                    return new { result = "ALREADY_NICKNAME" };
                }
                c.Me.Nickname = nickname;
                c.Me.Gender = c.Text("userGender") == "female" ? "female" : "male";
                return new { result = "OK", userNickname = nickname, userGender = c.Me.Gender == "female" ? 2 : 1 };
            });
            Post("deviceId", c =>
            {
                c.Me.DeviceId = c.Text("deviceId");
                return new { result = "OK" };
            });
            Add("GET", "facebook/check/{socialId}", c =>
            {
                State.User owner = state.Users.Values.FirstOrDefault(u => u.SocialId == c.Arg("socialId"));
                return new { result = owner != null && owner != c.Me ? "ALREADY_LOGINED" : "OK" };
            }, true);
            Post("facebook/invite", c =>
            {
                List<string> ids = (c.Body["socialIdList"] as JArray ?? new JArray()).Select(t => t.ToString()).ToList();
                List<string> already = ids.Where(id => c.Me.FacebookInvited.Contains(id)).ToList();
                List<string> fresh = ids.Except(already).ToList();
                fresh.ForEach(id => c.Me.FacebookInvited.Add(id));
                c.Me.Gem += fresh.Count;
                return new { result = already.Count > 0 ? "ALREADY_INVITE" : "OK", socialIdList = already };
            });
            Get("vitamin/{uid}", c => new { vitaminRemainTime = State.VitaminElapsed(c.Me), userVitamin = c.Me.Vitamin, userVitaminMax = State.VitaminMax });   // the recharge first
            Get("lobby/{uid}", c =>
            {
                // the notice, a short time after sign-in: once per API socket, when its user reaches the Lobby
                if (state.Notice != null && c.Me.Api != null && c.Me.Api != c.Me.Noticed)
                {
                    Connection api = c.Me.Noticed = c.Me.Api;
                    Task.Delay(2000).ContinueWith(t => api.Send(Sockets.Push("QNSS0", new { userId = api.UserId, notificationType = "SERVERNOTICE", description = state.Notice })));
                }
                return LobbyInfo(c.Me);
            });
            Get("lobby/info/{uid}", c => LobbyInfo(c.Me));
            Get("user/{uid}", c => LobbyInfo(c.Me));
            Post("review/get", c =>
            {
                int gem = c.Text("select") == "OK" && !c.Me.ReviewDone ? 10 : 0;
                c.Me.ReviewDone |= c.Text("select") != "LATER";
                c.Me.Gem += gem;
                return With(Goods(c.Me), new { result = "OK", recevieGem = gem, recevieGold = 0, recevieVitamin = 0, recevieQuizPoint = 0 });
            });
            Get("setting/{uid}", c => Settings(c.Me));
            Post("setting", c =>
            {
                c.Me.IsFX = (bool?)c.Body["isFX"] ?? c.Me.IsFX;
                c.Me.IsBGM = (bool?)c.Body["isBGM"] ?? c.Me.IsBGM;
                c.Me.IsPush = (bool?)c.Body["isPush"] ?? c.Me.IsPush;
                c.Me.IsInvite = (bool?)c.Body["isInvite"] ?? c.Me.IsInvite;
                c.Me.Language = c.Text("userLanguage") ?? c.Me.Language;
                return Settings(c.Me);
            });
            Get("tutorial/{uid}/{name}", c => new { isQuestTutorial = state.Tutorial(c.Me, "Quest"), isAchievementTutorial = state.Tutorial(c.Me, "Achievement") });
            Get("profile/{targetId}", c =>
            {
                State.User target = state.Get(c.Long("targetId")) ?? c.Me;
                bool mine = target == c.Me;
                JObject reply = JObject.FromObject(new
                {
                    userId = target.Id,
                    isTutorial = state.Tutorial(c.Me, "Profile"),
                    userNickname = target.Nickname,
                    userLevel = target.Level,
                    userGrade = target.Grade,
                    iconCount = target.IconCount,
                    userCharacter = state.CharacterJson(target),
                    eduCount = target.CategoryCounts[0],
                    entCount = target.CategoryCounts[1],
                    gnkCount = target.CategoryCounts[2],
                    socCount = target.CategoryCounts[3],
                    spoCount = target.CategoryCounts[4],
                    vsTotalCount = target.VsTotal,
                    vsWinCount = target.VsWin,
                    vsDrawCount = target.VsDraw,
                    bingoTotalCount = target.BingoTotal,
                    bingoWinCount = target.BingoWin,
                    bingoDrawCount = target.BingoDraw,
                    friendType = mine ? "None" : Player(target, c.Me)["state"].ToString(),
                    facoriteCategory = Quizzes.Categories[Array.IndexOf(target.CategoryCounts, target.CategoryCounts.Max())]
                });
                if (mine)
                {
                    With(reply, Goods(c.Me));
                    reply["userVitaminMax"] = State.VitaminMax;
                }
                return reply;
            });
        }

        private JObject Settings(State.User user)
        {
            return JObject.FromObject(new { isFX = user.IsFX, isBGM = user.IsBGM, isPush = user.IsPush, isInvite = user.IsInvite, userLanguage = user.Language });
        }

        // RES_Lobby: the lobby's user info and "new" badges
        public JObject LobbyInfo(State.User user)
        {
            State.Recharge(user);
            long freeAt = user.LastFreeDraw + 86400000L;
            return JObject.FromObject(new
            {
                userId = user.Id,
                userLevel = user.Level,
                userGrade = user.Grade,
                iconCount = user.IconCount,
                userExp = user.Exp,
                userExpMax = State.MaxExp(user.Level),
                userCharacter = state.CharacterJson(user),
                userGold = user.Gold,
                userGem = user.Gem,
                userQuizPoint = user.QuizPoint,
                userVitamin = user.Vitamin,
                userVitaminMax = State.VitaminMax,
                rechargeVitamin = State.VitaminSeconds / 60,   // minutes for one vitamin
                vitaminRemainTime = user.Vitamin >= State.VitaminMax ? 0 : State.VitaminSeconds - State.VitaminElapsed(user),   // seconds to the next one
                isNewQuest = Quests(user, true).Concat(Quests(user, false)).Any(q => (bool)q["isComplete"] && !(bool)q["isReward"]),
                isNewAchievement = Achievements(user).Any(a => (bool)a["isComplete"] && !(bool)a["isReward"]),
                isNewGift = user.Gifts.Count > 0,
                isNewEvent = user.EventCount > 0,
                isNewNote = user.Notes.Count > 0,
                isNewSystemNote = user.SystemNotes.Count > 0,
                isNewFriend = state.Users.Values.Any(u => u.RequestsSent.Contains(user.Id)),
                isNewFriendGiftSend = user.Friends.Any(f => !user.GiftSentAt.ContainsKey(f) || user.GiftSentAt[f] + 86400000L < State.Now()),
                isNewFreeCharacter = freeAt <= State.Now(),
                freeCharacterReaminTime = Math.Max(0, (freeAt - State.Now()) / 1000),
                isShopEvent = false,
                speacialOfferRemainTime = 0,
                runAwayContent = state.RunAwayRooms.Values.Any(r => r.Players.Contains(user.Id) && r.Winner == 0 && r.Players[r.Turn] == user.Id) ? "It is your turn in Run Away!" : ""
            });
        }
    }
}
