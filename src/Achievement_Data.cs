/*
 * Holds achievement progress as static state: two lookup tables keyed by achievement id 0 to 10, a
 * current index, two idol counts, an effect flag and a percentage. Load restores the persisted
 * fields from PlayerPrefs when the index key exists, and otherwise writes the current defaults
 * through Save. Either way, Load then sets GameInfo.Is_Task_End by comparing Index with maxIndex.
 * Save writes every persisted field and flushes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Selreria.Game.Common;

public class Achievement_Data
{
    // 업적 테이블 : key : Achievement_ID, Local Key랑 광고 보상 게인 횟수
    public static Dictionary<int, int[]> AchievementTable = new Dictionary<int, int[]>() {
        { 0, new int[2] { 500001, 500002 } },
        { 1, new int[2] { 500003, 500004 } },
        { 2, new int[2] { 500005, 500006 } },
        { 3, new int[2] { 500007, 500008 } },
        { 4, new int[2] { 500009, 500010 } },
        { 5, new int[2] { 500011, 500012 } },
        { 6, new int[2] { 500013, 500014 } },
        { 7, new int[2] { 500015, 500016 } },
        { 8, new int[2] { 500017, 500018 } },
        { 9, new int[2] { 500019, 500020 } },
        { 10, new int[2] { 500021, 500022 } },
    };

    // 업적 완료시 지급 보상 : key : Achievement_ID, 보상, 랜덤 불가, 보상, 랜덤 불가, 보상, 랜덤 가능...
    public static Dictionary<int, int[]> AchievementRewardTable = new Dictionary<int, int[]>() {
        { 0, new int[2] { 1, 10 } },
        { 1, new int[2] { 1, 15 } },
        { 2, new int[2] { 1, 20 } },
        { 3, new int[2] { 1, 25 } },
        { 4, new int[2] { 1, 30 } },
        { 5, new int[4] { 1, 5, 2, 4 } },
        { 6, new int[4] { 1, 6, 2, 6 } },
        { 7, new int[4] { 1, 7, 2, 8 } },
        { 8, new int[4] { 1, 8, 2, 10 } },
        { 9, new int[7] { 1, 10, 2, 3, 3, 1, 4 } },
        { 10, new int[7] { 1, 15, 2, 4, 3, 2, 4 } },
    };

    // 도전과제 : 인덱스
    public static int Index = 0;
    public static int imsiIndex = -1;
    /// <summary>
    /// Load compares Index with this bound: with maxIndex 10, an Index of 10 or more sets
    /// GameInfo.Is_Task_End, while 0 to 9 clears it.
    /// </summary>
    public static int maxIndex = 10;
    
    
    /// <summary>
    /// Neither Save writes this nor Load reads it, so it starts false on every launch.
    /// </summary>
    public static bool AchievementGoal = false;
    public static bool AchievementGoalEffect = false;
    
    public static long oldIdols = 0;
    public static long newIdols = 0;

    public static float addValuePercent = 0f;
    
    
    public static void Load()
    {
        // Only the index key is checked; the other keys are expected to have been written together
        // with it by Save.
        if (PlayerPrefs.HasKey("Achievement_Index"))
        {
            Index = PlayerPrefs.GetInt("Achievement_Index");
            imsiIndex = PlayerPrefs.GetInt("Achievement_imsiIndex");
            // PlayerPrefs has no long setter, so the idol counts round-trip as decimal strings
            // written by Save.
            oldIdols = long.Parse(PlayerPrefs.GetString("Achievement_Old_Idols"));
            newIdols = long.Parse(PlayerPrefs.GetString("Achievement_New_Idols"));            
            AchievementGoalEffect = PlayerPrefs.GetInt("Achievement_Goal_Effect") == 0 ? false : true;
            addValuePercent = PlayerPrefs.GetFloat("Achievement_addValuePercent");
        }
        else
        {
            // On first run the starting values are persisted, so the index key exists on the next
            // Load.
            addValuePercent = 0;
            Save();
        }

        if (Index >= maxIndex)
        {
            GameInfo.Is_Task_End = true;
        }
        else
        {
            GameInfo.Is_Task_End = false;
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("Achievement_Index", Index);
        PlayerPrefs.SetInt("Achievement_imsiIndex", imsiIndex);
        PlayerPrefs.SetString("Achievement_Old_Idols", oldIdols.ToString());
        PlayerPrefs.SetString("Achievement_New_Idols", newIdols.ToString());
        PlayerPrefs.SetInt("Achievement_Goal_Effect", AchievementGoalEffect ? 1 : 0);
        PlayerPrefs.SetFloat("Achievement_addValuePercent", addValuePercent);
        PlayerPrefs.Save();
    }
}
