/*
 * Socket reply carrying a popup type and its content as plain strings.
 */
using Com.Selreria.Game.Common;

namespace Com.Selreria.Game.MessageSet
{
    public class RES_RunAwayPopup : RES_Socket_BaseMessage
    {
        public string popupType;                    // 팝업 타입
        public string content;
    }
}
