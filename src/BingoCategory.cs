/*
 * Tracks and displays a nine-slot O/X result grid for one bingo player. Show_OX records a mark for
 * a slot and switches on the matching O or X object. IsRetry reports whether a slot holds an X,
 * and InitCategory clears every mark, label and record. O_List, X_List and CategoryObjectList are
 * indexed by the same idx as OX_Result, so they must line up slot for slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class BingoCategory : MonoBehaviour
{
    public GameObject CategoryObject;

    public GameObject[] CategoryObjectList;

    public Text[] CategoryTextList;

    public GameObject[] O_List;

    public GameObject[] X_List;

    public Text[] IndexTextList;

    /// <summary>
    /// Fixed at nine slots; an idx of 9 or more throws here before any array of objects is touched.
    /// </summary>
    public string[] OX_Result = new string[9];

    /// <summary>
    /// 빙고 결과에 따른 적용뷰
    /// </summary>
    /// <param name="result">결과</param>
    /// <param name="idx">빙고에서 받은 idx</param>
    public void Show_OX(string result, int idx)
    {
        // Hides the old marks first so that a slot changing from X to O does not show both. If
        // result is neither "O" nor "X", the marks stay hidden but the stored value is left
        // unchanged.
        if (!string.IsNullOrEmpty(OX_Result[idx]))
        {
            O_List[idx].SetActive(false);
            X_List[idx].SetActive(false);
        }

        switch (result)
        {
            case "O":
                O_List[idx].SetActive(true);
                OX_Result[idx] = "O";
                // Only an O locks the slot's button; an X leaves it interactable.
                if (CategoryObjectList[idx].GetComponent<Button>() != null)
                {
                    CategoryObjectList[idx].GetComponent<Button>().interactable = false;
                }
                break;
            case "X":
                X_List[idx].SetActive(true);
                OX_Result[idx] = "X";
                break;
        }
    }


    // 재시도 했는지 확인하는 로직
    public bool IsRetry(int idx)
    {
        if (OX_Result[idx] == "X")
        {
            return true;
        }
        return false;
    }

    // 빙고 카테고리 초기화
    public void InitCategory()
    {
        foreach (var item in O_List)
        {
            item.SetActive(false);
        }

        foreach (var item in X_List)
        {
            item.SetActive(false);
        }

        foreach (var item in CategoryTextList)
        {
            item.text = string.Empty;
        }

        foreach (var item in IndexTextList)
        {
            item.text = string.Empty;
        }

        // Replaced with a new array of nulls rather than cleared in place, so IsRetry returns
        // false for every slot afterwards.
        OX_Result = new string[9];
    }
}
