namespace Com.Selreria.Game.Common
{
    // 퀴즈 언어 (UserInfo.userLanguage에서 파싱)
    public enum LANGUAGE
    {
        Tagalog,
        English
    }
}
