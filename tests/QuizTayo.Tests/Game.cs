// The game as the Player joins it (its scenes and typed touches), against the server stand-in on a loopback port.
using System;
using System.IO;
using I2.Loc;
using QuizServer;
using QuizTayo.Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuizTayo.Tests
{
    /// <summary>
    /// Tests swap process-wide things (Console.Out, the QUIZTAYO_SERVER variable, Host, the scene
    /// manager), so test parallelization is off for the assembly and only one Game may be live at a
    /// time.
    /// </summary>
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// Scenes are registered once per process; each later Game reuses them.
        /// </summary>
        static bool registered;

        public readonly QuizServerHost Server;
        public readonly State State;
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;

        // A first start: a fresh server and a fresh PlayerPrefs folder, the Login scene loaded.
        public Game(string dataPath = null)
        {
            // Port 0 lets the system pick a free loopback port; Server.Url carries the port it
            // got.
            Server = QuizServerHost.Start(0);
            State = Server.State;
            // Set before the Login scene loads, so the game started below sees this server's
            // address.
            Environment.SetEnvironmentVariable("QUIZTAYO_SERVER", Server.Url);
            Host.Reset();
            Host.PersistentDataPath = dataPath ?? Directory.CreateTempSubdirectory("quiztayo").FullName;
            if (!registered)
            {
                Scenes.Register();
                registered = true;
            }
            // Captured only after setup, so Output() holds what the game printed; Dispose puts the
            // saved console back.
            Console.SetOut(output);
            SceneManager.LoadScene("Login");
        }

        // The program ends (its PlayerPrefs saved) and starts again against the same server.
        public void Restart()
        {
            // Saved before Host.Reset, so the next start reads what this one stored (the sign-in
            // token among it) from the same PersistentDataPath.
            PlayerPrefs.Save();
            MasterAgent.Instance.ApiSocketClose();      // its connection ends with it
            Host.Reset();
            SceneManager.LoadScene("Login");
        }

        public string Scene
        {
            get { return SceneManager.GetActiveScene().name; }
        }

        // What the console showed since the last call (the log lines and `screen`).
        public string Output()
        {
            string text = output.ToString();
            // Cleared on every read, so each call returns only text printed since the one before.
            output.GetStringBuilder().Clear();
            return text;
        }

        public void Call(string component, string method, params string[] args)
        {
            Touches.Call(component, method, args);
        }

        public void Click(string name)
        {
            Touches.Click(name);
        }

        public void Type(string field, string text)
        {
            Touches.Type(field, text);
        }

        public void Back()
        {
            Touches.Back();
        }

        public void Pause(float seconds)
        {
            Touches.Pause(seconds);
        }

        public void Wait(float seconds)
        {
            Host.RunFor(seconds);
        }

        // Frames until done() holds; fails the test after the given seconds.
        public void Until(Func<bool> done, float seconds, string what)
        {
            // RunUntil gives false when the seconds run out; the failure then carries the whole
            // screen for diagnosis.
            if (!Host.RunUntil(done, seconds))
            {
                Assert.Fail("waited " + seconds + " s for " + what + "\n" + Screen());
            }
        }

        // The Player's `screen`: the scene, the open popups and every active Text.
        public string Screen()
        {
            // Touches.Screen writes to the captured console; Output returns it and also drops
            // anything printed before.
            Touches.Screen();
            return Output();
        }

        // Back to the Lobby's home screen with no popup open (after a sign-in again, where a test ended at Login).
        public void Home(float seconds)
        {
            Until(() => Scene == "Lobby", seconds, "the Lobby");
            Call("PopupManager", "HomeButtonClick");
            Wait(1);
            Output();
        }

        // The first start as a guest: the gender pick, then the Lobby.
        public void SignInAsGuest(int gender = 1)
        {
            Wait(0.5f);
            Until(() => Active("ButtonsPanel"), 30, "the sign-in buttons");
            Call("LoginManager", "StartButtonClick");
            Until(() => Active("GuestPanel"), 20, "the gender panel");
            Call("LoginManager", "GenderSelect", gender.ToString());
            Call("LoginManager", "NickOkButtonClick");
            Until(() => Scene == "Lobby", 30, "the Lobby");
            Wait(1);
        }

        // The top popup's text, or its name ("" if none).
        public static string TopText()
        {
            if (MasterAgent.Instance.PopupStack.Count == 0)
            {
                return "";
            }
            CustomPopup popup = MasterAgent.Instance.PopupStack.Peek().GetComponent<CustomPopup>();
            // A popup without a CustomPopup is known by its object name instead.
            return popup != null ? popup.CustomText.text : MasterAgent.Instance.PopupStack.Peek().name;
        }

        // A button of the top popup (other popups' buttons share its names).
        public static void ClickOnTop(string button)
        {
            // Throws when no popup is open or the top one has no child of that name.
            MasterAgent.Instance.PopupStack.Peek().transform.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        }

        // Leaves a 1vs1 or bingo game under way (the game asks first).
        public void LeaveGame(string roomManager)
        {
            Call(roomManager, "LobbyButtonWithPopup", "Out_Button");
            Until(() => TopText() == ScriptLocalization.Get("room.out"), 5, "the leave question");
            ClickOnTop("OkButton");
            Until(() => Scene == "Lobby", 15, "the Lobby");
            Wait(1);
        }

        public static bool Active(string name)
        {
            GameObject obj = GameObject.Find(name);
            return obj != null && obj.activeInHierarchy;
        }

        public void Dispose()
        {
            // The Host is reset before the server goes, so no frame runs against a closed server.
            Host.Reset();
            Console.SetOut(console);
            Server.Dispose();
        }
    }

    // One guest signed in once, shared by the tests of a class; each test starts from where the last one left the game.
    public sealed class SignedInGame : IDisposable
    {
        public readonly Game Game = new Game();

        public SignedInGame()
        {
            Game.SignInAsGuest();
        }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
