namespace Com.Selreria.Game.Common
{
    // 커스텀 팝업 버튼 종류
    public enum POPUP_TYPE
    {
        OK_ONLY,
        OK_CLOSE,
        YES_NO
    }
}
