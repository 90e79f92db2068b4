// The scenes' root objects, as the Unity player would load them from the (missing) scene files.
// Only what the code finds by name, by path or by FindObjectOfType; the scripts' fields are wired by the engine stand-in's placeholders.
using UnityEngine;
using UnityEngine.UI;

namespace QuizTayo.Player
{
    public static class Scenes
    {
        // Every clip name src passes to PlayAudio, PlaySound or SoundLength (SoundLength throws on a missing one).
        static readonly string[] ClipNames =
        {
            "1", "2", "3", "Osound", "Xsound", "bingo", "button", "characterGet", "characterLevelUp", "character_bgm",
            "cloudMove", "curtainOpen", "enterRoom", "enterUser", "findUser", "gameResult", "gameResultFail",
            "gameResultLose", "gameResultSuccess", "gameResultWin", "gameRoom_bgm", "gameSet_Pow", "hurryUp",
            "invitePop", "levelUp", "lobby_bgm", "lose", "outRoom", "popup", "rewardGet", "serverNotice", "slate",
            "take", "timeOut", "warningPopup", "win", "yesnoClick"
        };

        public static void Register()
        {
            Host.RegisterScene("Login", Login);
            Host.RegisterScene("Lobby", Lobby);
            Host.RegisterScene("SingleGame", SingleGame);
            Host.RegisterScene("1vs1Game", OneVsOneGame);
            Host.RegisterScene("MultiBingoGame", MultiBingoGame);
            Host.RegisterScene("RankingGame", RankingGame);
            Host.RegisterScene("EventGame", EventGame);
            Host.RegisterScene("RunAwayGame", RunAwayGame);
            Host.RegisterScene("EvaluateQuiz", EvaluateQuiz);
        }

        // LoginManager is found by name (MasterAgent, ApiWebSocketAgent); AudioSetterUnit fills the clip dictionary.
        static void Login()
        {
            GameObject manager = new GameObject("LoginManager");
            LoginManager login = manager.AddComponent<LoginManager>();
            manager.AddComponent<PopupManager>();
            // Wired by hand: the loading bar counts to 100 ("%", and FixedUpdate waits for > 19 and >= 100),
            // but a blank Slider stops at 1 and nothing in the code sets its maxValue, so the Lobby would never open.
            GameObject bar = new GameObject("LoadingSlider");
            bar.transform.SetParent(manager.transform);
            login.LoadingSlider = bar.AddComponent<Slider>();
            login.LoadingSlider.maxValue = 100f;
            AudioSetterUnit audio = manager.AddComponent<AudioSetterUnit>();
            // Its entries are plain serializable classes, not engine objects, so the placeholders do not fill them.
            audio.audioClips = new AudioSetterUnit.AudioClipEntry[ClipNames.Length];
            for (int i = 0; i < ClipNames.Length; i++)
            {
                AudioClip clip = new AudioClip();
                clip.name = ClipNames[i];
                audio.audioClips[i] = new AudioSetterUnit.AudioClipEntry();
                audio.audioClips[i].audioName = ClipNames[i];
                audio.audioClips[i].audioClip = clip;
            }
            Roots("Canvas", "UI");
        }

        // LobbyManager is found by name; "Popups"/"Top"/"Quest_Popup" by path (QuestAlarm).
        static void Lobby()
        {
            new GameObject("LobbyManager").AddComponent<LobbyManager>();
            new GameObject("LobbyActionManager").AddComponent<LobbyActionManager>();
            new GameObject("PopupManager").AddComponent<PopupManager>();
            new GameObject("TutorialManager").AddComponent<TutorialManager>();
            Roots("Canvas", "UI", "View");

            GameObject popups = new GameObject("Popups");
            GameObject top = new GameObject("Top");
            top.transform.SetParent(popups.transform);
            GameObject quest = new GameObject("Quest_Popup");
            quest.transform.SetParent(top.transform);
            quest.AddComponent<QuestPopup>();
            quest.SetActive(false);
        }

        static void SingleGame()
        {
            Room<SingleRoomManager, SingleGameAgent>();
        }

        static void OneVsOneGame()
        {
            Room<OneVsOneRoomManager, OneVsOneGameAgent>();
        }

        static void MultiBingoGame()
        {
            Room<MultiBingoRoomManager, MultiBingoGameAgent>();
        }

        static void RankingGame()
        {
            Room<RankingRoomManager, RankingGameAgent>();
        }

        static void EventGame()
        {
            Room<EventRoomManager, EventGameAgent>();
        }

        // RunAwayRoomManager is found by the name "RoomManager" (MasterAgent); popups go under "View".
        static void RunAwayGame()
        {
            Room<RunAwayRoomManager, RunAwayGameAgent>();
            Roots("View");
        }

        static void EvaluateQuiz()
        {
            Room<EvaluateRoomManager, EvaluateGameAgent>();
        }

        // A game scene: its room manager, its game agent (found by FindObjectOfType), the popup manager and the "Canvas"/"UI" roots.
        static void Room<TRoom, TAgent>() where TRoom : MonoBehaviour where TAgent : MonoBehaviour
        {
            new GameObject("RoomManager").AddComponent<TRoom>();
            new GameObject("GameAgent").AddComponent<TAgent>();
            new GameObject("PopupManager").AddComponent<PopupManager>();
            Roots("Canvas", "UI");
        }

        static void Roots(params string[] names)
        {
            foreach (string name in names)
            {
                new GameObject(name);
            }
        }
    }
}
