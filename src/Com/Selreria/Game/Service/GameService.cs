/*
 * Routes JSON messages from the game server to handler objects. ProcessRun parses the text once as
 * a base message to read serverStatus, then picks a case from the first four characters of that
 * status. Each case parses the same text again as the matching response type and passes it to the
 * Action method of a newly created action object. Messages without a status, or whose prefix
 * matches no case, are dropped without error. Instance gives callers a single GameService that is
 * found in the scene or created on first use.
 */
using Newtonsoft.Json;
using Com.Selreria.Game.MessageSet;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

namespace Com.Selreria.Game.Service
{
	public class GameService : MonoBehaviour
	{
		/// <summary>
		/// Cached by Instance. Unity's null check also treats a destroyed component as null, so a
		/// destroyed service is looked up again.
		/// </summary>
		private static GameService instance = null;

		public static GameService Instance{
			get{
				// Searches the loaded scene for an existing GameService before creating one, so a
				// service already placed in the scene is reused.
				if( instance == null){
					instance = FindObjectOfType(typeof (GameService)) as GameService;
				}
				
				if( instance == null){
					// No GameService exists, so a new GameObject named GameService is created to
					// host one.
					GameObject obj = new GameObject("GameService");
					instance = obj.AddComponent( typeof (GameService)) as GameService;
				}
				return instance;
			}
		}

		public void ProcessRun(string json)
		{
			// Only serverStatus is read from this first pass, and the full fields come from the
			// typed deserialization in each case; malformed JSON makes Json.NET throw here.
			RES_Socket_BaseMessage res = JsonConvert.DeserializeObject<RES_Socket_BaseMessage>(json);
			// A null result covers JSON that deserializes to null, such as the literal null, and
			// an empty status has no prefix to route on.
			if((res == null) || string.IsNullOrEmpty(res.serverStatus))
				return;

			// The status must have at least four characters or Substring throws. Longer statuses
			// route on their first four characters only, so a status beginning with QJOS goes to
			// JoinAction.
			switch(res.serverStatus.Substring(0,4))
			{
			case "QJOS":
				// Each case builds a new action object per message, so no action instance is
				// reused across messages here.
				RES_Join resj = JsonConvert.DeserializeObject<RES_Join>(json);
				Action.JoinAction act1 = new Action.JoinAction();
				act1.Action(resj);
				break;
			case "QOSS": //1vs1시작
				RES_OneVsOneStart onevsonestart = JsonConvert.DeserializeObject<RES_OneVsOneStart>(json);
				Action.OneVsOneStartAction act2 = new Action.OneVsOneStartAction();
				act2.Action(onevsonestart);
				break;
			case "QOAS":
				RES_OneVsOneAnswer resanswer = JsonConvert.DeserializeObject<RES_OneVsOneAnswer>(json);
				Action.OneVsOneAnswerAction act3 = new Action.OneVsOneAnswerAction();
				act3.Action(resanswer);
				break;
			case "QONS":
				RES_OneVsOneNextQuiz resqqq = JsonConvert.DeserializeObject<RES_OneVsOneNextQuiz>(json);
				Action.OneVsOneNextQuizAction act4 = new Action.OneVsOneNextQuizAction();
				act4.Action(resqqq);
				break;
			case "QORS":
				RES_OneVsOneResult resresult = JsonConvert.DeserializeObject<RES_OneVsOneResult>(json);
				Action.OneVsOneResultAction act5 = new Action.OneVsOneResultAction();
				act5.Action(resresult);
				break;
			case "QOGS":
				RES_Again resagain = JsonConvert.DeserializeObject<RES_Again>(json);
				Action.AgainAction act6 = new Action.AgainAction();
				act6.Action(resagain);
				break;
			case "QBSS":
				RES_BingoStart resbingostart = JsonConvert.DeserializeObject<RES_BingoStart>(json);
				Action.BingoStartAction act7 = new Action.BingoStartAction();
				act7.Action(resbingostart);
				break;
			case "QBQS":
				RES_BingoQuiz resbingoquiz = JsonConvert.DeserializeObject<RES_BingoQuiz>(json);
				Action.BingoQuizAction act8 = new Action.BingoQuizAction();
				act8.Action(resbingoquiz);
				break;
			case "QBAS":
				RES_BingoAnswer resbingoanswer = JsonConvert.DeserializeObject<RES_BingoAnswer>(json);
				Action.BingoAnswerAction act9 = new Action.BingoAnswerAction();
				act9.Action(resbingoanswer);
				break;
			case "QBRS":
				RES_BingoResult resbingoresult = JsonConvert.DeserializeObject<RES_BingoResult>(json);
				Action.BingoResultAction act10 = new Action.BingoResultAction();
				act10.Action(resbingoresult);
				break;
			case "QMSS":
				RES_MultiBingoStart resmultibingostart = JsonConvert.DeserializeObject<RES_MultiBingoStart>(json);
				Action.MultiBingoStartAction act11 = new Action.MultiBingoStartAction();
				act11.Action(resmultibingostart);
				break;
			case "QMQS":
				RES_MultiBingoQuiz resmultibingoquiz = JsonConvert.DeserializeObject<RES_MultiBingoQuiz>(json);
				Action.MultiBingoQuizAction act12 = new Action.MultiBingoQuizAction();
				act12.Action(resmultibingoquiz);
				break;
			case "QMAS":
				RES_MultiBingoAnswer resmultibingoanswer = JsonConvert.DeserializeObject<RES_MultiBingoAnswer>(json);
				Action.MultiBingoAnswerAction act13 = new Action.MultiBingoAnswerAction();
				act13.Action(resmultibingoanswer);
				break;
			case "QMRS":
				RES_MultiBingoResult resmultibingoresult = JsonConvert.DeserializeObject<RES_MultiBingoResult>(json);
				Action.MultiBingoResultAction act14 = new Action.MultiBingoResultAction();
				act14.Action(resmultibingoresult);
				break;
			case "QCHS":
				RES_Chat reschat = JsonConvert.DeserializeObject<RES_Chat>(json);
				Action.ChatAction act15 = new Action.ChatAction();
				act15.Action(reschat);
				break;
			case "QOCS":
				RES_CategoryStart rescategorystart = JsonConvert.DeserializeObject<RES_CategoryStart>(json);
				Action.CategoryStartAction act16 = new Action.CategoryStartAction();
				act16.Action(rescategorystart);
				break;
			case "QCCS":
				RES_CategoryChoice rescategorychoice = JsonConvert.DeserializeObject<RES_CategoryChoice>(json);
				Action.CategoryChoiceAction act17 = new Action.CategoryChoiceAction();
				act17.Action(rescategorychoice);
				break;
			case "QOTS":
				RES_Out resout = JsonConvert.DeserializeObject<RES_Out>(json);
				Action.OutAction act18 = new Action.OutAction();
				act18.Action(resout);
				break;
			case "QCMS":
				RES_CancelMatching rescancelmatching = JsonConvert.DeserializeObject<RES_CancelMatching>(json);
				Action.CancelMatchingAction act19 = new Action.CancelMatchingAction();
				act19.Action(rescancelmatching);
				break;
			}
		}

		private static Dictionary<string, int> statusTable;
	}	
}
