namespace Com.Selreria.Game.Support
{
    // HTTP 관련 값
    public class HttpSupport
    {
        // HTTP 응답 코드
        public enum RESULT_CODE
        {
            SUCCESS = 200
        }
    }
}
