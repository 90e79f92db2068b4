/*
 * Drives the wait-room category panel for both players. The local and opponent choices are kept in
 * shared GameInfo fields. The matching entry in each list is shown by comparing GameObject names
 * with category strings. OpenCategory resets the panel when either choice is missing; otherwise it
 * reopens the panel with re-select enabled. SelectCategory stores the pick in GameInfo.category,
 * starts the pick popup animation, and sends the pick over the game socket, handing the response
 * to GameService. The opponent side can also be set to the fixed "RANDOM" entry.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Service;
using UnityEngine;


public class WaitRoomCategory : MonoBehaviour
    {
        public GameObject SelectedCategory; //내가 선택한 카테고리 들어있는 오브젝트.
        public GameObject[] SelectedCategoryList; //카테고리 선택 시 각 카테고리명이 있는 배열.
        public GameObject[] FriendCategoryList; //대결 상대가 선택한 카테고리명이 배열.
        public GameObject ReSelectButton; //다시 선택 버튼.
        public GameObject CategoryList; //내가 선택한 카테고리가 들어있는 오브젝트.
        public GameObject Arrow;
        public GameObject PickCategory; //카테고리 선택 전 띄워지는 고랄드 텍스트 '카테고리 선택'이 들어있는 오브젝트.
        public GameObject PickCategoryPopup; //상대가 카테고리를 다시 뽑았을 때, 뽑힌 카테고리값 알림창
        public GameObject SelectCategoryDot;
        
        public void OpenCategory()
        {
            // If either choice is empty, both choices are cleared and the panel starts over.
            if (string.IsNullOrEmpty(GameInfo.myChoiceCategory) || string.IsNullOrEmpty(GameInfo.userChoiceCategory))
            {
                InitCateGory(true);
            }
            else
            {
                gameObject.SetActive(true);
                ReSelectButton.SetActive(true);
            }
        }

        public void InitCateGory(bool isActive = true)
        {
            // Clearing both fields means the next OpenCategory call resets again until both are
            // set.
            GameInfo.myChoiceCategory = string.Empty;
            GameInfo.userChoiceCategory = string.Empty;

            for (int i = 0; i < SelectedCategoryList.Length; i++)
                SelectedCategoryList[i].SetActive(false);

            for (int i = 0; i < FriendCategoryList.Length; i++)
                FriendCategoryList[i].SetActive(false);

            PickCategory.SetActive(true);
            SelectCategoryDot.SetActive(true);
            ReSelectButton.SetActive(false);

            // Passing false resets the panel without showing it; the default shows it.
            gameObject.SetActive(isActive);
        }
        
        public void ReSelectButtonAct()
        {
            ActivePickCategoryPopup();
        }
        
        public void SelectCategory(GameObject obj)
        {
            ReSelectButton.SetActive(true);
            SelectedCategory.SetActive(true);
            PickCategory.SetActive(false);
            // The clicked object's name is used as the category value, so it must match the names
            // of the entries in the selected list.
            GameInfo.category = obj.name;
            PickCategoryPopup.GetComponent<CategoryPickPopup>().StartAnimation(GameInfo.category);
            
            REQ_CategoryChoice request = new REQ_CategoryChoice();
            request.category = GameInfo.category;
            MasterAgent.Instance.GameSocketSend(request,
                res => { GameService.Instance.ProcessRun(res); });
        }
        
        public void ShowSelectCategory()
        {
            for (int i = 0; i < SelectedCategoryList.Length; i++)
            {
                SelectedCategoryList[i].SetActive(false);

                // Every entry is hidden and only a name match is shown again; if nothing matches,
                // all stay hidden.
                if (SelectedCategoryList[i].name == GameInfo.category)
                {
                    SelectedCategoryList[i].SetActive(true);
                }
            }
        }

        public void SetFriendCategory(string cateogoryName)
        {
            SelectCategoryDot.SetActive(false);

            for (int i = 0; i < FriendCategoryList.Length; i++)
            {
                FriendCategoryList[i].SetActive(false);

                if (FriendCategoryList[i].name == cateogoryName)
                {
                    FriendCategoryList[i].SetActive(true);
                }
            }
        }

        public void SetMyCategory(string category)
        {
            // This sets myChoiceCategory, not GameInfo.category, which SelectCategory sets.
            GameInfo.myChoiceCategory = category;
            PickCategory.SetActive(false);
            for (int i = 0; i < SelectedCategoryList.Length; i++)
            {
                SelectedCategoryList[i].SetActive(false);

                if (SelectedCategoryList[i].name == category)
                {
                    SelectedCategoryList[i].SetActive(true);
                    // The early return stops at the first match, so entries after it keep whatever
                    // state they had.
                    return;
                }
            }
        }

        public void SetUserRandomCategory()
        {
            GameInfo.userChoiceCategory = "RANDOM";
            for (int i = 0; i < FriendCategoryList.Length; i++)
            {
                FriendCategoryList[i].SetActive(false);

                // The same early return applies here, so entries after "RANDOM" are not hidden.
                if (FriendCategoryList[i].name.Equals("RANDOM"))
                {
                    FriendCategoryList[i].SetActive(true);
                    return;
                }
            }
        }
        
        public void ActivePickCategoryPopup() //다시 카테고리 선택 버튼 이벤트식
        {
            MasterAgent.Instance.ButtonSoundPlay();
            // Toggles the popup, so each press of the re-select button opens or closes it.
            if (PickCategoryPopup.activeInHierarchy)
                PickCategoryPopup.SetActive(false);
            else
                PickCategoryPopup.SetActive(true);
        }

        public void StopCategoryAnimation() //다시 카테고리 선택 클릭 시, 카테고리 정지 애니메이션, 플레이어1 슬롯머신이 멈출 때 카테고리 미리 멈추는 것 방지. 
       
        {
            // The CategoryPickPopup component must be on PickCategoryPopup; otherwise GetComponent
            // returns null and the call throws.
            PickCategoryPopup.GetComponent<CategoryPickPopup>().StopAnimation();
        }
}
