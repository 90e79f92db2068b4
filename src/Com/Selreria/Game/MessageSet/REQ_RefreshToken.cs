/*
 * POST request carrying the access and refresh token pair. userId is not preset by this
 * constructor.
 */
using UnityEngine;
using BestHTTP;

namespace Com.Selreria.Game.MessageSet
{
    public class REQ_RefreshToken : REQ_BaseMessage
    {
        public REQ_RefreshToken()
        {
            HTTPMethod = HTTPMethods.Post;
        }
        public string accessToken;
        public string refreshToken;
    }
}
