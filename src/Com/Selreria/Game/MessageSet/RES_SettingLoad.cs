namespace Com.Selreria.Game.MessageSet
{
    /// <summary>
    /// 설정값 불러오기 응답 메시지
    /// </summary>
    public class RES_SettingLoad : RES_BaseMessage
    {
        /// <summary>
        /// These are the same five setting fields as in the save request and reply.
        /// </summary>
        public bool isFX;
        public bool isBGM;
        public bool isPush;
        public bool isInvite;
        public string userLanguage;
    }
}
