/*
 * Records category choices in the waiting room. The local user's pick is stored in
 * GameInfo.myChoiceCategory. Any other user's pick goes to userChoiceCategory and is shown on the
 * waiting room's category panel.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;

namespace Com.Selreria.Game.Action
{
    public class CategoryChoiceAction : BaseAction
    {
        public CategoryChoiceAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (!msg.isSuccess)
                return;

            RES_CategoryChoice resCategoryChoice = msg as RES_CategoryChoice;

            if (resCategoryChoice.roomId != GameInfo.roomId)
                return;

            if (UserInfo.userId == resCategoryChoice.userId)
            {
                GameInfo.myChoiceCategory = resCategoryChoice.category;
            }
            else
            {
                GameInfo.userChoiceCategory = resCategoryChoice.category;

                // Needs VS or MultiBingo to be the game type, because GetWaitRoomProfile returns
                // null for any other type.
                WaitRoomCategory wrCategory = GetWaitRoomProfile().WaitRoomCategory;
                wrCategory.SetFriendCategory(resCategoryChoice.category);
            }
        }
    }
}
