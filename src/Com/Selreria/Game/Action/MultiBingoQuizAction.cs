/*
 * Handles the message that a player has opened a multi-bingo category's quiz. If it is a paid
 * retry, that player's gold is set from the server and a deduction of GameInfo.retryGold is
 * animated. The category is then locked and covered, and tinted blue with the local user's
 * nickname or orange with the opponent's. Only when the local user opened it are the quiz list
 * loaded and the quiz and mini board shown. On failure, the categories are made active again, the
 * requested one is uncovered, and QMQS3 shows a not-enough-gold popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using I2.Loc;
namespace Com.Selreria.Game.Action {
    /**
     * @discription S->C 멀티빙고 퀴즈 문제 출력
     */

    public class MultiBingoQuizAction : BaseAction {

        public MultiBingoQuizAction() {
        }

        public override void Action(RES_Socket_BaseMessage msg) {

            base.Action(msg);

            if(!(msg.isSuccess)) {
            } else {
                RES_MultiBingoQuiz res = msg as RES_MultiBingoQuiz;
                if(GameInfo.roomId != res.roomId) {
                    return;
                }

                // The gold label takes the server's userGold rather than subtracting locally. The
                // retryGold amount, stored by MultiBingoStartAction, is used only for the chip
                // animation.
                if(res.isRetry) {
                    if(res.userId == UserInfo.userId) {
                        UserInfo.userGold = res.userGold;
                        multiBingoGameAgent.Profile.MinusUserChip(GameInfo.retryGold, multiBingoGameAgent.Profile.UserGold_L.rectTransform);
                        multiBingoGameAgent.Profile.UserGold_L.text = Helper.FormatComma(res.userGold);
                        multiBingoGameAgent.ShowAnimationRetryGold(GameInfo.retryGold);
                    } else {
                        PlayerInfo.userGold = res.userGold;
                        multiBingoGameAgent.Profile.MinusUserChip(GameInfo.retryGold, multiBingoGameAgent.Profile.UserGold_R.rectTransform);
                        multiBingoGameAgent.Profile.UserGold_R.text = Helper.FormatComma(res.userGold);
                    }
                }

                CategoryItem ci = multiBingoGameAgent.GetCategoryItem(res.categoryIndex);
                MiniCategoryItem mci = multiBingoGameAgent.GetMiniCategoryItem(res.categoryIndex);
                // The button stays disabled until MultiBingoAnswerAction re-enables it, which
                // blocks a second pick of the same category while its quiz is open.
                ci.CategoryButton.interactable = false;
                if(res.userId == UserInfo.userId) {
                    ci.CategoryBG.sprite = ci.Blue_Btn;
                    ci.PencilImage.sprite = ci.Pencil_Blue;
                    mci.CategoryBG.sprite = ci.Blue_Btn;
                    ci.UserNicknameText.text = UserInfo.userNickname;
                    ci.CoverPanel.SetActive(true);
                    // The quiz list must be set before ShowQuiz so the panel displays these
                    // questions.
                    Helper.SetQuiz(res.quizList);
                    multiBingoGameAgent.ShowQuiz();
                    multiBingoGameAgent.MiniBingoPanel.SetActive(true);
                    multiBingoGameAgent.ActiveAllCategory();
                } else {
                    ci.CategoryBG.sprite = ci.Orange_Btn;
                    ci.PencilImage.sprite = ci.Pencil_Red;
                    mci.CategoryBG.sprite = ci.Orange_Btn;
                    ci.UserNicknameText.text = PlayerInfo.userNickname;
                    // The opponent's pick only marks the category here; the local screen shows no
                    // quiz.
                    ci.CoverPanel.SetActive(true);
                }
            }

          
                // The code below runs only on failure.
                if(msg.isSuccess) { 
                    return;
                }

                // Undoes the lock and cover that a successful reply would have applied, so the
                // category can be chosen again.
                multiBingoGameAgent.ActiveAllCategory();
                RES_MultiBingoQuiz res1 = msg as RES_MultiBingoQuiz;
                CategoryItem ci1 = multiBingoGameAgent.GetCategoryItem(res1.categoryIndex);
                ci1.CoverPanel.SetActive(false);
                ci1.CategoryButton.interactable = true;
                string status = msg.serverStatus;
                switch (status) {
                    case "QMQS1":
                    break;
                    case "QMQS2":
                    break;
                    case "QMQS3":
                    // This is the only failure a user sees, as an OK-only popup built from a
                    // localization key.
                    PopupManager.Instance.CustomPopupOpen(ScriptLocalization.Get("common.notEnoughGold"), true, POPUP_TYPE.OK_ONLY);
                    break;
                    case "QMQS4":
                    // An already-answered question is only logged.
                    MasterAgent.Instance.Log("이미 정답을 맞춘 문제이다.");
                    break;
                    case "QMQS8":
                    break;
                case "QMQS9":
                    
                    break;
                }
            
        }
    }

   
}
