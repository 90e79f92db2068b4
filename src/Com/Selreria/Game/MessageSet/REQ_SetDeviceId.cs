/*
 * POST request registering a device id and client platform for the user id copied from UserInfo.
 */
using UnityEngine;
using BestHTTP;
using Com.Selreria.Game.Common;
namespace Com.Selreria.Game.MessageSet
{ 
    public class REQ_SetDeviceId : REQ_BaseMessage
    {
        public REQ_SetDeviceId()
        {
            userId = UserInfo.userId;
            HTTPMethod = HTTPMethods.Post;
        }
        public string deviceId;
        public CLIENT_PLATFORM clientPlatform;
    }
}
