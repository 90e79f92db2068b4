/*
 * Starts a multi-bingo game when the server's start message for the current room arrives. It runs
 * a vitamin check, marks the game as playing, switches the agent to PLAY, and stores the play
 * time, retry price and category list in GameInfo. It then hides the waiting-room notice, labels
 * every category button from that list, and starts the agent's StartGame coroutine. Failure
 * statuses are recognised but not handled.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Common;
using I2.Loc;
using System;

namespace Com.Selreria.Game.Action {
    public class MultiBingoStartAction : BaseAction {

        public MultiBingoStartAction() {
        }

        public override void Action(RES_Socket_BaseMessage msg) {

            base.Action(msg);

            if(!(msg.isSuccess)) {
            } else {
                RES_MultiBingoStart res = msg as RES_MultiBingoStart;
                if(GameInfo.roomId != res.roomId) {
                    return;
                }
                masterAgent.VitaminCheck();
                // MultiBingoResultAction checks this flag so it accepts only one result per game.
                GameInfo.IS_Playing = true;       
                multiBingoGameAgent.GameStateChage(GAME_STATE.PLAY);
                GameInfo.totalPlayTime = res.totalPlayTime;
                // retryGold is later deducted in MultiBingoQuizAction's retry animation and shown
                // on each category by SetCategory.
                GameInfo.retryGold = res.retryGold;
                GameInfo.categoryList = res.categoryList;

                multiBingoGameAgent.waitRoomProfile.NoticeObject.SetActive(false);
                // Must run after categoryList is stored, because SetCategory reads
                // GameInfo.categoryList.
                SetCategory();

                // The coroutine is started by name, so the agent must have a coroutine method
                // called StartGame; a name typo fails only at run time.
                multiBingoGameAgent.StartCoroutine("StartGame");

            }
           
                if(msg.isSuccess) { 
                    return;
                }

                string status = msg.serverStatus;

                switch (status) {
                    case "QMSS1":
                    break;
                    case "QMSS8":
                    break;
                    case "QMSS9":
                    break;
                }

            
        }

        /// <summary>
        /// Walks the agent's category items by index and pairs each with the same index in
        /// GameInfo.categoryList, so the server list must have at least as many entries as
        /// CategoryList.
        /// </summary>
        public void SetCategory()
        {            
            for (int i = 0; i < multiBingoGameAgent.CategoryList.Length; i++)
            {
                CategoryItem ci = multiBingoGameAgent.CategoryList[i];
                string categoryName = string.Empty;
                // An unrecognised code keeps an empty name and the EDU icon, while the raw code is
                // still stored in ci.Category. For example, "XYZ" shows blank text with the
                // education icon.
                Sprite categoryIcon = ci.EDU_Icon;
                switch (GameInfo.categoryList[i].category)
                {
                    case "EDU":
                        categoryName = "Education";
                        categoryIcon = ci.EDU_Icon;
                        break;
                    case "ENT":
                        categoryName = "Entertainment";
                        categoryIcon = ci.ENT_Icon;
                        break;
                    case "GNK":
                        // The newline splits the label over two lines on the button.
                        categoryName = "General\nKnowledge";
                        categoryIcon = ci.GNK_Icon;
                        break;
                    case "SOC":
                        categoryName = "Society";
                        categoryIcon = ci.SOC_Icon;
                        break;
                    case "SPO":
                        categoryName = "Sports";
                        categoryIcon = ci.SPO_Icon;
                        break;
                }
                ci.Category = GameInfo.categoryList[i].category;            
                ci.CategoryText.text = categoryName;
                ci.CategoryIcon.sprite = categoryIcon;
                ci.CategoryIcon.gameObject.SetActive(true);
                // Every category shows the same retry price from the start message.
                ci.GoldText.text = Helper.FormatComma(GameInfo.retryGold);
            }
        }        
    }
}
