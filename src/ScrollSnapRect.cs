using UnityEngine;

/**
 * 페이지 단위로 넘기는 가로 스크롤 (상점)
 */
public class ScrollSnapRect : MonoBehaviour
{
    public RectTransform ContentRect;       // 페이지들이 놓인 영역
    public float PageWidth = 720f;          // 페이지 한 장의 폭

    // 해당 페이지로 이동
    public void ScreenMove(int page)
    {
        ContentRect.anchoredPosition = new Vector2(-PageWidth * page, ContentRect.anchoredPosition.y);
    }
}
