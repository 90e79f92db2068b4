/*
 * Socket reply saying whether an answer was right, with its category index.
 */
using UnityEngine;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_BingoAnswer : RES_Socket_BaseMessage
    {
        public bool isRight;        // 정답 여부
        public int categoryIndex;   // 카테고리 인덱스
    }
}
