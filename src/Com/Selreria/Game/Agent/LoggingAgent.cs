/*
 * Posts log messages to a server logger endpoint. Log starts WebLog on the master agent's
 * coroutine runner, and WebLog sends the current user id and the message as form fields to the URL
 * that Global.Server resolves.
 */
using System.Collections;
using UnityEngine;
using Com.Selreria.Game.Agent;
using Com.Selreria.Game.Common;
using Com.Selreria.Game.Support;

namespace Com.Selreria.game.Agent
{
    public class LoggingAgent : AbstractAgent
    {
        private MasterAgent master;

        public LoggingAgent(MasterAgent masterAgent) : base(masterAgent)
        {
            this.master = masterAgent;
        }

        public void Log(string message)
        {
            master.StartCoroutine(WebLog(message));
        }

        /// <summary>
        /// Static, so any coroutine runner can start it without an agent instance.
        /// </summary>
        public static IEnumerator WebLog(string message)
        {

            WWWForm wForm = new WWWForm();
            wForm.AddField("userId", UserInfo.userId.ToString());
            wForm.AddField("message", message);

            string url = Global.Server("https://dev.selreria.example:8443/selreria-casino-manager/logger");
            WWW www = new WWW(url, wForm);

            yield return null;

        }
    }
}
