/*
 * Shows a grade as a row of repeated level icons, with an optional background, and shifts the row
 * by icon count. The parameterless SetLevel reads the grade and icon count from UserInfo. SetWhite
 * and SetGray only recolour the icons.
 */
using UnityEngine;
using UnityEngine.UI;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class LevelPrefab : MonoBehaviour
{
    public GameObject GradeBGObjects;
    public Image[] LevelImages;
    public Sprite[] LevelSprites;
    public Transform ImagesPosition;
    private int showLevelImage = 0;
    /// <summary>
    /// Row x offsets for 1 to 5 icons. SetLevel reads entry num - 1, so 3 icons place the row at x
    /// 30.
    /// </summary>
    private float[] PosX_List = new float[] { 60, 45, 30, 25, 5 };

    public void SetLevel(bool isBGShow = false, bool isAlign = true)
    {
        SetLevel(UserInfo.userGrade, UserInfo.iconCount, isBGShow, isAlign);
    }

    public void SetLevel(string grade, int num, bool isBGShow = false, bool isAlign = true)
    {
        GradeBGObjects.SetActive(isBGShow);
        // When num is zero or less, the icons keep their previous visibility and sprite.
        if (num > 0)
        {
            for (int i = 0; i < LevelImages.Length; i++)
            {
                if (i < (num)) LevelImages[i].enabled = true;
                else LevelImages[i].enabled = false;

                LevelImages[i].sprite = Helper.ResourceLoad<Sprite>("Image/Level/" + grade);
            }
        }

        if (!isBGShow && isAlign)
        {
            int index = num - 1;
            if (index >= 0 && ImagesPosition != null)
            {
                ImagesPosition.localPosition = new Vector2(PosX_List[index], 0);
            }
        }
        gameObject.SetActive(true);
    }

    public void SetWhite()
    {
        for (int i = 0; i < LevelImages.Length; i++)
        {
            LevelImages[i].color = Color.white;
        }
    }

    public void SetGray()
    {
        for (int i = 0; i < LevelImages.Length; i++)
        {
            LevelImages[i].color = Color.gray;
        }
    }
}
