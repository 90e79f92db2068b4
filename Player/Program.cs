// The start: stands in for the Unity player. It registers the scenes, loads "Login", runs the frame loop
// and plays the touches typed on standard input (one a line, see the README).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QuizTayo.Player
{
    /// <summary>
    /// Drives the app without an engine: a background thread queues standard input, and the main
    /// thread takes at most one line per frame, steps the Host, and paces frames to about 60 per
    /// second.
    /// </summary>
    public static class Program
    {
        const double FrameSeconds = 1.0 / 60.0;
        const double LingerSeconds = 3.0;    // frames run after standard input ends

        /// <summary>
        /// Shared between threads: ReadInput enqueues and the main loop dequeues, so a concurrent
        /// queue is used; the volatile flags below are written by other threads and read by the
        /// loop.
        /// </summary>
        static readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
        static volatile bool inputEnded = false;
        static volatile bool interrupted = false;

        public static int Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("QUIZTAYO_DATA");
            if (string.IsNullOrEmpty(data))
            {
                data = Path.Combine(Directory.GetCurrentDirectory(), ".quiztayo");
            }
            Directory.CreateDirectory(data);
            // Set before any scene registers or loads, so every scene sees the data folder, which
            // was created just above.
            Host.PersistentDataPath = data;

            Scenes.Register();
            SceneManager.LoadScene("Login");

            Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e)
            {
                // Cancelling Ctrl+C keeps the process alive, so the loop ends normally and
                // PlayerPrefs.Save below still runs.
                e.Cancel = true;
                interrupted = true;
            };
            Thread reader = new Thread(ReadInput);
            // As a background thread, a ReadLine still blocked on input does not keep the process
            // alive once Main returns.
            reader.IsBackground = true;
            reader.Start();

            Stopwatch clock = Stopwatch.StartNew();
            double waitUntil = 0;      // a running `wait`: no touches before then
            double idleSince = -1;     // when the input ended and nothing was left to do
            while (!Host.QuitRequested && !interrupted)
            {
                double frameStart = clock.Elapsed.TotalSeconds;
                string line;
                // Only one line runs per frame; during a wait, lines stay queued but frames keep
                // stepping.
                if (frameStart >= waitUntil && Lines.TryDequeue(out line))
                {
                    if (!Run(line, frameStart, ref waitUntil))
                    {
                        break;
                    }
                }
                else if (inputEnded && Lines.IsEmpty && frameStart >= waitUntil)
                {
                    // The linger clock starts once, at the first frame where input has ended, the
                    // queue is empty and no wait runs. For example, if it starts at 10.0 s, the
                    // loop breaks on the first frame at or after 13.0 s.
                    if (idleSince < 0)
                    {
                        idleSince = frameStart;
                    }
                    else if (frameStart - idleSince >= LingerSeconds)
                    {
                        break;
                    }
                }

                try
                {
                    // An exception in a frame is printed and the loop goes on to the next frame.
                    Host.Step();
                }
                catch (Exception e)
                {
                    Console.WriteLine("! frame: " + e);
                }

                // The sleep covers what is left of the frame. For example, a step of 5 ms leaves
                // about 11.7 ms of sleep; a step longer than a frame gets no sleep.
                double rest = FrameSeconds - (clock.Elapsed.TotalSeconds - frameStart);
                if (rest > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(rest));
                }
            }
            // As the Unity player does on quitting: PlayerPrefs reach the disk (the code never calls Save).
            PlayerPrefs.Save();
            return 0;
        }

        static void ReadInput()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                Lines.Enqueue(line);
            }
            // This is set only after the last line is enqueued, so the loop cannot see input as
            // ended while lines are still arriving.
            inputEnded = true;
        }

        // Runs one typed line; false on `quit`.
        static bool Run(string line, double now, ref double waitUntil)
        {
            // A trimmed line that is not blank yields at least one word, so words[0] below exists.
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            Console.WriteLine("> " + line);
            string[] words = Split(line);
            try
            {
                switch (words[0])
                {
                    case "call":
                        // words[3..] holds the words after the first three and may be empty.
                        Touches.Call(words[1], words[2], words[3..]);
                        break;
                    case "click":
                        Touches.Click(words[1]);
                        break;
                    case "type":
                        // Rest keeps the raw text, with its quotes and inner spacing, rather than
                        // the split words.
                        Touches.Type(words[1], Rest(line, 2));
                        break;
                    case "enter":
                        Touches.Enter(words[1], Rest(line, 2));
                        break;
                    case "back":
                        Touches.Back();
                        break;
                    case "pause":
                        // InvariantCulture makes "0.5" parse the same way under any locale.
                        Touches.Pause(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                        break;
                    case "wait":
                        // The wait counts from this frame's start. For example, at now = 2.0,
                        // "wait 1.5" holds every later line until 3.5.
                        waitUntil = now + double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "screen":
                        Touches.Screen();
                        break;
                    case "quit":
                        return false;
                    default:
                        Console.WriteLine("! unknown touch: " + words[0]);
                        break;
                }
            }
            catch (IndexOutOfRangeException)
            {
                Console.WriteLine("! too few words: " + line);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.GetType().Name + ": " + e.Message);
                // ArgumentException and its subclasses print only their message, with no stack
                // trace.
                if (e.StackTrace != null && !(e is ArgumentException))
                {
                    Console.WriteLine(e.StackTrace);
                }
            }
            return true;
        }

        // Words split at spaces; "double quotes" keep spaces in one word.
        static string[] Split(string line)
        {
            // A quote toggles the quoted state and is dropped from the word. A bare "" still
            // yields an empty word, because any is set. For example, type f "a b" gives type, f
            // and a b. An unclosed quote runs on to the end of the line.
            System.Collections.Generic.List<string> words = new System.Collections.Generic.List<string>();
            System.Text.StringBuilder word = new System.Text.StringBuilder();
            bool quoted = false;
            bool any = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (c == ' ' && !quoted)
                {
                    if (any)
                    {
                        words.Add(word.ToString());
                    }
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any)
            {
                words.Add(word.ToString());
            }
            return words.ToArray();
        }

        // The line after its first `count` words, as typed.
        static string Rest(string line, int count)
        {
            // Words are skipped with the same quote rule as Split, and at + 1 then passes one
            // separator. For example, enter f "a b" with count 2 gives "a b" with its quotes; a
            // line with too few words gives "".
            int at = 0;
            for (int i = 0; i < count; i++)
            {
                while (at < line.Length && line[at] == ' ')
                {
                    at++;
                }
                bool quoted = false;
                while (at < line.Length && (quoted || line[at] != ' '))
                {
                    if (line[at] == '"')
                    {
                        quoted = !quoted;
                    }
                    at++;
                }
            }
            return line.Substring(Math.Min(at + 1, line.Length));
        }
    }
}
