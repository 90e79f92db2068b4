/*
 * Runs a short highlight effect on a category tile: a trail of ImageList images chases around the
 * tile's border while SideImage blinks. StartStarAnimation stacks the trail at its start
 * positions, shows EffectPanel and starts three coroutines by name. StartAnimation moves the trail
 * every 0.05 s, SideBGAnimation blinks, and StopAnimationCoroutine ends both and hides the panel
 * after 3 s. StopAnimation cancels all three at once, and the mover keeps its place on the path in
 * NextIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Support;

public class CategoryItem : MonoBehaviour
{
    public GameObject[] ImageList = new GameObject[10];

    /// <summary>
    /// Initial trail positions, head first, stacked down the left edge from y 94 to y -91;
    /// StartStarAnimation reads this array by ImageList index.
    /// </summary>
    private Vector2[] StarEffectStartPos = new Vector2[]
    { new Vector2(-102, 94), new Vector2(-102, 62), new Vector2(-102, 34), new Vector2(-102, 9.5f), new Vector2(-102, -14), new Vector2(-102, -35), new Vector2(-102, -56), new Vector2(-102, -73.5f), new Vector2(-102, -91) };

    /// <summary>
    /// Path for the trail head: right along the top, down the right side, left along the bottom and
    /// up the left side. Its last nine entries are StarEffectStartPos in reverse, so the loop
    /// closes where the trail began.
    /// </summary>
    private Vector2[] StarEffectNextPos = new Vector2[]
       { new Vector2(-76.5f, 103), new Vector2(-45.5f, 103), new Vector2(-18.5f, 103), new Vector2(11, 103), new Vector2(40, 103), new Vector2(70, 103), new Vector2(97.5f, 97.5f), new Vector2(101.5f, 71), new Vector2(101.5f, 46), new Vector2(101.5f, 22), new Vector2(101.5f, -4), new Vector2(101.5f, -31.5f), new Vector2(101.5f, -56.5f), new Vector2(101.5f, -78), new Vector2(93, -94), new Vector2(70, -100), new Vector2(48, -100), new Vector2(24.5f, -102), new Vector2(-1.4f , -102), new Vector2(-26.5f, -102), new Vector2(-58.5f, -102), new Vector2(-86.5f, -100), new Vector2(-102, -91), new Vector2(-102, -73.5f), new Vector2(-102, -56), new Vector2(-102, -35), new Vector2(-102, -14), new Vector2(-102, 9.5f), new Vector2(-102, 34), new Vector2(-102, 62), new Vector2(-102, 94)};

    [HideInInspector]
    public string Category;

    public Text CategoryText;
    public Button CategoryButton;
    public Image CategoryBG;
    public Image CategoryIcon;

    public GameObject O_Object_L;
    public GameObject O_Object_R;

    public GameObject CoverPanel;
    public Text UserNicknameText;
    public Image PencilImage;

    public GameObject GoldPanel;
    public Text GoldText;

    public GameObject EffectPanel;

    public Sprite EDU_Icon;
    public Sprite ENT_Icon;
    public Sprite GNK_Icon;
    public Sprite SOC_Icon;
    public Sprite SPO_Icon;

    public Sprite Green_Btn;
    public Sprite Orange_Btn;
    public Sprite Blue_Btn;

    public Sprite Pencil_Blue;
    public Sprite Pencil_Red;

    public GameObject SideImage;

    public void StartStarAnimation()
    {
        // Coroutines started by name are stopped by name; stopping them first keeps a restart from
        // running two movers or blinkers at once, which would make them run twice as fast.
        StopCoroutine("StartAnimation");
        StopCoroutine("SideBGAnimation");

        for (int i = 0; i < ImageList.Length; i++)
        {
            ImageList[i].rectTransform().anchoredPosition = StarEffectStartPos[i];
        }

        NextIndex = 0;

        EffectPanel.SetActive(true);
        StartCoroutine("StartAnimation");
        StartCoroutine("SideBGAnimation");
        StartCoroutine("StopAnimationCoroutine");
    }

    IEnumerator StopAnimationCoroutine()
    {
        yield return new WaitForSeconds(3f);
        StopCoroutine("StartAnimation");        
        StopCoroutine("SideBGAnimation");        
        EffectPanel.SetActive(false);
    }


    public void StopAnimation()
    {
        StopCoroutine("StopAnimationCoroutine");
        StopCoroutine("StartAnimation");
        StopCoroutine("SideBGAnimation");
        EffectPanel.SetActive(false);
    }

    IEnumerator StartAnimation()
    {
        while (true)
        {
            // Walk from tail to head so each image takes its neighbour's old position before that
            // neighbour moves; going the other way would copy one position down the whole trail.
            for (int i = ImageList.Length - 1; i > 0; i--)
            {
                ImageList[i].rectTransform().anchoredPosition = ImageList[i - 1].rectTransform().anchoredPosition;
            }

            ImageList[0].rectTransform().anchoredPosition = StarEffectNextPos[NextIndex];

            // After index 30 is used, NextIndex reaches 31 and resets to 0, so the head keeps
            // circling.
            NextIndex++;
            if (NextIndex >= StarEffectNextPos.Length)
            {
                NextIndex = 0;
            }

            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator SideBGAnimation()
    {
        SideImage.SetActive(true);

        while (true)
        {
            // Flips SideImage every 0.25 s, so one on/off blink takes 0.5 s until the coroutine is
            // stopped.
            SideImage.SetActive(!SideImage.activeInHierarchy);

            yield return new WaitForSeconds(0.25f);
        }
    }

    [HideInInspector]
    public long RightUserId;

    int NextIndex = 0;
}
