// Stand-in for the QuizTayo game server (the real one is not available here): the command line start.
using System;

namespace QuizServer
{
    public static class Program
    {
        // Port: the first argument, else QUIZSERVER_PORT, else the port of QUIZTAYO_SERVER, else 5080.
        // QUIZSERVER_VERBOSE=1 logs every request and frame; QUIZSERVER_TUTORIALS=1 makes each tutorial show once.
        // QUIZSERVER_MAINTENANCE=<end date> answers 503 until then, QUIZSERVER_UPDATE=1 answers 426, QUIZSERVER_NOTICE=<text>
        // is pushed to each signed-in user; QUIZSERVER_BOT_DELAY, QUIZSERVER_RANKING_PERIOD, QUIZSERVER_RUNAWAY_DELAY: seconds.
        public static void Main(string[] args)
        {
            int port = 5080;
            string server = Environment.GetEnvironmentVariable("QUIZTAYO_SERVER");
            if (args.Length > 0)
            {
                port = int.Parse(args[0]);
            }
            else if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("QUIZSERVER_PORT")))
            {
                port = int.Parse(Environment.GetEnvironmentVariable("QUIZSERVER_PORT"));
            }
            else if (!string.IsNullOrEmpty(server))
            {
                port = new Uri(server).Port;
            }
            State state = new State();
            state.Verbose = Environment.GetEnvironmentVariable("QUIZSERVER_VERBOSE") == "1";
            state.ShowTutorials = Environment.GetEnvironmentVariable("QUIZSERVER_TUTORIALS") == "1";
            state.MaintenanceEnd = Environment.GetEnvironmentVariable("QUIZSERVER_MAINTENANCE");
            state.UpdateRequired = Environment.GetEnvironmentVariable("QUIZSERVER_UPDATE") == "1";
            state.Notice = Environment.GetEnvironmentVariable("QUIZSERVER_NOTICE");
            GameRoom.BotMatchDelay = Seconds("QUIZSERVER_BOT_DELAY", GameRoom.BotMatchDelay);
            state.RankingPeriod = Seconds("QUIZSERVER_RANKING_PERIOD", state.RankingPeriod);
            state.RunAwayDelay = Seconds("QUIZSERVER_RUNAWAY_DELAY", state.RunAwayDelay);
            state.Host = "127.0.0.1:" + port;
            Console.WriteLine("QuizServer listening on http://127.0.0.1:" + port);
            QuizServerHost.Build("http://127.0.0.1:" + port, state).Run();
        }

        // A number of seconds from the environment variable, else the default.
        private static double Seconds(string name, double seconds)
        {
            double value;
            return double.TryParse(Environment.GetEnvironmentVariable(name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : seconds;
        }
    }
}
