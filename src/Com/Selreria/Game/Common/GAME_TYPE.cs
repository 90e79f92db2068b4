namespace Com.Selreria.Game.Common
{
    // 게임 종류 (Helper.GetGameType: 현재 씬의 게임)
    public enum GAME_TYPE
    {
        None,
        Lobby,
        SINGLE,
        Single,
        PRACTICE,
        CHALLENGE,
        VS = 10,
        MultiBingo,
        Runaway = 13,
        Week,
        Event,
        EvaluateQuiz
    }
}
