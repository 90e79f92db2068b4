/*
 * Reply with two boolean flags for quest and achievement tutorials.
 */
namespace Com.Selreria.Game.MessageSet
{
    public class RES_Tutorial : RES_BaseMessage
    {
        public bool isQuestTutorial;
        public bool isAchievementTutorial;
    }
}
