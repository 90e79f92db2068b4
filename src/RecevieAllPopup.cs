using System.Collections.Generic;
using UnityEngine;

/**
 * 선물 모두받기 결과 팝업, 받은 자원 목록은 GiftPopup.RecevieAll 에서 채웁니다.
 */
public class RecevieAllPopup : MonoBehaviour
{
    [HideInInspector]
    public List<ItemInfoPrefab> ItemInfo_Prefabs = new List<ItemInfoPrefab>();

    // 확인 : 받은 자원 이펙트를 보여주고 팝업은 GiftPopup 이 닫음
    public void OkClick()
    {
        MasterAgent.Instance.ButtonSoundPlay();

        if (ItemInfo_Prefabs.Count < 1)
        {
            PopupManager.Instance.PopupClose(gameObject);
            return;
        }

        for (int i = 0; i < ItemInfo_Prefabs.Count; i++)
        {
            ItemInfo_Prefabs[i].EffetInit();
        }
        ItemInfo_Prefabs.Clear();
    }
}
