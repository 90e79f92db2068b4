/*
 * Starts a bingo round. It stores play time and retry count in GameInfo and finds the local user's
 * entry in userCategory. SetCategory then fills the category board's labels from that entry, and
 * StartBingo is called last.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Service;

using UnityEngine;
using I2.Loc;
using System;

namespace Com.Selreria.Game.Action
{
    public class BingoStartAction : BaseAction
    {
        public BingoStartAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (!msg.isSuccess)
                return;

            RES_BingoStart resBingoStart = msg as RES_BingoStart;

            if (GameInfo.roomId != resBingoStart.roomId)
            {
                return;
            }

            GameInfo.playTime = resBingoStart.totalPlayTime;
            GameInfo.retryCount = resBingoStart.retryCount;

            bingoGameAgent.RetryText.text = resBingoStart.retryCount.ToString();

            // If no entry matches the local user, categoryList and the labels keep their previous
            // values, and StartBingo still runs.
            for (int i = 0; i < resBingoStart.userCategory.Count; i++)
            {
                if (UserInfo.userId == resBingoStart.userCategory[i].userId)
                {
                    GameInfo.categoryList = resBingoStart.userCategory[i].categoryList;
                    SetCategory();
                }
            }

            bingoGameAgent.StartBingo();
        }

        /// <summary>
        /// Loops over the text slots rather than over categoryList. categoryList and IndexTextList
        /// must therefore have at least CategoryTextList.Length entries.
        /// </summary>
        public void SetCategory()
        {
            BingoCategory category = bingoGameAgent.MyCategoryList.GetComponent<BingoCategory>();

            for (int i = 0; i < category.CategoryTextList.Length; i++)
            {
                string cate = string.Empty;

                // A code that matches no case leaves the label empty.
                switch (GameInfo.categoryList[i].category)
                {
                    case "EDU":
                        cate = "Education";
                        break;
                    case "ENT":
                        cate = "Entertainment";
                        break;
                    case "GNK":
                        cate = "General\nKnowledge";
                        break;
                    case "SOC":
                        cate = "Society";
                        break;
                    case "SPO":
                        cate = "Sports";
                        break;
                }

                category.CategoryTextList[i].text = cate;

                // Joins the slot position and the server index with an underscore, so slot 2 with
                // index 7 shows "2_7".
                category.IndexTextList[i].text = i.ToString() + "_" + GameInfo.categoryList[i].index.ToString();
            }
        }
    }
}
