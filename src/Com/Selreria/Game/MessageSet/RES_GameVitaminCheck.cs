namespace Com.Selreria.Game.MessageSet
{
    public class RES_GameVitaminCheck : RES_BaseMessage
    {
        /// <summary>
        /// A string, not an enum; nothing here limits it to the listed values.
        /// </summary>
        public string result;     // 재도전 가능 여부(vitamin-비타민 구매 필요, success-재도전 성공, gold-골드 구매 필요)
    }
}
