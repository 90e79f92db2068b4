namespace Com.Selreria.Game.Common
{
    // 채팅 종류 (버튼 이름에서 파싱)
    public enum CHAT_TYPE
    {
        emo_01,
        emo_02,
        emo_03,
        emo_04,
        emo_05,
        Thanks,
        Sorry,
        WellPlayed,
        Oops,
        Hello
    }
}
