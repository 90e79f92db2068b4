// The scenes' root objects, as the Unity player would load them from the (missing) scene files.
// Only what the code finds by name, by path or by FindObjectOfType; the scripts' fields are wired by the engine stand-in's placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace QuizTayo.Player
{
    /// <summary>
    /// Builds each scene's roots by hand. Many wirings are posted through Host.Post because the
    /// placeholders' fields exist only once all roots do.
    /// </summary>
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
            // These names must match the strings given to SceneManager.LoadScene; Program loads
            // "Login" first.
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
                // The entry's audioName and the clip's name come from the same list, so a lookup
                // by either finds it.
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
            LobbyManager lobby = new GameObject("LobbyManager").AddComponent<LobbyManager>();
            LobbyActionManager action = new GameObject("LobbyActionManager").AddComponent<LobbyActionManager>();
            new GameObject("PopupManager").AddComponent<PopupManager>();
            TutorialManager tutorials = new GameObject("TutorialManager").AddComponent<TutorialManager>();
            SingleList(action);
            // Every later GameObject.Find("Canvas") in this scene depends on these roots existing,
            // so this call must come before them.
            Roots("Canvas", "UI", "View");
            QuizLab(action);
            CharacterList(lobby);
            RunAwayLobby(lobby);
            LobbyShell();
            SocialPopups(lobby);
            SettingPopups();
            // The ranking popup's lists are placeholders, wired only once the scene is built, so
            // this is posted.
            Host.Post(delegate
            {
                // the ranking list's weekly and event lists: their row carries the rank row script
                Row<RankingListPrefab>(action.RankingList_Popup.verticleScroll[0]);
                Row<RankingListPrefab>(action.RankingList_Popup.verticleScroll[1]);
                // my own rank, pinned in each page: a row of its own, open with its page
                action.RankingList_Popup.WeeklyMyRankingPrefab = Child("WeeklyMyRankingPrefab", action.RankingList_Popup.WeeklyPagePanel).AddComponent<RankingListPrefab>();
                action.RankingList_Popup.EventMyRankingPrefab = Child("EventMyRankingPrefab", action.RankingList_Popup.EventPagePanel).AddComponent<RankingListPrefab>();
            });
            Tutorials(tutorials);

            // The path "Popups/Top/Quest_Popup" is looked up as it stands; renaming or reparenting
            // any of the three breaks QuestAlarm.
            GameObject popups = new GameObject("Popups");
            GameObject top = new GameObject("Top");
            top.transform.SetParent(popups.transform);
            GameObject quest = new GameObject("Quest_Popup");
            quest.transform.SetParent(top.transform);
            QuestPopup quests = quest.AddComponent<QuestPopup>();
            quest.SetActive(false);
            // each tab's list lies in its page, and the daily header in the daily page
            Host.Post(delegate
            {
                // ListPanel[0] is the daily list and ListPanel[1] the accrued one.
                quests.ListPanel[0].transform.SetParent(quests.DailyPage.transform);
                quests.ListPanel[1].transform.SetParent(quests.AccruePage.transform);
                foreach (Component part in new Component[] { quests.DailyResetText, quests.DailyColonText, quests.DailyBGImage, quests.DailyProgressImage,
                    quests.DailyProgressSlider, quests.DailyProgressText, quests.DailyRewardButton, quests.DailyRewardImage, quests.TotalRewardText,
                    quests.DailyProgressObject.transform })
                {
                    part.transform.SetParent(quests.DailyPage.transform);
                }
            });
        }

        // The bottom menu's Menu_Popup (opened by the scene's button, no script field holds it) and the server notice ticker's script on its prefab.
        static void LobbyShell()
        {
            GameObject menu = new GameObject("Menu_Popup");
            menu.transform.SetParent(GameObject.Find("Canvas").transform);
            menu.SetActive(false);
            Resources.Load<GameObject>("Prefabs/ServerNotice").GetComponent<NoticePrefab>();   // a placeholder adds what it lacks
        }

        // The run-away lobby popup: LobbyManager holds it as a GameObject, LobbyActionManager (by the placeholder rule) as its script.
        // Its three lists are open parts of it; their rows are copies of active prefabs, kept under a hidden holder.
        static void RunAwayLobby(LobbyManager lobby)
        {
            GameObject popup = new GameObject("RunAwayLobby_Popup");
            popup.transform.SetParent(GameObject.Find("Canvas").transform);
            RunAwayLobbyPopup script = popup.AddComponent<RunAwayLobbyPopup>();
            popup.SetActive(false);
            lobby.RunAwayLobby_Popup = popup;
            GameObject prefabs = new GameObject("RowPrefabs");
            prefabs.transform.SetParent(popup.transform);
            // The holder is hidden while the prefabs stay active themselves, so copies of them
            // come out active.
            prefabs.SetActive(false);
            RunAwayLobbyPrefab rows = RunAwaySection("MyTurnPrefabs", popup);
            rows.NewGame_Prefab = RowPrefab<NewGamePrefab>(prefabs);
            rows.MyTurn_Prefab = RowPrefab<MyTurnPrefab>(prefabs);
            rows.Opponent_Prefab = RowPrefab<OpponentPrefab>(prefabs);
            rows.Result_Prefab = RowPrefab<ResultPrefab>(prefabs);
            script.MyTurnPrefabs = rows;
            script.OpponentPrefabs = RunAwaySection("OpponentPrefabs", popup, rows);
            script.ResultPrefabs = RunAwaySection("ResultPrefabs", popup, rows);
        }

        /// <summary>
        /// Without rows, the list's prefab fields are left as the placeholders fill them.
        /// </summary>
        static RunAwayLobbyPrefab RunAwaySection(string name, GameObject popup, RunAwayLobbyPrefab rows = null)
        {
            GameObject section = new GameObject(name);
            section.transform.SetParent(popup.transform);
            RunAwayLobbyPrefab list = section.AddComponent<RunAwayLobbyPrefab>();
            if (rows != null)
            {
                list.NewGame_Prefab = rows.NewGame_Prefab;
                list.MyTurn_Prefab = rows.MyTurn_Prefab;
                list.Opponent_Prefab = rows.Opponent_Prefab;
                list.Result_Prefab = rows.Result_Prefab;
            }
            return list;
        }

        static T RowPrefab<T>(GameObject holder) where T : MonoBehaviour
        {
            GameObject row = new GameObject(typeof(T).Name);
            row.transform.SetParent(holder.transform);
            return row.AddComponent<T>();
        }

        // The lobby's popups that the scene's buttons open by name and no script field holds, and the rows their lists are made of.
        static void SocialPopups(LobbyManager lobby)
        {
            Transform canvas = GameObject.Find("Canvas").transform;
            MessagePopup message = Popup<MessagePopup>("Message_Popup", canvas);
            GiftPopup gift = Popup<GiftPopup>("Gift_Popup", canvas);
            AchievementPopup achievement = Popup<AchievementPopup>("Achievement_Popup", canvas);
            FreeRewardPopup free = Popup<FreeRewardPopup>("FreeReward_Popup", canvas);
            MessageSendFindPopup send = Popup<MessageSendFindPopup>("MessageSendFind_Popup", canvas);   // opened from the friend, message and profile popups
            GameObject sendButton = new GameObject("SendButton");
            sendButton.transform.SetParent(send.transform);
            Button sendClick = sendButton.AddComponent<Button>();
            send.SendButton = sendButton.AddComponent<ButtonPress>();   // its own: a placeholder would share one ButtonPress among all popups
            send.SendButton.button = sendClick;                         // as its Awake sets it (the popup's OnEnable uses it first)
            Popup<MessageReceivePopup>("MessageReceive_Popup", canvas);     // opened in the message popup's place
            Popup<ProfilePopup>("Profile_Popup", canvas);   // the Lobby's own (PopupManager names it): my avatar opens it, Helper.ProfileShow finds it
            // after the scene is built: the lists are placeholders, wired once all roots exist; each tab's list lies in its page
            Host.Post(delegate
            {
                FriendPopup friend = lobby.Friend_Popup;
                // Each list and its "not list" text are moved into their tab page together.
                Row<FriendPrefab>(friend.verticleScroll[0], friend.FriendPage, friend.FriendNotListText);
                Row<RequestFriendPrefab>(friend.verticleScroll[1], friend.RequestPage, friend.RequestNotListText);
                Row<MessagePrefab>(message.verticleScroll[0], message.ReceivePage, message.ReceiveNotListText);
                Row<MessagePrefab>(message.verticleScroll[1], message.SendPage, message.SendNotListText);
                Row<MessagePrefab>(message.verticleScroll[2], message.SystemPage, message.SystemNotListText);
                Row<GiftPrefab>(gift.verticleScroll);
                gift.ItemInfo_Prefab.gameObject.SetActive(true);   // prefabs: their copies come out active
                gift.RecevieAllPanel.transform.SetParent(gift.RecevieAll_Popup.transform);   // the received-all rows show in their popup
                free.FreeReward_Prefab.gameObject.SetActive(true);
                Row<AchievementPrefab>(achievement.verticleScroll);
            });
        }

        // The menu's settings, tutorial list and GameTayo popups. The settings popup is compared by its name (PopupManager,
        // MasterAgent); its language list's entries show the language names that DropSelect stores and the server keeps.
        static void SettingPopups()
        {
            Transform canvas = GameObject.Find("Canvas").transform;
            SettingPopup setting = Popup<SettingPopup>("Setting_Popup", canvas);
            // its switches: FX, BGM, push, invite, and the PC layout's invite (ButtonClick's index 4)
            Host.Post(delegate
            {
                // Take keeps the first five switches (indexes 0 to 4). Arrays already shorter stay
                // as they are.
                setting.ButtonRect = setting.ButtonRect.Take(5).ToArray();
                setting.ButtonText = setting.ButtonText.Take(5).ToArray();
            });
            setting.LanguageListObject = Child("LanguageListObject", setting.gameObject);
            setting.LanguageListObject.SetActive(false);
            // Index 0 is English and index 1 Tagalog. The text of each entry is what gets stored,
            // so it must stay the plain language name.
            setting.LanguageListTexts = new Text[] { Child("English", setting.LanguageListObject).AddComponent<Text>(), Child("Tagalog", setting.LanguageListObject).AddComponent<Text>() };
            setting.LanguageListTexts[0].text = "English";
            setting.LanguageListTexts[1].text = "Tagalog";
            Popup<TutorialList_Popup>("TutorialList_Popup", canvas);
            Popup<GameTayoPopup>("GameTayo_Popup", canvas);
        }

        // TutorialManager's tutorials carry their scripts (closed until shown).
        static void Tutorials(TutorialManager tutorials)
        {
            Transform parent = tutorials.transform;
            tutorials.Tuto_Message = Popup<Tutorial_Message>("Tuto_Message", parent).gameObject;
            tutorials.Tuto_MultiBingo = Popup<Tutorial_MultiGame>("Tuto_MultiBingo", parent).gameObject;
            tutorials.Tuto_SingleGame = Popup<Tutorial_SingleGame>("Tuto_SingleGame", parent).gameObject;
            tutorials.Tuto_Quest = Popup<Tutorial_Quest>("Tuto_Quest", parent).gameObject;
            tutorials.Tuto_Character = Popup<Tutorial_Character>("Tuto_Character", parent).gameObject;
            tutorials.Tuto_Friend = Popup<Tutorial_Friend>("Tuto_Friend", parent).gameObject;
            tutorials.Tuto_Profile = Popup<Tutorial_Profile>("Tuto_Profile", parent).gameObject;
            tutorials.Tuto_1vs1Game = Popup<Tutorial_1vs1Game>("Tuto_1vs1Game", parent).gameObject;
            tutorials.Tuto_Ranking = Popup<Tutorial_Ranking>("Tuto_Ranking", parent).gameObject;
            tutorials.Tuto_Achievement = Popup<Tutorial_Achievement>("Tuto_Achievement", parent).gameObject;
            tutorials.Tuto_Runaway = Popup<Tutorial_Runaway>("Tuto_Runaway", parent).gameObject;
            // Holds the same eleven objects as the single fields above; a new tutorial needs
            // adding in both places.
            tutorials.TuTorialList = new GameObject[]
            {
                tutorials.Tuto_Message, tutorials.Tuto_MultiBingo, tutorials.Tuto_SingleGame, tutorials.Tuto_Quest, tutorials.Tuto_Character,
                tutorials.Tuto_Friend, tutorials.Tuto_Profile, tutorials.Tuto_1vs1Game, tutorials.Tuto_Ranking, tutorials.Tuto_Achievement, tutorials.Tuto_Runaway
            };
        }

        static T Popup<T>(string name, Transform parent) where T : MonoBehaviour
        {
            GameObject popup = new GameObject(name);
            popup.transform.SetParent(parent);
            T script = popup.AddComponent<T>();
            // The popup is closed only after its script is added, and it starts closed.
            popup.SetActive(false);
            return script;
        }

        // A list's row template carries the row script (an inactive template; Setup activates its copies).
        static void Row<T>(OneP.InfinityScrollView.InfinityScrollView list, GameObject page = null, Text empty = null) where T : MonoBehaviour
        {
            // The template is deactivated before its script is added.
            list.prefab.SetActive(false);
            list.prefab.AddComponent<T>();
            if (page != null)
            {
                list.transform.SetParent(page.transform);
                // Whenever a page is given, `empty` must not be null.
                empty.transform.SetParent(page.transform);
            }
        }

        // The single game's stage map: the Lobby's single button opens it (LobbyActionManager.SinglePopup).
        static void SingleList(LobbyActionManager action)
        {
            GameObject single = new GameObject("SingleList_Popup");
            SingleListPopup map = single.AddComponent<SingleListPopup>();
            single.SetActive(false);
            // Its five chapters of ten stage buttons are open parts of it (placeholders of scripts would start closed).
            map.Chapters = new SingleStagePrefab[5];
            for (int c = 0; c < map.Chapters.Length; c++)
            {
                GameObject chapter = new GameObject("Chapter" + (c + 1));
                chapter.transform.SetParent(single.transform);
                map.Chapters[c] = chapter.AddComponent<SingleStagePrefab>();
                map.Chapters[c].Stage = new SingleStageButton[10];
                for (int s = 0; s < map.Chapters[c].Stage.Length; s++)
                {
                    GameObject stage = new GameObject("Stage" + (c + 1) + "-" + (s + 1));
                    stage.transform.SetParent(chapter.transform);
                    map.Chapters[c].Stage[s] = stage.AddComponent<SingleStageButton>();
                }
            }
            action.SinglePopup = single;
        }

        // The result popup carries its script from the scene's start (its Awake runs at load, before the game hides it).
        static void SingleGame()
        {
            Room<SingleRoomManager, SingleGameAgent>();
            GameObject result = new GameObject("ResultPopup");
            result.transform.SetParent(GameObject.Find("UI").transform);
            result.AddComponent<SingleResultPopup>();
            // The room holds the popup as a GameObject, not as its script.
            GameObject.Find("RoomManager").GetComponent<SingleRoomManager>().ResultPopup = result;
            Digits(2);   // the quiz counter has two digits (see OneVsOneGame)
        }

        // The waiting room's and the game's profiles are open parts of their panels; the chat panel carries the chat popup;
        // the quiz counter has two digits (GameAgent.TakeCountAnimation loops over its flaps beside the digits).
        static void OneVsOneGame()
        {
            Room<OneVsOneRoomManager, OneVsOneGameAgent>();
            OneVsOneRoomManager room = GameObject.Find("RoomManager").GetComponent<OneVsOneRoomManager>();
            // after the scene is built: its fields are placeholders, wired once all roots exist
            Host.Post(delegate
            {
                // Open moves the part under its panel and activates it.
                Open(room.waitRoomProfile.gameObject, room.WaitingRoomPanel);
                Open(room.Profile.gameObject, room.ProfilePanel);
                room.Profile.SignBoard_L.gameObject.SetActive(true);
                room.Profile.SignBoard_R.gameObject.SetActive(true);
                room.waitRoomProfile.FriendPopup.SetActive(false);   // InviteFriendPopup.OpenPopup activates it
                // the category pick's buttons and its two rows of picked categories are named after the categories
                string[] categories = { "EDU", "ENT", "GNK", "SOC", "SPO", "RANDOM" };
                WaitRoomCategory pick = room.waitRoomProfile.WaitRoomCategory;
                for (int i = 0; i < categories.Length; i++)
                {
                    pick.SelectedCategoryList[i].name = categories[i];
                    pick.FriendCategoryList[i].name = categories[i];
                }
                // The room and the agent must share one chat panel object.
                room.ChatPanel = room.ChatPopup.gameObject;
                OneVsOneGameAgent.Instance.ChatPanel = room.ChatPanel;
                Digits(room.TakeCounts, 2);
            });
        }

        static void Open(GameObject part, GameObject panel)
        {
            part.transform.SetParent(panel.transform);
            part.SetActive(true);
        }

        static void Digits(TakeCount counts, int n)
        {
            // Array.Resize with ref replaces each field with a new array. Shrinking drops the tail
            // and growing adds nulls, so all five arrays end up n long.
            System.Array.Resize(ref counts.CountText, n);
            System.Array.Resize(ref counts.ViewObject, n);
            System.Array.Resize(ref counts.ViewText, n);
            System.Array.Resize(ref counts.CoverObject, n);
            System.Array.Resize(ref counts.CoverText, n);
        }

        // The game agent's quiz counter, once the scene's fields are wired.
        static void Digits(int n)
        {
            // The agent is found now, while "GameAgent" exists; its arrays are resized only once
            // they are wired.
            GameAgent agent = GameObject.Find("GameAgent").GetComponent<GameAgent>();
            Host.Post(delegate
            {
                Digits(agent.TakeCounts, n);
            });
        }

        // As the 1vs1 room; the board's nine cells are named after their index 1..9 (the code reads the last character),
        // its bingo lines after the cells they join ("Bingo_123", ...).
        static void MultiBingoGame()
        {
            Room<MultiBingoRoomManager, MultiBingoGameAgent>();
            MultiBingoRoomManager room = GameObject.Find("RoomManager").GetComponent<MultiBingoRoomManager>();
            Host.Post(delegate
            {
                Open(room.waitRoomProfile.gameObject, room.WaitingRoomPanel);
                Open(room.Profile.gameObject, room.ProfilePanel);
                room.waitRoomProfile.FriendPopup.SetActive(false);
                room.ChatPanel = room.ChatPopup.gameObject;
                MultiBingoGameAgent.Instance.ChatPanel = room.ChatPanel;
                // Board takes the field by ref, so the room keeps the resized array.
                Board(ref room.CategoryList, room.BingoLineList);
                Board(ref room.PopupCategoryList, room.PopupBingoLineList);
                // The mini board gets nine cells but is neither renamed nor activated.
                System.Array.Resize(ref room.MiniBingoCategoryList, 9);
                Lines(room.MiniBingoLineList);
                // These copies must follow Board and the Resize above, because both make new
                // arrays; copied earlier, the agent would keep the old ones.
                MultiBingoGameAgent.Instance.CategoryList = room.CategoryList;
                MultiBingoGameAgent.Instance.PopupCategoryList = room.PopupCategoryList;
                MultiBingoGameAgent.Instance.MiniBingoCategoryList = room.MiniBingoCategoryList;
            });
        }

        static void Board(ref CategoryItem[] cells, GameObject[] lines)
        {
            System.Array.Resize(ref cells, 9);
            for (int i = 0; i < cells.Length; i++)
            {
                // Cells are named "Category_1" to "Category_9"; the last character is the index
                // plus one.
                cells[i].gameObject.name = "Category_" + (i + 1);
                cells[i].gameObject.SetActive(true);
                System.Array.Resize(ref cells[i].ImageList, 9);   // the nine stars that run round a cell of a bingo line (StarEffectStartPos)
            }
            Lines(lines);
        }

        static void Lines(GameObject[] lines)
        {
            // Cells are numbered row by row (123 / 456 / 789): three rows, three columns and two
            // diagonals. `lines` needs at least eight entries.
            string[] names = { "123", "456", "789", "147", "258", "369", "159", "357" };
            for (int i = 0; i < names.Length; i++)
            {
                lines[i].name = "Bingo_" + names[i];
            }
        }

        // The quiz counter has three digits here (see OneVsOneGame).
        static void RankingGame()
        {
            Room<RankingRoomManager, RankingGameAgent>();
            Digits(3);
        }

        static void EventGame()
        {
            Room<EventRoomManager, EventGameAgent>();
            Digits(3);
        }

        // RunAwayRoomManager is found by the name "RoomManager" (MasterAgent); popups go under "View"; the quiz counter has two digits.
        static void RunAwayGame()
        {
            Room<RunAwayRoomManager, RunAwayGameAgent>();
            Roots("View");
            Digits(2);
            // the character's mover is an open part of the board (a placeholder of a script would start closed)
            RunAwayRoomManager room = GameObject.Find("RoomManager").GetComponent<RunAwayRoomManager>();
            Host.Post(delegate
            {
                room.RunAwayCharacter_Move.gameObject.SetActive(true);
            });
        }

        // The room holds its report popup as a GameObject: the popup carries its script.
        static void EvaluateQuiz()
        {
            Room<EvaluateRoomManager, EvaluateGameAgent>();
            GameObject report = new GameObject("ReportQuiz_Popup");
            // "UI" exists only because Room created it just above.
            report.transform.SetParent(GameObject.Find("UI").transform);
            report.AddComponent<ReportQuizPopup>();
            report.SetActive(false);
            GameObject.Find("RoomManager").GetComponent<EvaluateRoomManager>().ReportQuizPopup = report;
            Digits(5);   // five digits here (GameAgent.TakeCountAnimation)
        }

        // The Quiz Lab popup (LobbyActionManager holds it as a GameObject, so it carries its script here), its category
        // buttons (the scene passes the button itself, named EDU, ENT, ...) and the quiz and answer fields, whose end of
        // edit the scene hands to OnEndEdit with the field's object.
        static void QuizLab(LobbyActionManager action)
        {
            QuizLabPopup lab = Popup<QuizLabPopup>("QuizLab_Popup", GameObject.Find("Canvas").transform);
            action.QuizLabPopup = lab.gameObject;
            action.QuizLabNoticePopup = Child("QuizLabNotice_Popup", GameObject.Find("Canvas"));   // PopupManager.PopupOpen knows it by this name
            action.QuizLabNoticePopup.SetActive(false);
            lab.SuggestCategoryPanel = Child("SuggestCategoryPanel", lab.gameObject);
            lab.EvaluateCategoryPanel = Child("EvaluateCategoryPanel", lab.gameObject);
            lab.SuggestQuizPanel = Child("SuggestQuizPanel", lab.gameObject);
            string[] categories = { "EDU", "ENT", "GNK", "SOC", "SPO" };
            lab.SuggestCategoryList = new QuizLabPopup.QuizLabCategory[categories.Length];
            lab.EvaluateCategoryList = new QuizLabPopup.QuizLabCategory[categories.Length];
            // The evaluable entry shares the evaluate entry's category object and differs only in
            // its count text.
            lab.EvaluableCategoryList = new QuizLabPopup.QuizLabCategory[categories.Length];
            for (int i = 0; i < categories.Length; i++)
            {
                GameObject suggest = Child(categories[i], lab.SuggestCategoryPanel);
                lab.SuggestCategoryList[i] = new QuizLabPopup.QuizLabCategory { category = suggest, count = Child("Count", suggest).AddComponent<Text>() };
                GameObject evaluate = Child(categories[i], lab.EvaluateCategoryPanel);
                lab.EvaluateCategoryList[i] = new QuizLabPopup.QuizLabCategory { category = evaluate, count = Child("Count", evaluate).AddComponent<Text>() };
                lab.EvaluableCategoryList[i] = new QuizLabPopup.QuizLabCategory { category = evaluate, count = Child("Evaluable", evaluate).AddComponent<Text>() };
            }
            lab.QuizInputField = LabField("Input_Quiz", lab);
            lab.AnswerInputFieldList = new InputField[4];
            for (int i = 0; i < 4; i++)
            {
                // The answer fields are named "Input_Answer_1" to "Input_Answer_4".
                lab.AnswerInputFieldList[i] = LabField("Input_Answer_" + (i + 1), lab);
            }
        }

        // The character popup's list: its row carries CharacterListItem with the row's four characters (Reload fills four).
        static void CharacterList(LobbyManager lobby)
        {
            lobby.Character_Popup = Popup<CharacterPopup>("Character_Popup", GameObject.Find("Canvas").transform);
            lobby.Character_Popup.verticleScroll = Child("verticleScroll", lobby.Character_Popup.gameObject).AddComponent<OneP.InfinityScrollView.InfinityScrollView>();
            GameObject row = Child("CharacterRow", lobby.Character_Popup.verticleScroll.gameObject);
            // Like Row's templates, the row is hidden before its script is added.
            row.SetActive(false);
            CharacterListItem item = row.AddComponent<CharacterListItem>();
            item.Items = new CharacterListPrefab[4];
            for (int i = 0; i < 4; i++)
            {
                // These children are numbered from 0 ("Character0" to "Character3"), unlike the
                // other lists here.
                item.Items[i] = Child("Character" + i, row).AddComponent<CharacterListPrefab>();
            }
            // The template is assigned only once its four characters are in place.
            lobby.Character_Popup.verticleScroll.prefab = row;
            CharacterPopup popup = lobby.Character_Popup;
            // its level-up and sell panels and the picked character's info are popups of their own, known by name to the back key (MasterAgent)
            popup.LevelUpPopup = Popup<CharacterModePopup>("ModeLevelUp", popup.transform);
            popup.SellPopup = Popup<CharacterModePopup>("ModeSell", popup.transform);
            popup.OtherCharacter_Info = Popup<CharacterInfo>("OtherCharacterInfo", popup.transform);
            // the equipped character's info and its ability panel are open parts of it; the picked character's info has an ability panel and its rows of its own
            popup.EquipCharacter_Info = Child("EquipCharacter_Info", popup.gameObject).AddComponent<EquipCharacterInfo>();
            popup.EquipCharacter_Info.EquipAbilityLeft = Child("EquipAbilityLeft", popup.EquipCharacter_Info.gameObject).AddComponent<CharacterAbilityObject>();
            popup.OtherCharacter_Info.CharacterAbility_Object = Child("CharacterAbility_Object", popup.OtherCharacter_Info.gameObject).AddComponent<CharacterAbilityObject>();
            popup.SelectAbilityPanel = Child("SelectAbilityPanel", popup.OtherCharacter_Info.gameObject);
            // the sort choices' arrows have a sprite from the start (SortDropSelect compares it): the first choice sorts ascending
            Host.Post(delegate
            {
                // Every sort arrow starts with DescSprite, posted because SortStandardImage is
                // wired only after the scene is built.
                foreach (Image arrow in popup.SortStandardImage)
                {
                    arrow.sprite = popup.DescSprite;
                }
            });
        }

        static InputField LabField(string name, QuizLabPopup lab)
        {
            GameObject obj = Child(name, lab.SuggestQuizPanel);
            InputField field = obj.AddComponent<InputField>();
            // The typed text is ignored; OnEndEdit gets the field's own object, captured per call.
            field.onEndEdit.AddListener(text => lab.OnEndEdit(obj));
            return field;
        }

        static GameObject Child(string name, GameObject parent)
        {
            GameObject obj = new GameObject(name);
            obj.transform.SetParent(parent.transform);
            return obj;
        }

        // A game scene: its room manager, its game agent (found by FindObjectOfType), the popup manager and the "Canvas"/"UI" roots.
        static void Room<TRoom, TAgent>() where TRoom : MonoBehaviour where TAgent : MonoBehaviour
        {
            // The names "RoomManager" and "GameAgent" are what the scene builders look up with
            // GameObject.Find.
            new GameObject("RoomManager").AddComponent<TRoom>();
            new GameObject("GameAgent").AddComponent<TAgent>();
            new GameObject("PopupManager").AddComponent<PopupManager>();
            Roots("Canvas", "UI");
            // "UI" must exist first, so this has to follow Roots.
            Child("QuizReportButton", GameObject.Find("UI")).AddComponent<Button>();   // the report button hands itself to QuizReport
            // SettingPopupON's prefab carries its script and its two switches (FX, BGM)
            GameSettingPopup setting = Resources.Load<GameObject>("Prefabs/Popup/Setting_Popup").GetComponent<GameSettingPopup>();
            Host.Post(delegate
            {
                // Only the first two switches are kept (FX and BGM).
                setting.ButtonRect = setting.ButtonRect.Take(2).ToArray();
                setting.ButtonText = setting.ButtonText.Take(2).ToArray();
            });
        }

        static void Roots(params string[] names)
        {
            foreach (string name in names)
            {
                // Each name becomes a root object; a name given twice would make two roots.
                new GameObject(name);
            }
        }
    }
}
