namespace Com.Selreria.Game.Common
{
    // 레벨, 등급 (UserInfo.LevelGradeList)
    public class LevelGrade
    {
    }
}
