// Stand-in for Stan's Assets' GooglePlayManager (the plug-in is not available here): no achievements loaded.
using System.Collections.Generic;

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
    private readonly List<GPAchievement> achievements = new List<GPAchievement>();

    public List<GPAchievement> Achievements
    {
        get { return achievements; }
    }
}
