/*
 * Shows chat bubbles on both the waiting-room profile and the active agent's in-game profile.
 * Emoticon types load a sprite named after the enum value, and phrase types show the enum name as
 * text. The sender decides the side: the user's own messages go to the left bubbles and log a
 * ChatPopup_Send event, while others' messages go to the right. Each bubble is shown by a
 * Helper.ShowChat coroutine started on masterAgent.
 */
using Com.Selreria.Game.Common;
using Com.Selreria.Game.MessageSet;
using Com.Selreria.Game.Support;
using UnityEngine;

namespace Com.Selreria.Game.Action
{
    public class ChatAction : BaseAction
    {
        public ChatAction() { }

        public override void Action(RES_Socket_BaseMessage msg)
        {
            base.Action(msg);

            if (!msg.isSuccess)
                return;

            RES_Chat resChat = msg as RES_Chat;
            if (GameInfo.roomId != resChat.roomId)
                return;

            WaitRoomProfile waitRoomProfile = GetWaitRoomProfile();
            // Runaway and other types without a waiting-room profile get null here, so their chats
            // are dropped.
            if (waitRoomProfile == null)
            {
                return;
            }

            // Chat types outside the two groups below show nothing.
            switch (resChat.chatType)
            {
                //이모티콘 
                case CHAT_TYPE.emo_01:
                case CHAT_TYPE.emo_02:
                case CHAT_TYPE.emo_03:
                case CHAT_TYPE.emo_04:
                case CHAT_TYPE.emo_05:
                    {
                        if (UserInfo.userId == resChat.userId)
                        {
                            // The event is logged only when the message is the user's own, not
                            // when other users' chats arrive.
                            Helper.FireBaseEvent("ChatPopup_Send");

                            // The resource path is built from the enum name, so emo_03 loads
                            // "Image/Chat/emo_03". SetNativeSize then resizes the image to match
                            // the new sprite.
                            waitRoomProfile.EmoticonChat_Image_L.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + resChat.chatType.ToString());
                            waitRoomProfile.EmoticonChat_Image_L.SetNativeSize();
                            masterAgent.StartCoroutine(Helper.ShowChat(waitRoomProfile.EmoticonChat_L));

                            //이모티콘 말풍선 
                            switch (Helper.GetGameType())
                            {
                                case GAME_TYPE.VS:
                                    {
                                        // The sprite is loaded again for this image rather than
                                        // reused from the waiting-room image.
                                        OneVsOneProfile vsProfile = oneVsOneGameAgent.Profile;
                                        vsProfile.EmoticonChat_Image_L.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + resChat.chatType.ToString());
                                        vsProfile.EmoticonChat_Image_L.SetNativeSize();
                                        masterAgent.StartCoroutine(Helper.ShowChat(vsProfile.EmoticonChat_L));
                                    }
                                    break;
                                case GAME_TYPE.MultiBingo:
                                    {
                                        MultiBingoProfile multiProfile = multiBingoGameAgent.Profile;
                                        multiProfile.EmoticonChat_Image_L.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + resChat.chatType.ToString());
                                        multiProfile.EmoticonChat_Image_L.SetNativeSize();
                                        masterAgent.StartCoroutine(Helper.ShowChat(multiProfile.EmoticonChat_L));
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Other users' emoticons fill the right-side images of both profiles
                            // in the same way.
                            waitRoomProfile.EmoticonChat_Image_R.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + resChat.chatType.ToString());
                            waitRoomProfile.EmoticonChat_Image_R.SetNativeSize();
                            masterAgent.StartCoroutine(Helper.ShowChat(waitRoomProfile.EmoticonChat_R));

                            switch (Helper.GetGameType())
                            {
                                case GAME_TYPE.VS:
                                    {
                                        OneVsOneProfile vsProfile = oneVsOneGameAgent.Profile;
                                        vsProfile.EmoticonChat_Image_R.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + resChat.chatType.ToString());
                                        vsProfile.EmoticonChat_Image_R.SetNativeSize();
                                        masterAgent.StartCoroutine(Helper.ShowChat(vsProfile.EmoticonChat_R));
                                    }
                                    break;
                                case GAME_TYPE.MultiBingo:
                                    {
                                        MultiBingoProfile multiProfile = multiBingoGameAgent.Profile;
                                        multiProfile.EmoticonChat_Image_R.sprite = Helper.ResourceLoad<Sprite>("Image/Chat/" + resChat.chatType.ToString());
                                        multiProfile.EmoticonChat_Image_R.SetNativeSize();
                                        masterAgent.StartCoroutine(Helper.ShowChat(multiProfile.EmoticonChat_R));
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                //문구 
                case CHAT_TYPE.Thanks:
                case CHAT_TYPE.Sorry:
                case CHAT_TYPE.WellPlayed:
                case CHAT_TYPE.Oops:
                case CHAT_TYPE.Hello:
                    {
                        if (UserInfo.userId == resChat.userId)
                        {
                            Helper.FireBaseEvent("ChatPopup_Send");

                            // The text is the enum name itself, so WellPlayed shows "WellPlayed".
                            waitRoomProfile.Chat_Text_L.text = resChat.chatType.ToString();
                            masterAgent.StartCoroutine(Helper.ShowChat(waitRoomProfile.Chat_L));

                            //문구의 말풍선 
                            switch (Helper.GetGameType())
                            {
                                case GAME_TYPE.VS:
                                    {
                                        OneVsOneProfile vsProfile = oneVsOneGameAgent.Profile;

                                        vsProfile.Chat_Text_L.text = resChat.chatType.ToString();
                                        masterAgent.StartCoroutine(Helper.ShowChat(vsProfile.Chat_L));
                                    }
                                    break;
                                case GAME_TYPE.MultiBingo:
                                    {
                                        MultiBingoProfile multiProfile = multiBingoGameAgent.Profile;

                                        multiProfile.Chat_Text_L.text = resChat.chatType.ToString();
                                        masterAgent.StartCoroutine(Helper.ShowChat(multiProfile.Chat_L));
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Other users' phrases go to the right-side text of the waiting room.
                            waitRoomProfile.Chat_Text_R.text = resChat.chatType.ToString();
                            masterAgent.StartCoroutine(Helper.ShowChat(waitRoomProfile.Chat_R));

                            // The active agent's right bubble gets the same phrase. Runaway never
                            // reaches this point because of the null check above.
                            switch (Helper.GetGameType())
                            {
                                case GAME_TYPE.VS:
                                    {
                                        OneVsOneProfile vsProfile = oneVsOneGameAgent.Profile;

                                        vsProfile.Chat_Text_R.text = resChat.chatType.ToString();
                                        masterAgent.StartCoroutine(Helper.ShowChat(vsProfile.Chat_R));
                                    }
                                    break;
                                case GAME_TYPE.MultiBingo:
                                    {
                                        MultiBingoProfile multiProfile = multiBingoGameAgent.Profile;

                                        multiProfile.Chat_Text_R.text = resChat.chatType.ToString();
                                        masterAgent.StartCoroutine(Helper.ShowChat(multiProfile.Chat_R));
                                    }
                                    break;
                            }
                        }
                    }
                    break;
            }
        }
    }
}
