/*
 * Picks server, log, webview and origin addresses from the static TargetServer setting and maps
 * the running Unity platform to client and purchase types. Each address getter recomputes its
 * address on every read, caching nothing. It then hands the address to Server, which applies an
 * optional environment-variable override of scheme and host. The store update link skips that
 * step.
 */
using UnityEngine;

namespace Com.Selreria.Game.Common {
	public class Global {
        #region Common URL
        /// <summary>
        /// Read by the address getters on every access, so changing it switches all later
        /// addresses; starts at PUBLISH.
        /// </summary>
        public static TargetServerType TargetServer = TargetServerType.PUBLISH;
        // QUIZTAYO_SERVER (e.g. http://127.0.0.1:5080): when set, a server address points there, keeping its path; unset, it stays.
        public static string Server(string url) { string s = System.Environment.GetEnvironmentVariable("QUIZTAYO_SERVER"); return string.IsNullOrEmpty(s) ? url : System.Text.RegularExpressions.Regex.Replace(url, "^\\w+://[^/]+", (url.StartsWith("ws") ? "ws" + s.Substring(s.IndexOf(':')) : s).TrimEnd('/')); }
        //========================================================================
		// URL 취득 (TargetServerType에 따라 결정)
		//========================================================================
		public static string BASE_URL {
			get {
				string url = string.Empty;
				switch( TargetServer ) {
                case TargetServerType.DEV:
                        url = "https://dev.quizgame.example:8181/quiz-api/";
						break;
                    case TargetServerType.STAGE:
                        url = "https://stage.quizgame.example:9191/quiz-api/";
                        break;
                case TargetServerType.PUBLISH:
                        url = "https://quiztayo.quizgame.example/quiz-api/";
						break;
					// Reached only when TargetServer holds a value outside the three named
					// members, such as a cast integer.
					default:
                        url = "https://dev.quizgame.example:81/quiz-api/";
						break;
				}

				// Without the environment override the chosen address comes back unchanged. With
				// it, the regex swaps only the leading scheme and host-with-port, so the
				// /quiz-api/ path survives, and a trailing slash on the override is trimmed so the
				// path's own slash is not doubled. For addresses starting with ws, the override's
				// scheme is dropped and ws is kept, taking the override from its first colon on.
				return Server(url);
			}
		}

        //업데이트 URl
        public static string AppUpdateURL
        {
            get
            {
                // Store links are returned as is, not passed through Server; every platform other
                // than the iPhone player, including the editor, gets the Android store link.
                string url = "https://play.google.com/store/apps/details?id=APP_PACKAGE_ID";

                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    url = "https://itunes.apple.com/us/app/quiz-game/idAPP_STORE_ID?l=ko&ls=1&mt=8";
                }

                return url;
            }
        }

        public static string LOG_URL
        {
            get
            {
                // Starts from the dev logger address and only STAGE or PUBLISH replace it, so DEV
                // or any other value keeps dev.
                string url = "https://dev.quizgame.example:8443/casino-manager/logger";

                if(TargetServer == TargetServerType.STAGE) {
                    url = "https://stage.quizgame.example/casino-manager/logger";
                } else if(TargetServer == TargetServerType.PUBLISH) {
                    url = "https://log.quizgame.example:8443/casino-manager/logger";
                }

                return Server(url);
            }
        }
        #endregion

        #region WebView URL
        //게임중 스토어 웹뷰를 위한 주소들
        public static string WEBVIEW_URL
        {
            get
            {
                // Same choice as LOG_URL, with dev as the fallback; Origin below follows the same
                // chain but returns only scheme and host.
                string url = "http://dev.quizgame.example:81/quiz-api/ingame/banners";

                if (TargetServer == TargetServerType.STAGE)
                {
                    url = "http://stage.quizgame.example:91/quiz-api/ingame/banners";
                } else if (TargetServer == TargetServerType.PUBLISH)
                {
                    url = "https://quiztayo.quizgame.example/quiz-api/ingame/banners";
                }

                return Server(url);
            }
        }

        public static string Origin
        {
            get
            {
                string url = "http://dev.quizgame.example:81";

                if (TargetServer == TargetServerType.STAGE)
                {
                    url = "http://stage.quizgame.example:91";
                }
                else if (TargetServer == TargetServerType.PUBLISH)
                {
                    url = "https://quiztayo.quizgame.example";
                }

                return Server(url);
            }
        }
        #endregion

        /// <summary>
        /// Only the iPhone player maps to IOS, and the Windows and macOS standalone players map to
        /// FACEBOOK; everything else, including Android and the Unity editor, reports ANDROID.
        /// </summary>
        public static CLIENT_PLATFORM GetCurrentClientPlatForm
        {
            get
            {
                CLIENT_PLATFORM clientPlatformName = CLIENT_PLATFORM.ANDROID;

                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    clientPlatformName = CLIENT_PLATFORM.IOS;
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    clientPlatformName = CLIENT_PLATFORM.FACEBOOK;
                }

                return clientPlatformName;
            }
        }

        /// <summary>
        /// Uses the same platform split and default as GetCurrentClientPlatForm, so the two agree
        /// on IOS, FACEBOOK or ANDROID.
        /// </summary>
        public static BUYTYPE GetBuyType
        {
            get
            {
                BUYTYPE buyType = BUYTYPE.ANDROID;

                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    buyType = BUYTYPE.IOS;
                }
                else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    buyType = BUYTYPE.FACEBOOK;
                }

                return buyType;
            }
        }

        // 서버타입을 관리해주는 enum
        public enum TargetServerType {
            DEV = 0,
            STAGE,
            PUBLISH,
        }
	}
}
