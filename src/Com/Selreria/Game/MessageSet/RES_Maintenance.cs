/*
 * Response with the maintenance state, server status and endDate, all as strings.
 */
using UnityEngine;
namespace Com.Selreria.Game.MessageSet
{
    public class RES_Maintenance : RES_BaseMessage
    {
        public string maintenanceState;
        public string serverStatus;
        public string endDate;
    }
}
