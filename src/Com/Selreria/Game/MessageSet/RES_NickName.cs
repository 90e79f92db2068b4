using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// 닉네임 변경 응답 메시지
    /// </summary>
    public class RES_NickName : RES_BaseMessage
    {
        public string userNickname;
        /// <summary>
        /// This is an int here, while REQ_NickName sends userGender as a string.
        /// </summary>
        public int userGender;
        public string result;
    }
}
