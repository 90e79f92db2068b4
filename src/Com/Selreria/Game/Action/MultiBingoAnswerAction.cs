/*
 * Applies one player's answer in multi-bingo to the matching category on both the main board and
 * the mini board. A right answer clears both O markers and then shows the answerer's marker: left
 * for the local user, right for the opponent. It also stores the answerer in RightUserId and
 * redraws the bingo lines from the server's userList. A wrong answer plays the X and lose
 * animations and restores the category colour of whoever owns it now. In both cases the category
 * is uncovered and re-enabled, and the answerer's own screen leaves the quiz view.
 */
using System.Linq.Expressions;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using System.Collections;
using System.Collections.Generic;
using System;
namespace Com.Selreria.Game.Action {
    /**
     * @discription S->C 멀티빙고 퀴즈 답변
     */
     

    public class MultiBingoAnswerAction : BaseAction {

        private static Dictionary<string, int> qq;

        public MultiBingoAnswerAction() {
        }

        public override void Action(RES_Socket_BaseMessage msg) {
            base.Action(msg);

            if(!(msg.isSuccess)) {
            } else {
                RES_MultiBingoAnswer res = msg as RES_MultiBingoAnswer;
                // Answers for any other room are dropped.
                if(GameInfo.roomId != res.roomId) {
                    return;
                }
                // The big and mini items share one categoryIndex, and each visual change below is
                // applied to both so the boards stay in sync.
                CategoryItem ci = multiBingoGameAgent.GetCategoryItem(res.categoryIndex);
                MiniCategoryItem mci = multiBingoGameAgent.GetMiniCategoryItem(res.categoryIndex);
                if(res.isRight) {
                    // Clearing both markers first means a category claimed earlier shows only the
                    // latest right answerer's O.
                    ci.O_Object_R.SetActive(false);
                    ci.O_Object_L.SetActive(false);
                    mci.O_Object_R.SetActive(false);
                    mci.O_Object_L.SetActive(false);
                    ci.GoldPanel.SetActive(true);
                    // RightUserId is the category's owner. It stays 0 until someone answers right,
                    // and the wrong-answer branch reads it to choose the background colour.
                    ci.RightUserId = res.userId;
                    // MyInfo
                    if(res.userId == UserInfo.userId) {
                        ci.O_Object_L.SetActive(true);
                        mci.O_Object_L.SetActive(true);
                        masterAgent.audioAgent.PlayAudio("Osound");
                        
                        multiBingoGameAgent.O_Object.SetActive(true);
                        // The O grows from zero to full size in 0.3 s with an elastic ease.
                        // InActiveO then waits another 0.3 s before resetting it, so the O is
                        // visible for about 0.6 s.
                        SelreriaChain.rectTransform(multiBingoGameAgent.O_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(() => {
                            masterAgent.StartCoroutine(InActiveO());
                        });
                        Helper.CharacterAnimation(multiBingoGameAgent.Profile.Skeleton_Graphic_L, CHARACTER_ANIMATION.win, false);
                    } else {
                        ci.O_Object_R.SetActive(true);
                        mci.O_Object_R.SetActive(true);
                        Helper.PlayerCharacterAnimation(multiBingoGameAgent.Profile.Skeleton_Graphic_R, CHARACTER_ANIMATION.win, false);
                    }
                    // The bingo lines and count popup are refreshed only when a square is actually
                    // won.
                    multiBingoGameAgent.SetBingoLineAndShowBingoCountPop(res.userList);

                } else {
                    // MyInfo
                    if(res.userId == UserInfo.userId) { 
                        masterAgent.audioAgent.PlayAudio("Xsound");
                        multiBingoGameAgent.X_Object.SetActive(true);
                        SelreriaChain.rectTransform(multiBingoGameAgent.X_Object).DOScale(Vector3.one, 0.3f).SetEase(Ease.OutElastic).OnComplete(() => {
                            masterAgent.StartCoroutine(InActiveX());
                        });
                        Helper.CharacterAnimation(multiBingoGameAgent.Profile.Skeleton_Graphic_L, CHARACTER_ANIMATION.lost, false);
                    } else {
                        Helper.CharacterAnimation(multiBingoGameAgent.Profile.Skeleton_Graphic_R, CHARACTER_ANIMATION.lost, false);
                    }

                    // A wrong answer puts back the owner's colour, since MultiBingoQuizAction
                    // repainted the category when the quiz opened. Unowned (0) becomes green, the
                    // local user becomes blue and the opponent becomes orange. For example, if the
                    // opponent owns it and the local user misses, it goes back to orange. An owner
                    // id matching neither player leaves the sprite unchanged.
                    if(ci.RightUserId == 0) {
                        ci.CategoryBG.sprite = ci.Green_Btn;
                        mci.CategoryBG.sprite = mci.Green_Btn;
                    } else if(ci.RightUserId == UserInfo.userId) {
                        ci.CategoryBG.sprite = ci.Blue_Btn;
                        mci.CategoryBG.sprite = mci.Blue_Btn;
                    } else if(ci.RightUserId == PlayerInfo.userId) {
                        ci.CategoryBG.sprite = ci.Orange_Btn;
                        mci.CategoryBG.sprite = mci.Orange_Btn;
                    }
                }
                // Only the player who answered had the quiz and mini board open, so only their
                // view goes back to the VS image.
                if(res.userId == UserInfo.userId) {
                    multiBingoGameAgent.MiniBingoPanel.SetActive(false);
                    multiBingoGameAgent.VS_Image.SetActive(true);
                }
                // This undoes the cover and button lock set by MultiBingoQuizAction, so the
                // category can be picked again.
                ci.CoverPanel.SetActive(false);
                ci.CategoryButton.interactable = true;
            }

          
                // Failure statuses are listed but none is handled.
                if(msg.isSuccess) { 
                    return; 
                }

                string status = msg.serverStatus;
                switch (status) {
                    case "QMAS1":
                    break;
                    case "QMAS2":
                    break;
                    case "QMAS3":
                    break;
                    case "QMAS4":
                    break;
                    case "QMAS5":
                    break;
                    case "QMAS8":
                    break;
                    case "QMAS9":
                    break;
                }
          
        }

        /// <summary>
        /// Resets the O's scale to zero so the next DOScale grows it from nothing again. It also
        /// closes the quiz panel after the marker has been seen.
        /// </summary>
        IEnumerator InActiveO()
        {
            yield return new WaitForSeconds(0.3f);

            SelreriaChain.localScale(multiBingoGameAgent.O_Object, Vector3.zero);
            multiBingoGameAgent.O_Object.SetActive(false);
            multiBingoGameAgent.QuizPanel.SetActive(false);
        }
        /// <summary>
        /// Same reset for the X marker after a wrong answer, again closing the quiz panel.
        /// </summary>
        IEnumerator InActiveX()
        {
            yield return new WaitForSeconds(0.3f);
            SelreriaChain.localScale(multiBingoGameAgent.X_Object, Vector3.zero);
            multiBingoGameAgent.X_Object.SetActive(false);
            multiBingoGameAgent.QuizPanel.SetActive(false);
        }
    }
    
}
