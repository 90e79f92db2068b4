namespace Com.Selreria.Game.MessageSet
{
    public class RES_QuizReport : RES_BaseMessage
    {
        /// <summary>
        /// A free string; nothing here checks its value.
        /// </summary>
        public string result;     // 퀴즈 신고 결과

    }
}
