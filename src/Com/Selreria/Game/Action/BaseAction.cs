/*
 * Base for socket message handlers. The constructor caches the MasterAgent singleton and the
 * single game agent that matches the current game type. Subclasses override Action and call the
 * base first. GetWaitRoomProfile returns the waiting-room profile of the active agent.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using System;
using UnityEngine;

namespace Com.Selreria.Game.Action
{
    public abstract class BaseAction
    {
        protected MasterAgent masterAgent;
        protected OneVsOneGameAgent oneVsOneGameAgent;
        protected BingoGameAgent bingoGameAgent;
        protected MultiBingoGameAgent multiBingoGameAgent;
        protected RunAwayGameAgent runAwayGameAgent;

        /// <summary>
        /// Agents are captured when the action is constructed. An action built under one game type
        /// keeps that type's agent field even if the type later changes, and the fields for the
        /// other types stay unset.
        /// </summary>
        public BaseAction()
        {
            if (MasterAgent.Instance != null)
            {
                masterAgent = MasterAgent.Instance;
            }

            if (Helper.GetGameType() == GAME_TYPE.VS)
            {
                oneVsOneGameAgent = OneVsOneGameAgent.Instance;
            }
            else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
            {
                multiBingoGameAgent = MultiBingoGameAgent.Instance;
            }
            else if (Helper.GetGameType() == GAME_TYPE.Runaway)
            {
                runAwayGameAgent = RunAwayGameAgent.Instance;
            }
        }

        public virtual void Action(RES_Socket_BaseMessage msg) { }

        /// <summary>
        /// Returns null for Runaway and for any type other than VS or MultiBingo.
        /// </summary>
        public WaitRoomProfile GetWaitRoomProfile()
        {
            if (Helper.GetGameType() == GAME_TYPE.VS)
            {
                return oneVsOneGameAgent.waitRoomProfile;
            }
            else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
            {
                return multiBingoGameAgent.waitRoomProfile;
            }
            else if (Helper.GetGameType() == GAME_TYPE.Runaway)
            {
                // WaitRoomProfile 참조할필요없음
                return null;
            }

            return null;
        }
    }
}
