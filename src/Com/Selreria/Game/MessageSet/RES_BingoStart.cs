using System.Collections.Generic;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_BingoStart : RES_Socket_BaseMessage
    {
        public long totalPlayTime;                   // 총 플레이 시간
        /// <summary>
        /// Holds one CategoryList per player, each grouping that user's categories.
        /// </summary>
        public List<CategoryList> userCategory;      // 유저 카테고리 리스트
        public int retryCount;                       // 재도전 횟수
    }
    
    public class CategoryList
    {
        public long userId;                   // 유저 아이디
        public List<Category> categoryList;   // 유저 카테고리 리스트
    }
    /// <summary>
    /// Pairs an int index with a category name; also used by RES_MultiBingoStart.categoryList.
    /// </summary>
    public class Category
    {
        public int index;           // 카테고리 인덱스
        public string category;     // 카테고리
    }
}
