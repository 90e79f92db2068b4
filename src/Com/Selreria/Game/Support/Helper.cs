/*
 * Static helpers shared by every scene. They map the active scene to a GAME_TYPE, switch scenes,
 * and serialize and deserialize HTTP bodies with Newtonsoft.Json. They also format numbers and
 * last-login times, copy received quizzes into GameInfo, load prefabs, sprites and Spine data from
 * Resources, and run small UI effects. The static fields sceneName and isNextStage, along with the
 * GameInfo fields written by SetQuiz, are process-wide state that other scenes read after a scene
 * change. Methods returning IEnumerator do nothing until a MonoBehaviour starts them;
 * EffectParticle starts its own follow-up coroutine on MasterAgent.Instance, because a static
 * class cannot run coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using DG.Tweening;
using I2.Loc;
using Spine.Unity;
using SA.Common.Pattern;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;

namespace Com.Selreria.Game.Support
{
    //========================================================================
    // 게임 전체에서 쓰는 공통 기능 (씬 이동, 게임 종류, JSON, 리소스, 캐릭터, 이펙트 ...)
    //========================================================================
    public static class Helper
    {
        // 떠나온 씬 이름 (로비에서 어디로 돌아갈지 정할 때 사용)
        public static string sceneName = string.Empty;
        // 싱글 결과에서 '다음 스테이지'를 눌렀는지
        public static bool isNextStage = false;
        // 응답이 없을 때 로그인으로 보내기까지 기다리는 시간(초)
        public static float QUIZ_WAIT_TIME = 60f;
        // 싱글 결과 랭킹 캐릭터 이미지 크기
        public static int RANKING_CHARACTER_SIZE = 100;
        // 로딩 패널을 띄우지 않는 URL
        public static string[] NotUsedLoadingPanelURL = new string[] { "vitamin/", "deviceId" };

        public static Color DisableColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        /// <summary>
        /// Red tint that PlusTextEffect applies to negative reward amounts.
        /// </summary>
        public static Color MinusTextColor = new Color(1f, 0.27f, 0.27f, 1f);
        public static Color MinusOutColor = new Color(0.45f, 0f, 0f, 1f);

        // 콜론 깜빡임 간격
        public static WaitForSeconds waitSecond = new WaitForSeconds(0.5f);

        /// <summary>
        /// A character name is appended to these Resources paths, e.g. "Image/Character/" + name,
        /// so the asset must sit directly in that folder.
        /// </summary>
        private const string CharacterImagePath = "Image/Character/";
        private const string CharacterSpinePath = "Spine/Character/";
        /// <summary>
        /// Seconds a chat bubble stays visible in ShowChat before it is hidden.
        /// </summary>
        private const float ChatShowTime = 3f;

        #region ### 씬 / 게임 종류 ###
        // 현재 씬으로 게임 종류를 구한다.
        public static GAME_TYPE GetGameType()
        {
            // Matching is exact and case-sensitive, and any unlisted scene yields None.
            // "SingleGame" maps to PRACTICE, not to SINGLE or Single.
            switch (SceneManager.GetActiveScene().name)
            {
                case "Lobby":
                    return GAME_TYPE.Lobby;
                case "SingleGame":
                    return GAME_TYPE.PRACTICE;
                case "1vs1Game":
                    return GAME_TYPE.VS;
                case "MultiBingoGame":
                    return GAME_TYPE.MultiBingo;
                case "RunAwayGame":
                    return GAME_TYPE.Runaway;
                case "RankingGame":
                    return GAME_TYPE.Week;
                case "EventGame":
                    return GAME_TYPE.Event;
                case "EvaluateQuiz":
                    return GAME_TYPE.EvaluateQuiz;
                default:
                    return GAME_TYPE.None;
            }
        }

        // 씬 이동. 이동하는 동안 게임소켓 메시지를 잡아두고(IS_CurtainAnimationTime), 필요하면 로딩 패널을 띄운다.
        public static IEnumerator GoToMoveScene(string scene, bool isLoading = false)
        {
            // Records the scene being left before the load replaces it. Each call overwrites the
            // value, so only the most recent origin is kept.
            sceneName = SceneManager.GetActiveScene().name;
            // The flag stays true for about one frame only; it is cleared just before LoadScene.
            GameInfo.IS_CurtainAnimationTime = true;

            if (isLoading)
            {
                // The parent is looked up in the order UI, Canvas, View, and the first hit wins.
                // If none exists, no panel is shown, but the scene still loads.
                GameObject parent = GameObject.Find("UI");
                if (parent == null)
                {
                    parent = GameObject.Find("Canvas");
                }
                if (parent == null)
                {
                    parent = GameObject.Find("View");
                }
                if (parent != null)
                {
                    // worldPositionStays is false so the panel keeps its prefab layout relative to
                    // the UI parent instead of its world position.
                    GameObject loading = PrefabLoad("Prefabs/Popup/Loading_Panel", parent, false);
                    loading.name = "LoadingPanel";
                    SelreriaChain.localScale(loading, Vector3.one);
                    loading.SetActive(true);
                }
            }

            // Waiting one frame lets the loading panel render before the synchronous LoadScene
            // call stalls the frame.
            yield return null;

            GameInfo.IS_CurtainAnimationTime = false;
            // In single mode, LoadScene unloads the current scene, so the loading panel created
            // above is destroyed along with it.
            SceneManager.LoadScene(scene);
        }
        #endregion

        #region ### JSON ###
        // HTTP 응답 JSON -> 객체
        public static T ConvertToEnt<T>(string json)
        {
            // Malformed JSON makes Newtonsoft throw, and the literal "null" returns default(T), so
            // callers must handle both outcomes.
            return JsonConvert.DeserializeObject<T>(json);
        }

        // HTTP 요청 객체 -> JSON (enum은 이름으로, HTTPMethod는 빼고)
        public static string ConvertToJson(object obj)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Enums are written as names, e.g. CATEGORY.GNK becomes "GNK" rather than 2.
            settings.Converters.Add(new StringEnumConverter());
            settings.ContractResolver = new RequestContractResolver();
            return JsonConvert.SerializeObject(obj, settings);
        }

        private class RequestContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                // The check uses the final JSON name, so a member that serializes as "HTTPMethod"
                // is omitted from the request body, whatever type declares it.
                if (property.PropertyName == "HTTPMethod")
                {
                    property.Ignored = true;
                }
                return property;
            }
        }
        #endregion

        #region ### 숫자 / 문자 ###
        // 1234567 -> "1,234,567"
        public static string FormatComma<T>(this T value, int digits = 0)
        {
            // The N format with the invariant culture always uses comma grouping and a period
            // decimal point, regardless of device locale. For example, 1234567 with digits 2 gives
            // "1,234,567.00".
            return string.Format(CultureInfo.InvariantCulture, "{0:N" + digits + "}", value);
        }

        public static int ToInt(this string value)
        {
            int result;
            // TryParse leaves result at 0 on failure, so null, empty, "12a" and out-of-range text
            // all return 0, the same as "0".
            int.TryParse(value, out result);
            return result;
        }

        public static List<T> ShuffleList<T>(List<T> list)
        {
            // Shuffles a copy, so the caller's list is left unchanged. Walking from the end, each
            // position i swaps with a random j in 0..i. For three items, i=2 picks from 0..2 and
            // then i=1 picks from 0..1.
            List<T> result = new List<T>(list);
            System.Random random = new System.Random();
            for (int i = result.Count - 1; i > 0; i--)
            {
                int j = random.Next(i + 1);
                T temp = result[i];
                result[i] = result[j];
                result[j] = temp;
            }
            return result;
        }

        public static string ClientVersion()
        {
            // For example, an Application.version of "1.2.3" gives "v1.2.3".
            return "v" + Application.version;
        }

        // 마지막 접속 시간 (lastLoginDate: epoch ms)
        public static void LastTimeCheck(long time, Text text)
        {
            // The input is Unix epoch milliseconds; integer division drops the sub-second part
            // before it is added as seconds.
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dateTime = dateTime.AddSeconds(time / 1000);
            TimeSpan span = DateTime.UtcNow - dateTime;

            // The buckets are under a minute, under an hour, under a day, and otherwise days, and
            // each count is truncated. For example, 90 minutes ago gives TotalHours 1.5, so the
            // hour text shows 1. A time in the future gives a negative span, which lands in the
            // "now" bucket.
            if (span.TotalMinutes < 1)
            {
                text.text = ScriptLocalization.Get("friend.lastLoginNow");
            }
            else if (span.TotalHours < 1)
            {
                text.text = string.Format(ScriptLocalization.Get("friend.lastLoginMinute"), (int)span.TotalMinutes);
            }
            else if (span.TotalDays < 1)
            {
                text.text = string.Format(ScriptLocalization.Get("friend.lastLoginHour"), (int)span.TotalHours);
            }
            else
            {
                text.text = string.Format(ScriptLocalization.Get("friend.lastLoginDay"), (int)span.TotalDays);
            }
        }
        #endregion

        #region ### 퀴즈 ###
        // 받은 퀴즈를 GameInfo에 넣는다.
        public static void SetQuiz(Dictionary<string, QuizInfo> quizList)
        {
            // A null dictionary leaves GameInfo untouched.
            if (quizList == null)
            {
                return;
            }

            // Each entry overwrites the single-quiz fields, so afterwards they hold whichever
            // entry was enumerated last. Only quizIdList accumulates, and it is not cleared here,
            // so group ids persist across calls.
            foreach (QuizInfo quiz in quizList.Values)
            {
                SetQuizEvaluate(quiz);
                GameInfo.quizGroupId = quiz.quizGroupId;
                // The Contains check keeps group ids unique, at the cost of a linear scan per
                // entry.
                if (!GameInfo.quizIdList.Contains(quiz.quizGroupId))
                {
                    GameInfo.quizIdList.Add(quiz.quizGroupId);
                }
            }
        }

        public static void SetQuizEvaluate(QuizInfo quiz)
        {
            GameInfo.quizId = quiz.quizId;
            GameInfo.quiz = quiz.quiz;
            GameInfo.quizCategory = quiz.category;
            // Clearing first keeps examples from the previous quiz from mixing in; a null
            // exampleList leaves the list empty.
            GameInfo.exampleList.Clear();
            if (quiz.exampleList != null)
            {
                GameInfo.exampleList.AddRange(quiz.exampleList);
            }
        }

        // 게임 중 퀴즈 신고
        public static void RequestQuizReport(Button button)
        {
            // The button stays disabled until the response arrives, which blocks repeated reports.
            // It is re-enabled whatever the result is.
            button.interactable = false;

            MasterAgent.Instance.HttpPostSend<RES_QuizReport>("quiz/report", new REQ_QuizReport(), (RES_QuizReport res, int code) =>
            {
                // The button may have been destroyed if the scene changed before the reply;
                // Unity's overloaded null check covers that case.
                if (button != null)
                {
                    button.interactable = true;
                }

                // The success popup needs all three conditions. Any other outcome shows nothing to
                // the user.
                if (code == 200 && res != null && res.result == "OK")
                {
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("room.reportSuccess"), false, POPUP_TYPE.OK_ONLY);
                }
            });
        }
        #endregion

        #region ### 리소스 ###
        public static T ResourceLoad<T>(string path) where T : UnityEngine.Object
        {
            return Resources.Load<T>(path);
        }

        // 프리팹을 불러와 parent 밑에 만든다.
        public static GameObject PrefabLoad(string path, GameObject parent, bool worldPositionStays = true)
        {
            // Resources.Load returns null for a wrong path, and Instantiate then throws, so the
            // path must match an existing prefab.
            GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(path));
            if (parent != null)
            {
                // With a null parent, the object stays at the scene root.
                obj.transform.SetParent(parent.transform, worldPositionStays);
            }
            return obj;
        }

        // url 이미지를 받아 image에 넣는다.
        public static IEnumerator WebImageLoad(string url, Image image)
        {
            // A null or empty URL ends the coroutine without starting a download.
            if (string.IsNullOrEmpty(url))
            {
                yield break;
            }

            WWW www = new WWW(url);
            yield return www;

            // A failed download or a destroyed image leaves the current sprite as it was. On
            // success the whole texture is used, with a centred pivot.
            if (string.IsNullOrEmpty(www.error) && www.texture != null && image != null)
            {
                image.sprite = Sprite.Create(www.texture, new Rect(0f, 0f, www.texture.width, www.texture.height), Vector2.one * 0.5f);
            }
        }
        #endregion

        #region ### 팝업 / 연출 ###
        // 유저 프로필 팝업
        public static void ProfileShow(long userId)
        {
            // This parent is only used when no existing popup is found and a new one must be
            // created.
            GameObject parent = GameObject.Find("UI");
            if (parent == null)
            {
                parent = GameObject.Find("Canvas");
            }
            if (parent == null)
            {
                parent = GameObject.Find("View");
            }

            Transform profile = null;
            // Searches the Canvas, UI and Popups roots in that order, trying both the plain name
            // and Unity's "(Clone)" suffix, so an existing popup is reused instead of stacked.
            // GameObject.Find only sees active roots.
            string[] roots = new string[] { "Canvas", "UI", "Popups" };
            for (int i = 0; i < roots.Length && profile == null; i++)
            {
                GameObject root = GameObject.Find(roots[i]);
                if (root != null)
                {
                    profile = FindDeep(root.transform, "Profile_Popup");
                    if (profile == null)
                    {
                        profile = FindDeep(root.transform, "Profile_Popup(Clone)");
                    }
                }
            }

            if (profile == null)
            {
                // A null parent leaves the new popup at the scene root.
                profile = PrefabLoad("Prefabs/Popup/Profile_Popup", parent, false).transform;
            }

            profile.GetComponent<ProfilePopup>().ProfileShow(userId);
        }

        /// <summary>
        /// Depth-first pre-order search that returns the first match. GetChild also walks inactive
        /// children, so a hidden popup is still found.
        /// </summary>
        private static Transform FindDeep(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindDeep(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // 말풍선을 잠깐 보여준다.
        public static IEnumerator ShowChat(GameObject chatObject)
        {
            chatObject.SetActive(true);
            // After three seconds the bubble is hidden, but only if it has not been destroyed in
            // the meantime.
            yield return new WaitForSeconds(ChatShowTime);
            if (chatObject != null)
            {
                chatObject.SetActive(false);
            }
        }

        // 페이스북 초기화가 끝나면 onInited 를 부른다.
        public static IEnumerator WaitFacebookInit(System.Action onInited)
        {
            // Polls once per frame with no timeout; if initialisation never completes, onInited is
            // never called.
            while (!Singleton<SPFacebook>.Instance.IsInited)
            {
                yield return null;
            }
            onInited();
        }

        // 타이머의 콜론 깜빡임
        public static IEnumerator ColonEffect(GameObject colon)
        {
            // Each cycle lasts one second, 0.5 s off then 0.5 s on. The loop ends once the object
            // is destroyed, and the check runs after every wait. The shared waitSecond instance is
            // reused by every running blink.
            while (colon != null)
            {
                colon.SetActive(false);
                yield return waitSecond;
                if (colon == null)
                {
                    yield break;
                }
                colon.SetActive(true);
                yield return waitSecond;
            }
        }

        public static void FireBaseEvent(string eventName)
        {
            Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
        }

        // 보상 이펙트 (index 0: 보석, 1: 골드, 2: 비타민, 3: 퀴즈포인트)
        public static void EffectParticle(int index, GameObject target, long value)
        {
            // The lobby is taken from PopupManager's cache, or found by object name and then
            // cached. Outside the lobby scene, both the particle and the text are skipped.
            LobbyManager lobby = PopupManager.Instance.Lobby;
            if (lobby == null && GameObject.Find("LobbyManager") != null)
            {
                lobby = GameObject.Find("LobbyManager").GetComponent<LobbyManager>();
                PopupManager.Instance.Lobby = lobby;
            }
            if (lobby == null)
            {
                return;
            }

            // Index follows EffectParticles order: 0 gem, 1 gold, 2 vitamin, 3 quiz point. An
            // index past the array, or an empty slot, skips the particle, which is otherwise
            // destroyed after two seconds.
            if (lobby.EffectParticles != null && index < lobby.EffectParticles.Length && lobby.EffectParticles[index] != null)
            {
                GameObject newEffect = UnityEngine.Object.Instantiate(lobby.EffectParticles[index]);
                newEffect.SetParent(target);
                newEffect.rectTransform().anchoredPosition = Vector2.zero;
                newEffect.localScale(Vector3.one);
                UnityEngine.Object.Destroy(newEffect, 2f);
            }

            MasterAgent.Instance.StartCoroutine(PlusTextEffect(lobby, index, value));
        }

        private static IEnumerator PlusTextEffect(LobbyManager lobby, int index, long value)
        {
            // After the half-second delay, the lobby may have been destroyed by a scene change, so
            // it is checked again.
            yield return new WaitForSeconds(0.5f);

            if (lobby == null)
            {
                yield break;
            }

            if (lobby.PlusTextObject != null && lobby.PlusTextPosition != null && index < lobby.PlusTextPosition.Length)
            {
                GameObject chipPrefab = UnityEngine.Object.Instantiate(lobby.PlusTextObject);
                chipPrefab.SetParent(lobby.PlusTextPosition[index]);
                chipPrefab.transform.localScale = Vector3.one;
                chipPrefab.rectTransform().sizeDelta = new Vector2(121, 50);
                chipPrefab.rectTransform().anchoredPosition = Vector2.zero;

                // For example, 1500 shows "+1,500" and -300 shows "-300" in red. A value of 0
                // keeps the prefab's own text.
                if (value > 0)
                {
                    chipPrefab.GetComponent<Text>().text = "+" + FormatComma<long>(value, 0);
                }
                else if (value < 0)
                {
                    chipPrefab.GetComponent<Text>().text = FormatComma<long>(value, 0);
                    chipPrefab.GetComponent<Text>().color = MinusTextColor;
                }

                // The text floats 25 units up over 0.8 seconds and is destroyed when the tween
                // completes.
                chipPrefab.rectTransform().DOAnchorPos(new Vector2(0, 25), 0.8f).OnComplete(() =>
                {
                    UnityEngine.Object.Destroy(chipPrefab);
                });
            }

            // The server refresh runs even when no text was shown, so the lobby totals catch up
            // with the reward.
            lobby.GetUserInfoRefresh();
        }
        #endregion

        #region ### 캐릭터 ###
        public static void CharacterLoad(Image image, string characterName)
        {
            // SetNativeSize sizes the image to the sprite's pixel dimensions; the overload below
            // forces a square size instead.
            image.sprite = ResourceLoad<Sprite>(CharacterImagePath + characterName);
            image.SetNativeSize();
        }

        public static void CharacterLoad(Image image, string characterName, int size)
        {
            image.sprite = ResourceLoad<Sprite>(CharacterImagePath + characterName);
            // For example, RANKING_CHARACTER_SIZE of 100 gives a 100×100 image.
            image.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
        }

        public static void CharacterChange(Image image, RectTransform rect, string characterName)
        {
            CharacterLoad(image, characterName);
            if (rect != null)
            {
                // A null rect skips the position reset; the sprite is still changed.
                rect.anchoredPosition = Vector2.zero;
            }
        }

        public static void LastRankingCharacterChange(Image image, RectTransform rect, string characterName)
        {
            CharacterChange(image, rect, characterName);
        }

        public static void CharacterImageRePosition(Image image, string characterName)
        {
            image.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }

        public static void SingleResultRankingCharacterImageRePosition(Image image, string characterName)
        {
            image.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }

        /// <summary>
        /// Resets both position and scale so a reused board piece starts from its layout origin.
        /// </summary>
        public static void RunAwayCharacterInit(RectTransform rect, string characterName)
        {
            rect.anchoredPosition = Vector2.zero;
            rect.localScale = Vector3.one;
        }

        // 캐릭터 Spine 데이터를 넣고 idle 애니메이션을 튼다.
        public static void CharSkeletonGraphicLoad(SkeletonGraphic skeletonGraphic, string characterName)
        {
            // Initialize(true) rebuilds the skeleton from the newly assigned data, so any previous
            // character's state is dropped before idle loops on track 0.
            skeletonGraphic.skeletonDataAsset = ResourceLoad<SkeletonDataAsset>(CharacterSpinePath + characterName);
            skeletonGraphic.Initialize(true);
            skeletonGraphic.AnimationState.SetAnimation(0, CHARACTER_ANIMATION.idle.ToString(), true);
            skeletonGraphic.enabled = true;
        }

        public static void GameRoomCharacterSetting(SkeletonGraphic skeletonGraphic, string characterName)
        {
            // This and the other scene-named setters below all share CharSkeletonGraphicLoad, so
            // changing it affects every one of them.
            CharSkeletonGraphicLoad(skeletonGraphic, characterName);
        }

        public static void WaitingRoomCharacterSetting(SkeletonGraphic skeletonGraphic, string characterName)
        {
            CharSkeletonGraphicLoad(skeletonGraphic, characterName);
        }

        public static void ResultCharacterSetting(SkeletonGraphic skeletonGraphic, string characterName)
        {
            CharSkeletonGraphicLoad(skeletonGraphic, characterName);
        }

        public static void RunAwayResultCharacterSetting(SkeletonGraphic skeletonGraphic, string characterName)
        {
            CharSkeletonGraphicLoad(skeletonGraphic, characterName);
        }

        public static void NotTurnCharacterSetting(SkeletonGraphic skeletonGraphic, string characterName)
        {
            CharSkeletonGraphicLoad(skeletonGraphic, characterName);
        }

        public static void PassRankCharacterSetting(SkeletonGraphic skeletonGraphic, string characterName)
        {
            CharSkeletonGraphicLoad(skeletonGraphic, characterName);
        }

        // 내 캐릭터 애니메이션
        public static void CharacterAnimation(SkeletonGraphic skeletonGraphic, CHARACTER_ANIMATION animation, bool loop)
        {
            // Track 0 is the same track idle uses, so this replaces the current animation
            // immediately.
            skeletonGraphic.AnimationState.SetAnimation(0, animation.ToString(), loop);
        }

        // 상대 캐릭터 애니메이션
        public static void PlayerCharacterAnimation(SkeletonGraphic skeletonGraphic, CHARACTER_ANIMATION animation, bool loop)
        {
            // Identical to CharacterAnimation; the separate name only distinguishes the opponent's
            // skeleton at call sites.
            skeletonGraphic.AnimationState.SetAnimation(0, animation.ToString(), loop);
        }
        #endregion
    }
}
