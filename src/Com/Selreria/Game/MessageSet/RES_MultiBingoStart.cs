using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_MultiBingoStart : RES_Socket_BaseMessage
    {
        public long totalPlayTime;                // 총 플레이 시간
        /// <summary>
        /// An int gold cost, while the result replies give the retry cost as retryVitamin.
        /// </summary>
        public int retryGold;                     // 재도전시 재도전에 필요한 골드
        public List<Category> categoryList;       // 카테고리 리스트
    }
}
