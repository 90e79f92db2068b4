/*
 * POST request saving the FX, BGM, push and invite toggles plus a language string. The nested
 * using resolves to Com.Selreria.Game.Common, which is why UserInfo needs no prefix; BestHTTP is
 * written out in full because it is not imported.
 */
namespace Com.Selreria.Game.MessageSet
{
    using Common;

    /// <summary>
    /// 설정값 저장 요청 메시지
    /// POST
    /// </summary>
    public class REQ_SettingSave : REQ_BaseMessage
    {
        public REQ_SettingSave()
        {
            userId = UserInfo.userId;
            HTTPMethod = BestHTTP.HTTPMethods.Post;
        }

        public bool isFX;
        public bool isBGM;
        public bool isPush;
        public bool isInvite;
        public string userLanguage;
    }
}
