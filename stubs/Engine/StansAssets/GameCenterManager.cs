// Stand-in for Stan's Assets' GameCenterManager (the plug-in is not available here): no achievements loaded.
using System.Collections.Generic;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
    private static readonly List<GK_AchievementTemplate> achievements = new List<GK_AchievementTemplate>();

    public static List<GK_AchievementTemplate> Achievements
    {
        get { return achievements; }
    }
}
