// Stand-in for the QuizTayo game server: its small in-memory state (users, their goods, friends, notes, gifts, stages, rooms).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace QuizServer
{
    public class State
    {
        public const int VitaminMax = 30;
        public const int VitaminSeconds = 180;          // one vitamin every 3 minutes
        public const int Chapters = 5;
        public const int StagesPerChapter = 10;
        public const int MaxRunAwayRooms = 5;
        public static readonly string[] Grades = { "Newbie", "Moderate", "Intermediate", "Advanced", "Expert" };
        public static readonly string[] CharacterNames = { "Ryan", "Dino-Ryan", "Singer-Ryan", "Doctor-Ryan" };
        public static readonly string[] Abilities = { "EXP_INC", "GOLD_INC", "VIT_DEC", "EDU_PT", "ENT_PT", "GNK_PT", "SOC_PT", "SPO_PT" };

        public readonly object Sync = new object();
        public readonly Random Random = new Random();
        public readonly Dictionary<long, User> Users = new Dictionary<long, User>();
        public readonly Dictionary<string, RunAwayRoom> RunAwayRooms = new Dictionary<string, RunAwayRoom>();
        public readonly Dictionary<string, GameRoom> Rooms = new Dictionary<string, GameRoom>();
        public readonly List<Suggestion> Suggestions = new List<Suggestion>();
        public readonly List<string> Reports = new List<string>();
        public readonly List<string> Logs = new List<string>();            // the remote logger's lines: "userId message"

        // host:port the client reached this server at (used to build the socket and image URLs)
        public string Host = "127.0.0.1:5080";
        // gender given to a user created at signin; "" makes the client open its gender/nickname panel
        public string NewUserGender = "";
        // false: every tutorial counts as done; true: each tutorial flag is false until first asked
        public bool ShowTutorials = false;
        // true: every request and socket frame is written to the console
        public bool Verbose = false;
        // every HTTP request is answered 503 with this maintenance end date (until that date), or 426 (update the app)
        public string MaintenanceEnd = null;
        public bool UpdateRequired = false;
        // a notice pushed (QNSS0 SERVERNOTICE) to each user a short time after sign-in (its first Lobby on that API socket)
        public string Notice = null;
        // seconds: a ranking period's longest length (weekly and event); the run-away opponent's move after my turn ends
        public double RankingPeriod = 7 * 86400;
        public double RunAwayDelay = 5;
        // users whose API socket session the server dropped: the socket URL answers 404 until they sign in again
        public readonly HashSet<long> DroppedSessions = new HashSet<long>();

        private long nextUserId = 1001;
        private long nextId = 1;

        public State()
        {
            // a few other players, so that friends, rankings, profiles and opponents have someone in them
            AddPlayer(11, "Juan", "male", 12, "Ryan");
            AddPlayer(12, "Maria", "female", 7, "Singer-Ryan");
            AddPlayer(13, "Jose", "male", 21, "Dino-Ryan");
            AddPlayer(14, "Ana", "female", 3, null);
            User bot = AddPlayer(GameRoom.BotId, "QuizBot", "male", 10, "Doctor-Ryan");
            bot.IsBot = true;
        }

        public static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public long NextId()
        {
            return nextId++;
        }

        public string WsUrl(string path)
        {
            return "ws://" + Host + path;
        }

        public string ImageUrl(string name)
        {
            return "http://" + Host + "/quiz-api/images/" + name + ".png";
        }

        private User AddPlayer(long id, string nickname, string gender, int level, string character)
        {
            User user = new User { Id = id, Nickname = nickname, Gender = gender, Level = level, IsOnline = id % 2 == 1 };
            user.Gold = 5000;
            user.LastLogin = Now() - id * 3600000L;
            if (character != null)
            {
                user.Characters.Add(NewCharacter(character, 3));
                user.Equip = user.Characters[0].Id.ToString();
            }
            Users[id] = user;
            return user;
        }

        // The user signing in with this social id, created (with its first friends, notes and gifts) if new.
        public User SignIn(string socialId)
        {
            User user = Users.Values.FirstOrDefault(u => u.SocialId != null && u.SocialId == socialId);
            if (user == null)
            {
                user = new User { Id = nextUserId++, SocialId = socialId, Gender = NewUserGender };
                user.Nickname = "Guest" + user.Id;
                Users[user.Id] = user;
                user.Friends.Add(11);
                user.Friends.Add(12);
                Users[11].Friends.Add(user.Id);
                Users[12].Friends.Add(user.Id);
                Users[13].RequestsSent.Add(user.Id);
                user.Notes.Add(new Note { Id = NextId(), From = 11, To = user.Id, Title = "Hi", Content = "Welcome to QuizTayo!", Date = Now() });
                user.SystemNotes.Add(new Note { Id = NextId(), Title = "Notice", Content = "Thank you for playing QuizTayo.", Date = Now() });
                user.Gifts.Add(new Gift { Id = NextId(), Type = "DAILY", Title = "Daily gift", RewardType = "Gold", RewardValue = 100, Date = Now() });
                user.Gifts.Add(new Gift { Id = NextId(), Type = "FRIEND", Title = "Juan", RewardType = "Vitamin", RewardValue = 1, Date = Now() });
            }
            user.Token = Guid.NewGuid().ToString("N");
            user.LastLogin = Now();
            DroppedSessions.Remove(user.Id);
            return user;
        }

        // A test's call: the server drops the user's API socket session (the connection is cut).
        public void DropApiSession(long userId)
        {
            lock (Sync)
            {
                DroppedSessions.Add(userId);
                Get(userId).Api?.Socket.Abort();
            }
        }

        public User ByToken(string token)
        {
            return string.IsNullOrEmpty(token) ? null : Users.Values.FirstOrDefault(u => u.Token == token);
        }

        public User Get(long id)
        {
            User user;
            return Users.TryGetValue(id, out user) ? user : null;
        }

        public Character NewCharacter(string name, int level = 1)
        {
            Character c = new Character { Id = NextId(), Name = name, Level = level, GetDate = Now() };
            c.Abilities.Add(Abilities[Random.Next(Abilities.Length)]);
            return c;
        }

        public bool Tutorial(User user, string name)
        {
            if (!ShowTutorials)
            {
                return true;
            }
            return !user.TutorialsSeen.Add(name);
        }

        // Experience for the next level; level up as often as the exp allows. Returns true on a level up.
        public static long MaxExp(int level)
        {
            return level * 100L;
        }

        public static bool AddExp(User user, long exp)
        {
            bool levelUp = false;
            user.Exp += exp;
            while (user.Exp >= MaxExp(user.Level))
            {
                user.Exp -= MaxExp(user.Level);
                user.Level++;
                levelUp = true;
            }
            return levelUp;
        }

        // Vitamins regained since the last count (one per VitaminSeconds, up to the max).
        public static void Recharge(User user)
        {
            long now = Now();
            if (user.Vitamin >= VitaminMax)
            {
                user.VitaminSince = now;
                return;
            }
            long gained = (now - user.VitaminSince) / (VitaminSeconds * 1000L);
            if (gained > 0)
            {
                user.Vitamin = (int)Math.Min(VitaminMax, user.Vitamin + gained);
                user.VitaminSince += gained * VitaminSeconds * 1000L;
            }
        }

        // Seconds elapsed in the current recharge period (RES_VitaminCheck.vitaminRemainTime, as MasterAgent uses it).
        public static long VitaminElapsed(User user)
        {
            Recharge(user);
            return user.Vitamin >= VitaminMax ? 0 : (Now() - user.VitaminSince) / 1000L;
        }

        public static bool Spend(User user, int vitamin)
        {
            Recharge(user);
            if (user.Vitamin < vitamin)
            {
                return false;
            }
            if (user.Vitamin >= VitaminMax)
            {
                user.VitaminSince = Now();
            }
            user.Vitamin -= vitamin;
            return true;
        }

        public static void Reward(User user, string type, long value)
        {
            switch (type)
            {
                case "Gem":
                case "G":
                    user.Gem += value;
                    break;
                case "Gold":
                case "M":
                    user.Gold += value;
                    break;
                case "Vitamin":
                case "V":
                    user.Vitamin += (int)value;
                    break;
                case "QuizPoint":
                    user.QuizPoint += value;
                    break;
            }
        }

        // UserCharacter as the client reads it: the equipped idol, or the default "male"/"female" one.
        public JObject CharacterJson(User user)
        {
            Character c = user.Equipped();
            if (c == null)
            {
                return JObject.FromObject(new { characterId = 0, characterName = string.IsNullOrEmpty(user.Gender) || user.Gender == "0" ? "male" : user.Gender, characterLevel = 1, characterExp = 0, characterExpMax = 100, abilityList = new JArray() });
            }
            return c.Json();
        }

        public class User
        {
            public long Id;
            public string Token;
            public string SocialId;
            public string Nickname;
            public string Gender;
            public string Language = "Tagalog";
            public bool IsFX = true;
            public bool IsBGM = true;
            public bool IsPush = true;
            public bool IsInvite = true;
            public bool IsBot;
            public bool IsOnline;
            public string DeviceId;
            public long LastLogin;

            public int Level = 1;
            public long Exp;
            public long Gold = 1000;
            public long Gem = 50;
            public long QuizPoint = 100;
            public int Vitamin = VitaminMax;
            public long VitaminSince = Now();

            public List<Character> Characters = new List<Character>();
            public string Equip = "";
            public int CharacterSlotMax = 20;
            public long LastFreeDraw;

            public HashSet<long> Friends = new HashSet<long>();
            public HashSet<long> RequestsSent = new HashSet<long>();
            public Dictionary<long, long> GiftSentAt = new Dictionary<long, long>();
            public int FriendRemoveCount;
            public List<Note> Notes = new List<Note>();
            public List<Note> SentNotes = new List<Note>();
            public List<Note> SystemNotes = new List<Note>();
            public List<Gift> Gifts = new List<Gift>();
            public HashSet<int> QuestsRewarded = new HashSet<int>();
            public HashSet<int> AchievementsRewarded = new HashSet<int>();
            public Dictionary<long, int> FreeRewardsTaken = new Dictionary<long, int>();
            public HashSet<string> TutorialsSeen = new HashSet<string>();
            public HashSet<string> FacebookInvited = new HashSet<string>();
            public HashSet<int> StageAdsTaken = new HashSet<int>();
            public bool ReviewDone;

            public Dictionary<string, Stage> Stages = new Dictionary<string, Stage>();
            public int LastChapter = 1;
            public int LastStage = 1;
            public bool SingleItem;
            public int RetryAdCount = 5;
            public int WeeklyCount = 5;
            public int EventCount = 5;
            public int WeeklyBest = -1;
            public float WeeklyBestTime;
            public int EventBest = -1;
            public float EventBestTime;
            public Dictionary<string, JObject> ClosedRanks = new Dictionary<string, JObject>();    // "Weekly"/"Event": my rank in the closed period
            public Session Play = new Session();

            public int VsTotal;
            public int VsWin;
            public int VsDraw;
            public int BingoTotal;
            public int BingoWin;
            public int BingoDraw;
            public long[] CategoryCounts = new long[Quizzes.Categories.Length];
            public int SingleClears;
            public int QuizSuggested;
            public int QuizEvaluated;
            public HashSet<long> Evaluated = new HashSet<long>();

            public Connection Api;                      // the API websocket, when open
            public Connection Noticed;                  // the API websocket the server's notice went on

            public string Grade
            {
                get { return Grades[Math.Min(Grades.Length - 1, (Level - 1) / 10)]; }
            }

            public int IconCount
            {
                get { return (Level - 1) % 10 / 2 + 1; }
            }

            public bool Online
            {
                get { return Api != null || IsOnline; }
            }

            public Character Equipped()
            {
                return Characters.FirstOrDefault(c => c.Id.ToString() == Equip);
            }

            public Stage StageOf(int chapter, int stage)
            {
                string key = chapter + "-" + stage;
                Stage s;
                if (!Stages.TryGetValue(key, out s))
                {
                    s = new Stage();
                    Stages[key] = s;
                }
                return s;
            }
        }

        // one quiz run (single stage, weekly ranking, event, run-away turn): the quizzes served and the points so far
        public class Session
        {
            public string Mode;
            public int Chapter;
            public int Stage;
            public List<long> Served = new List<long>();
            public long Points;
            public int Right;
            public long Started = Now();
        }

        public class Stage
        {
            public int Stars;
            public long Score;
            public float UsedTime;
            public int Plays;
        }

        public class Character
        {
            public long Id;
            public string Name;
            public int Level = 1;
            public int Exp;
            public long GetDate;
            public List<string> Abilities = new List<string>();

            public JObject Json()
            {
                return JObject.FromObject(new
                {
                    characterId = Id,
                    characterTier = "Normal",
                    characterName = Name,
                    characterLevel = Level,
                    characterExp = Exp,
                    characterExpMax = Level * 100,
                    levelupExp = 50,
                    levelupPrice = Level * 100,
                    sellPrice = Level * 50,
                    getDate = GetDate,
                    abilityList = Abilities.Select(a => new { ability = a, abilityValue = Level * 2, addValue = Level, nextAddValue = Level + 1, valueStep = 1.0f })
                });
            }
        }

        public class Note
        {
            public long Id;
            public long From;
            public long To;
            public string Title;
            public string Content;
            public long Date;
        }

        public class Gift
        {
            public long Id;
            public string Type;
            public string Title;
            public string RewardType;
            public int RewardValue;
            public long Date;
        }

        public class Suggestion
        {
            public long UserId;
            public string Category;
            public string Locale;
            public string Quiz;
            public List<string> Examples;
        }

        public class RunAwayRoom
        {
            public string RoomId;
            public long[] Players = new long[2];
            public int[] Steps = new int[2];
            public int Turn;                           // index in Players whose turn it is
            public long Winner;
            public bool Rewarded;
            public long EndDate;
            public List<long> Served = new List<long>();
            public List<JObject> StepList = new List<JObject>();

            public int IndexOf(long userId)
            {
                return Players[0] == userId ? 0 : 1;
            }
        }
    }
}
