/*
 * Holds the left and right player panels and buttons of the wait room; its own behavior covers
 * visibility and a few game-type branches. On enable it hides the category panel, and on disable
 * it resets the VS icon scale to 3. The invite action and AllButtonON call into the VS or
 * MultiBingo agent depending on the game type. AllButtonON and AllButtonOFF switch the paired
 * ON/OFF start and invite objects.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class WaitRoomProfile : MonoBehaviour
    {
        public GameObject UserInfo_Left;
        public GameObject UserInfo_Right;
        public GameObject ButtonPanel;

        public LevelPrefab UserLevelPrefab_L;
        public LevelPrefab UserLevelPrefab_R;
        public Text UserNickname_L;
        public Text UserNickname_R;
        public SkeletonGraphic Skeleton_Graphic_L;
        public SkeletonGraphic Skeleton_Graphic_R;
        public Text UserIdText_L;
        public Text UserIdText_R;
        public GameObject NoUserImage;
        public GameObject SearchingImage;
        public GameObject StartButton_ON;
        public GameObject StartButton_OFF;
        public GameObject InviteButton_ON;
        public GameObject InviteButton_OFF;
        public GameObject CancelButton;
        public GameObject ReadyButton_L;
        public GameObject ReadyButton_R;
        public GameObject NoticeObject;
        public Text NoticeText;
        public GameObject VS_Icon;
        public GameObject FriendPopup;
        public Button ProfileButton_L;
        public Button ProfileButton_R;
        public GameObject Chat_L;
        public GameObject Chat_R;
        public Text Chat_Text_L;
        public Text Chat_Text_R;
        public GameObject EmoticonChat_L;
        public GameObject EmoticonChat_R;
        public Image EmoticonChat_Image_L;
        public Image EmoticonChat_Image_R;

        public WaitRoomCategory WaitRoomCategory;
        public GameObject Question;
        public GameObject InvitingAnimation;

        private void OnEnable()
        {
            // The null check lets this panel run without a category panel assigned.
            if (WaitRoomCategory != null)
            {
                WaitRoomCategory.gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            // The scale is reset on every disable, so the next enable starts the icon at 3.
            VS_Icon.rectTransform().localScale = new Vector3(3,3,3);
        }
        
        public void InviteButtonAct()
        {
            // For VS and MultiBingo, the agent's pending move to the login scene is stopped and an
            // analytics event is sent. Other game types skip both, but the friend popup still
            // opens.
            if (Helper.GetGameType() == GAME_TYPE.VS)
            {
                OneVsOneGameAgent.Instance.StopMoveToLoginScene();
            }
            else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
            {
                MultiBingoGameAgent.Instance.StopMoveToLoginScene();
            }

            if (Helper.GetGameType() == GAME_TYPE.VS)
            {
                Helper.FireBaseEvent("OneVsOneGame_InviteButton");
            }
            else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
            {
                Helper.FireBaseEvent("multiBingoGame_InviteButton");
            }
            // FriendPopup must carry an InviteFriendPopup component.
            FriendPopup.GetComponent<InviteFriendPopup>().OpenPopup();
        }

        public void AllButtonON()
        {
            if (Helper.GetGameType() == GAME_TYPE.VS)
            {
                OneVsOneGameAgent.Instance.ShowNotice();
            }
            else if (Helper.GetGameType() == GAME_TYPE.MultiBingo)
            {
                MultiBingoGameAgent.Instance.ShowNotice();
            }
            // Each ON/OFF pair is kept opposite so exactly one version of each button shows.
            StartButton_ON.SetActive(true);
            StartButton_OFF.SetActive(false);
            InviteButton_ON.SetActive(true);
            InviteButton_OFF.SetActive(false);
            // Only AllButtonON hides the cancel button; AllButtonOFF leaves it unchanged.
            CancelButton.SetActive(false);
        }

        public void AllButtonOFF()
        {
            StartButton_ON.SetActive(false);
            StartButton_OFF.SetActive(true);
            InviteButton_ON.SetActive(false);
            InviteButton_OFF.SetActive(true);
        }

    }
