// Stand-in for Stan's Assets' ISN_LocalNotificationsController (the plug-in is not available here).
using UnityEngine;

public class ISN_LocalNotificationsController : SA.Common.Pattern.Singleton<ISN_LocalNotificationsController>
{
    public void ApplicationIconBadgeNumber(int badges)
    {
        Debug.Log("ISN_LocalNotificationsController.ApplicationIconBadgeNumber " + badges);
    }
}
