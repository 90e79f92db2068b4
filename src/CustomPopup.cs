using UnityEngine;
using UnityEngine.UI;

/**
 * 공용 팝업(Prefabs/Popup/Custom_Popup), 내용과 버튼은 PopupManager.OpenCustomPopup 에서 설정합니다.
 */
public class CustomPopup : MonoBehaviour
{
    public RectTransform CustomRect;    // 팝업 크기 (내용 높이에 맞춤)
    public Text CustomText;             // 내용

    public GameObject OkCloseObject;    // OK_ONLY / OK_CLOSE 버튼 묶음
    public Button OkButton;
    public Button CloseButton;

    public GameObject YesNoObject;      // YES_NO 버튼 묶음
    public Button YesButton;
    public Button NoButton;
}
