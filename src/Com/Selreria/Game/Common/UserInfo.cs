/*
 * Holds the signed-in user's data as static members shared across the whole game. The login flags,
 * access token and social id are backed by PlayerPrefs: their getters reload the stored value on
 * every read and their setters write through, so they survive restarts. The sound, push, invite
 * and language settings read and write PlayerPrefs directly with no backing field. Level, gold,
 * experience and the other profile values live only in memory for the session. The game server
 * address is chosen from Global.TargetServer and then cached.
 */
using Com.Selreria.Game.MessageSet;
using UnityEngine;

namespace Com.Selreria.Game.Common {

	public partial class UserInfo  {
		private static long _userId;
		public static long userId {
			get { return _userId; }
			set { _userId = value; }
		}

		private static bool _socialLogin;
		public static bool socialLogin {
			get
			{
				// Every read overwrites the backing field from PlayerPrefs, so the field never
				// acts as a cache. A missing key gives 0, which reads as false, and any stored
				// number other than 1 also reads as false.
				_socialLogin = PlayerPrefs.GetInt("socialLogin", 0) == 1 ? true : false;
				return _socialLogin;
			}
			set { _socialLogin = value;
				PlayerPrefs.SetInt("socialLogin", _socialLogin ? 1 : 0);
				}
		}

		private static string _accessToken;
		public static string accessToken {
			get { 
				// A missing key gives an empty string, not null, so callers need an IsNullOrEmpty
				// test.
				_accessToken = PlayerPrefs.GetString("accessToken", string.Empty);
				return _accessToken; }
			set { _accessToken = value;
				PlayerPrefs.SetString("accessToken", _accessToken); }
		}

		private static string _socialId;
		public static string socialId {
			get { 
				_socialId = PlayerPrefs.GetString("socialId", string.Empty);
				return _socialId; }
			set { _socialId = value;
				PlayerPrefs.SetString("socialId", _socialId);
			}
		}

		private static string _deviceId;
		public static string deviceId;

		private static string _gameServerUrl;
		public static string apiWebsocketUrl;
		public static string userNickname;
		public static string uniqueId;
		public static string gameServerUrl {
			get { 
				// The address is picked only while the cached field is empty. If TargetServer
				// matches none of the three cases, the field stays empty and the choice is retried
				// on every read. A value set through the setter skips the choice entirely.
				if(string.IsNullOrEmpty(_gameServerUrl)){
					if (Global.TargetServer == Global.TargetServerType.PUBLISH) {
						// 라이브
						_gameServerUrl = "ws://203.0.113.10:8080/casino-tongit/tongit";
					} else if (Global.TargetServer == Global.TargetServerType.DEV) {
						// 개발
						_gameServerUrl = "ws://dev.example:81/quiz-game/quiz";
					} else if (Global.TargetServer == Global.TargetServerType.STAGE) {
						// 스테이지
						_gameServerUrl = "ws://stage.example:91/casino-tongit/tongit";
					}
				}

				// The stored address is never returned directly; it always passes through
				// Global.Server first.
				return Global.Server(_gameServerUrl); }
			set { _gameServerUrl = value;}
		}

		private static int _userLevel;
		public static int userLevel {
			get { return _userLevel; }
			set { _userLevel = value; }
		}

		private static string _userGrade;
		public static string userGrade {
			get { return _userGrade; }
			set { _userGrade = value; }
		}

		private static int _iconCount;
		public static int iconCount {
			get { return _iconCount; }
			set { _iconCount = value; }
		}

		public static string userGender;
		public static long userExp;
		public static long userExpMax;
		public static int userVitamin;
		public static int userVitaminMax;
		public static long userGold;
		public static long userGem;
		public static long userQuizPoint;

		private static bool _playLogin;
		public static bool playLogin {
			get
			{
				_playLogin = PlayerPrefs.GetInt("playLogin", 0) == 1 ? true : false;
				return _playLogin;
			}
			set
			{
				_playLogin = value;
				PlayerPrefs.SetInt("playLogin", _playLogin ? 1 : 0);
			}
		}

		public static bool isBGM {
			// The value is stored as the strings true and false, with true as the default, so a
			// missing key reads as on and any other stored text reads as off. The next three
			// settings use the same scheme.
			get { return PlayerPrefs.GetString("IsBGM", "true") == "true" ? true : false; }
			set { if (value == true) { PlayerPrefs.SetString("IsBGM", "true"); } else { PlayerPrefs.SetString("IsBGM", "false"); } }
		}

		public static bool isFX {
			get { return PlayerPrefs.GetString("IsFX", "true") == "true" ? true : false; }
			set { if (value == true) { PlayerPrefs.SetString("IsFX", "true"); } else { PlayerPrefs.SetString("IsFX", "false"); } }
		}

		public static bool isPush {
			get { return PlayerPrefs.GetString("IsPush", "true") == "true" ? true : false; }
			set { if (value == true) { PlayerPrefs.SetString("IsPush", "true"); } else { PlayerPrefs.SetString("IsPush", "false"); } }
		}

		public static bool isInvite {
			get { return PlayerPrefs.GetString("IsInvite", "true") == "true" ? true : false; }
			set { if (value == true) { PlayerPrefs.SetString("IsInvite", "true"); } else { PlayerPrefs.SetString("IsInvite", "false"); } }
		}

		public static string userLanguage {
			get { return PlayerPrefs.GetString("UserLanguage", "Tagalog"); }
			set { PlayerPrefs.SetString("UserLanguage", value); }
		}

		public static UserCharacter userCharacter = new UserCharacter();
	}
}
