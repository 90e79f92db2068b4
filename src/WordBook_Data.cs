/*
 * Keeps word book progress as static state. It holds a table of id lists keyed 0 to 12, grouped by
 * the O, V, V squad and X comments, and a squad table of eight slots per group, where rows 0, 2
 * and 3 are padded with 0. It also holds a current index, a new-entry effect flag and four ad
 * counters. Load restores these from PlayerPrefs or, on first run, writes the defaults through
 * Save. It then resets an index of 42 or more to 0 and sets GameInfo.Is_WordBook_Task_End once
 * Index reaches maxIndex.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Com.Selreria.Game.Common;

public class WordBook_Data
{
    // 업적 테이블 : key : Achievement_ID, Local Key랑 광고 보상 게인 횟수
    public static Dictionary<int, long[]> WordBookTable = new Dictionary<int, long[]>() {
        // O
        { 0, new long[3] { 500001, 500005, 500017 } },
        { 1, new long[3] { 500002, 500006, 500018 } },
        { 2, new long[3] { 500003, 500007, 500019 } },
        { 3, new long[3] { 500004, 500008, 500020 } },
        // V
        { 4, new long[5] { 500009, 500013, 500021, 500025, 500037 } },
        { 5, new long[5] { 500010, 500014, 500022, 500026, 500034 } },
        { 6, new long[5] { 500011, 500015, 500023, 500027, 500035 } },
        { 7, new long[5] { 500012, 500016, 500024, 500028, 500036 } },
        // V 스쿼드
        {8, new long[6] { 500029, 500030, 500031, 500032, 500033, 500039 } },
        // X
        { 9, new long[3] { 500038, 500009, 500013 } },
        { 10, new long[3] { 500040, 500010, 500014 } },
        { 11, new long[3] { 500041, 500011, 500015 } },
        { 12, new long[3] { 500042, 500012, 500016 } },
    };

    // 스쿼드 교체 팝업에 노출되는 멤버 : key : WornBook_Data Key
    public static Dictionary<int, int[]> WordBookSquadTable = new Dictionary<int, int[]>() {
        // O
        { 0, new int[8] { 500017, 500018, 500019, 500020, 0, 0, 0, 0 }},
        // V
        { 1, new int[8] { 500025, 500026, 500027, 500028, 500037, 500034, 500035, 500036 }},
        // V 스쿼드
        { 2, new int[8] { 500029, 500030, 500031, 500032, 500033, 500039, 0, 0 }},
        // X
        { 3, new int[8] { 500038, 500040, 500041, 500042, 0, 0, 0, 0 }},
    };
    
    // 도전과제 : 인덱스
    public static int Index = 0;
    /// <summary>
    /// Equals the 13 keys of WordBookTable; Load treats an Index of 13 or more as all word book
    /// tasks ended.
    /// </summary>
    public static int maxIndex = 13;
    
    
    public static bool WordBookGoal = false;
    public static bool wordBookNewEffect = false;

    public static int adCountList_0_0 = 0;
    public static int adCountList_0_1 = 0;
    public static int adCountList_1_0 = 0;
    public static int adCountList_1_1 = 0;
    
    public static void Load()
    {
        if (PlayerPrefs.HasKey("WordBook_Index"))
        {
            Index = PlayerPrefs.GetInt("WordBook_Index");
            // This flag is stored under the same Achievement_Goal_Effect key that Achievement_Data
            // uses, so a Save from either class overwrites the value the other loads.
            wordBookNewEffect = PlayerPrefs.GetInt("Achievement_Goal_Effect") != 0;
            
            adCountList_0_0 = PlayerPrefs.GetInt("WordBook_Ad_0_0");
            adCountList_0_1 = PlayerPrefs.GetInt("WordBook_Ad_0_1");
            adCountList_1_0 = PlayerPrefs.GetInt("WordBook_Ad_1_0");
            adCountList_1_1 = PlayerPrefs.GetInt("WordBook_Ad_1_1");
        }
        else
        {
            Save();
        }

        // Checked before the maxIndex test. An Index of 45 becomes 0 and is saved, so the task-end
        // flag is then cleared; an Index of 20 passes through unchanged and sets the flag.
        if (Index >= 42)
        {
            Index = 0;
            Save();
        }
        
        if (Index >= maxIndex)
        {
            GameInfo.Is_WordBook_Task_End = true;
        }
        else
        {
            GameInfo.Is_WordBook_Task_End = false;
        }
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("WordBook_Index", Index);
        PlayerPrefs.SetInt("Achievement_Goal_Effect", wordBookNewEffect ? 1 : 0);
        PlayerPrefs.SetInt("WordBook_Ad_0_0", adCountList_0_0);
        PlayerPrefs.SetInt("WordBook_Ad_0_1", adCountList_0_1);
        PlayerPrefs.SetInt("WordBook_Ad_1_0", adCountList_1_0);
        PlayerPrefs.SetInt("WordBook_Ad_1_1", adCountList_1_1);
        PlayerPrefs.Save();
    }
}
