/*
 * Response returning only an accessToken string, with no refreshToken.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_RefreshToken : RES_BaseMessage
    {
        public string accessToken;
    }
}
