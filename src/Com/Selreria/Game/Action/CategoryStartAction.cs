/*
 * Starts the 1:1 category phase. After the room check it switches the agent to CATEGORY, sets
 * GameInfo.IS_CategoryTime and hides the waiting-room notice. It then starts the agent's show and
 * curtain animations and plays the hi animation on both characters. ShowAnimationAndCategory shows
 * the VS icon, waits one second, then opens the count popup and the category panel.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using Com.Selreria.Game.Service;

using UnityEngine;
using System.Collections;

namespace Com.Selreria.Game.Action
{
    public class CategoryStartAction : BaseAction
    {
        public CategoryStartAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (!msg.isSuccess)
                return;

            RES_CategoryStart resCategoryStart = msg as RES_CategoryStart;
            if (resCategoryStart.roomId != GameInfo.roomId)
                return;

            // Uses oneVsOneGameAgent directly, so it relies on the game type having been VS when
            // the action was constructed.
            oneVsOneGameAgent.GameStateChage(GAME_STATE.CATEGORY);
            GameInfo.IS_CategoryTime = true;

            oneVsOneGameAgent.waitRoomProfile.NoticeObject.SetActive(false);

            oneVsOneGameAgent.ShowAnimationStart();
            oneVsOneGameAgent.ShowCurtainAnimationStart();

            Helper.CharacterAnimation(oneVsOneGameAgent.waitRoomProfile.Skeleton_Graphic_L, CHARACTER_ANIMATION.hi, false);
            Helper.PlayerCharacterAnimation(oneVsOneGameAgent.waitRoomProfile.Skeleton_Graphic_R, CHARACTER_ANIMATION.hi, false);
        }

        IEnumerator ShowAnimationAndCategory()
        {
            oneVsOneGameAgent.waitRoomProfile.VS_Icon.SetActive(true);

            yield return new WaitForSeconds(1f);

            oneVsOneGameAgent.CountPopup.SetActive(true);

            GetWaitRoomProfile().WaitRoomCategory.OpenCategory();
        }
    }
}
