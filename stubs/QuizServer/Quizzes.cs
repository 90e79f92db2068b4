// Stand-in for the QuizTayo game server: the small quiz file it ships (quizzes.json) and the quizList payload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace QuizServer
{
    public static class Quizzes
    {
        public class Quiz
        {
            public long quizId;
            public string category;
            public string quiz;
            public List<string> examples;
            public int answer;
        }

        public static readonly string[] Categories = { "EDU", "ENT", "GNK", "SOC", "SPO" };

        public static readonly List<Quiz> All = Load();

        private static List<Quiz> Load()
        {
            using (Stream stream = typeof(Quizzes).Assembly.GetManifestResourceStream("quizzes.json"))
            using (StreamReader reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<List<Quiz>>(reader.ReadToEnd());
            }
        }

        public static Quiz Find(long quizId)
        {
            return All.FirstOrDefault(q => q.quizId == quizId);
        }

        public static bool IsRight(long quizId, int answer)
        {
            Quiz quiz = Find(quizId);
            return quiz != null && quiz.answer == answer;
        }

        // A quiz not in `served` (of the category if given; "RANDOM" or null = any); starts over when all were served.
        public static Quiz Pick(Random random, ICollection<long> served, string category = null)
        {
            List<Quiz> pool = All.Where(q => category == null || category == "RANDOM" || q.category == category).ToList();
            if (pool.Count == 0)
            {
                pool = All;
            }
            List<Quiz> fresh = pool.Where(q => served == null || !served.Contains(q.quizId)).ToList();
            if (fresh.Count == 0)
            {
                fresh = pool;
            }
            Quiz quiz = fresh[random.Next(fresh.Count)];
            if (served != null)
            {
                served.Add(quiz.quizId);
            }
            return quiz;
        }

        // QuizInfo {quizId, quizGroupId, quiz, exampleList ["N||text"], category}
        public static JObject Info(Quiz quiz)
        {
            return JObject.FromObject(new
            {
                quizId = quiz.quizId,
                quizGroupId = quiz.quizId,
                quiz = quiz.quiz,
                exampleList = quiz.examples.Select((text, i) => (i + 1) + "||" + text).ToList(),
                category = quiz.category
            });
        }

        // Dictionary<string, QuizInfo> with exactly one entry.
        public static JObject List(Quiz quiz)
        {
            return new JObject { [quiz.quizId.ToString()] = Info(quiz) };
        }
    }
}
