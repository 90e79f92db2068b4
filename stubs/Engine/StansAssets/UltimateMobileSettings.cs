// Stand-in for Stan's Assets' UltimateMobileSettings (the plug-in is not available here): holds the achievements added to it.
using System.Collections.Generic;
using UnityEngine;

public class UltimateMobileSettings : ScriptableObject
{
    private static UltimateMobileSettings instance;

    private readonly List<UM_Achievement> achievements = new List<UM_Achievement>();

    public static UltimateMobileSettings Instance
    {
        get
        {
            if (ReferenceEquals(instance, null))
            {
                instance = new UltimateMobileSettings();
            }
            return instance;
        }
    }

    public void AddAchievement(UM_Achievement a)
    {
        achievements.Add(a);
    }

    public UM_Achievement GetAchievementById(string id)
    {
        return achievements.Find(a => a.id == id);
    }
}
