/*
 * Runs the category picker in the 1v1 waiting room. While the picker is enabled, the top menu is
 * hidden and every category button is shown at full size. StartAnimation maps a category code to a
 * button index and starts a coroutine. The coroutine clones that button without its Button and
 * ButtonPress components, enlarges the clone while shrinking the originals, then moves it to
 * TartgetPosition and asks waitRoomCategory to show the selection. StopAnimation cancels the
 * coroutine and sets RANDOM when nothing was chosen. OnDisable restores the top menu and destroys
 * the clone.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CategoryPickPopup : MonoBehaviour
{
    public WaitRoomCategory waitRoomCategory;
    public GameObject[] CategoryList;
    public GameObject CloseButton;
    public Image BG_Image;
    public GameObject Title;
    public Transform TartgetPosition;
    public Transform List;
    private int Index;
    private GameObject Clone;

    private void OnEnable()
    {
        // 게임시작버튼 / 옵션버튼 비활성화
        OneVsOneGameAgent.Instance.TopMenu.SetActive(false);
        for (int i = 0; i < CategoryList.Length; i++)
        {
            SelreriaChain.localScale(CategoryList[i], Vector3.one);
        }

        var color = new Color(0f, 0f, 0f, 200f / 255f);
        BG_Image.color = color;
        Title.SetActive(true);
        CloseButton.SetActive(true);
    }

    private void OnDisable()
    {
        // 게임시작버튼 / 옵션버튼 활성화
        OneVsOneGameAgent.Instance.TopMenu.SetActive(true);
        Destroy(Clone);
    }

    public void StartAnimation(string selectCategory)
    {
        // An unknown code leaves Index at its previous value, which starts at 0 (EDU). RANDOM
        // needs CategoryList to have at least six entries.
        switch (selectCategory)
        {
            case "EDU":
                Index = 0;
                break;
            case "ENT":
                Index = 1;
                break;
            case "GNK":
                Index = 2;
                break;
            case "SOC":
                Index = 3;
                break;
            case "SPO":
                Index = 4;
                break;
            case "RANDOM":
                Index = 5;
                break;
        }
        // Started by name so that StopCoroutine("Animation") in StopAnimation can find and stop
        // it.
        StartCoroutine("Animation");
    }

    public void StopAnimation()
    {
        StopCoroutine("Animation");
        // 게임시작버튼 / 옵션버튼 활성화
        OneVsOneGameAgent.Instance.TopMenu.SetActive(true);

        // A null or empty choice falls back to "RANDOM".
        waitRoomCategory.SetMyCategory(string.IsNullOrEmpty(GameInfo.myChoiceCategory) ? "RANDOM" : GameInfo.myChoiceCategory);
        gameObject.SetActive(false);
    }

    IEnumerator Animation()
    {
        Clone = Instantiate(CategoryList[Index]);
        SelreriaChain.SetParent(Clone, List);
        SelreriaChain.localScale(Clone, Vector3.one);
        SelreriaChain.localPosition(Clone, SelreriaChain.localPosition(CategoryList[Index]));
        // The button components are removed from the clone so it cannot be clicked while it
        // animates.
        var button = Clone.GetComponent<Button>();
        Destroy(button);
        var buttonPress = Clone.GetComponent<ButtonPress>();
        Destroy(buttonPress);

        // The 0.1 s scale tweens finish inside the 0.2 s wait below, so the originals are already
        // hidden when the clone is reparented.
        SelreriaChain.rectTransform(Clone).DOScale(new Vector3(1.8f, 1.8f, 1.8f), 0.1f);
        for (int i = 0; i < CategoryList.Length; i++)
        {
            SelreriaChain.rectTransform(CategoryList[i]).DOScale(new Vector3(0f, 0f, 0f), 0.1f);
        }
        var color = new Color(0f, 0f, 0f, 0f);
        BG_Image.color = color;
        CloseButton.SetActive(false);
        Title.SetActive(false);

        yield return new WaitForSeconds(0.2f);

        SelreriaChain.SetParent(Clone, TartgetPosition);

        // Tweening the anchor to zero after reparenting moves the clone to the centre of the
        // target; the 0.3 s wait below outlasts these 0.2 s tweens.
        SelreriaChain.rectTransform(Clone).DOAnchorPos(Vector3.zero, 0.2f);
        SelreriaChain.rectTransform(Clone).DOScale(Vector3.one, 0.2f);

        yield return new WaitForSeconds(0.3f);

        waitRoomCategory.ShowSelectCategory();
        gameObject.SetActive(false);
    }
}
