using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * 상점 한정 상품 배너 슬라이더, LevelThumbnails 는 ShopPopup 에서 채웁니다.
 */
public class SliderMenu : MonoBehaviour
{
    public RectTransform ContentRect;       // 배너들이 놓인 영역

    [HideInInspector]
    public List<Button> LevelThumbnails = new List<Button>();

    // 첫 번째 배너로 이동
    public void Init()
    {
        ContentRect.anchoredPosition = Vector2.zero;
    }
}
