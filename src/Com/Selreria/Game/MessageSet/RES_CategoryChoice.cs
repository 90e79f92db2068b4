/*
 * Socket reply carrying one category string, plus the shared response fields.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class RES_CategoryChoice : RES_Socket_BaseMessage
    {
        public string category;      // 카테고리
    }
}
