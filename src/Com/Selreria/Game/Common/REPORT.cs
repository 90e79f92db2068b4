namespace Com.Selreria.Game.Common
{
    // 퀴즈 평가/신고 (버튼 이름에서 파싱)
    public enum REPORT
    {
        NONE,
        LIKE,
        DONTLIKE,
        OFFENSIVE,
        WRONG_QUIZ,
        WRONG_ANSWER,
        NOT_CLEAR,
        WRONG_LANGUAGE,
        REPEATED
    }
}
