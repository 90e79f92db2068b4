// Stand-in for Stan's Assets' UM_GameServiceManager (the plug-in is not available here): a game-service sign-in that always connects.
using System;
using UnityEngine;

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    public static event Action OnPlayerConnected;
    public static event Action OnPlayerDisconnected;

    public UM_ConnectionState ConnectionSate { get; private set; }

    public void Connect()
    {
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Host.Post(() =>
        {
            if (OnPlayerConnected != null)
            {
                OnPlayerConnected();
            }
        });
    }

    public void Disconnect()
    {
        ConnectionSate = UM_ConnectionState.DISCONNECTED;
        Host.Post(() =>
        {
            if (OnPlayerDisconnected != null)
            {
                OnPlayerDisconnected();
            }
        });
    }

    /// <summary>
    /// Only logs here, whereas the plug-in reports the progress to the platform's achievement
    /// service.
    /// </summary>
    public void IncrementAchievement(string id, float percentages)
    {
        Debug.Log("UM_GameServiceManager.IncrementAchievement " + id + " " + percentages);
    }

    public void ShowAchievementsUI()
    {
        Debug.Log("UM_GameServiceManager.ShowAchievementsUI");
    }
}
