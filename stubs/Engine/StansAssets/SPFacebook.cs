// Stand-in for Stan's Assets' SPFacebook (the plug-in is not available here): init at once, sign-in as a fake user fixed for this machine,
// an invite is sent to the friends named, else to that user's friends (made for this machine too). The sign-in is kept across
// starts in a file beside the app's saved data, as the SDK keeps it between launches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class SPFacebook : SA.Common.Pattern.Singleton<SPFacebook>
{
    public static event Action OnInitCompleteAction;
    public static event Action<FB_Result> OnAuthCompleteAction;
    public static event Action<bool> OnFocusChangedAction;
    public static event Action<FB_AppRequestResult> OnAppRequestCompleteAction;

    public bool IsInited { get; private set; }

    public bool IsLoggedIn { get; private set; }

    public string UserId { get; private set; }

    public string AccessToken { get; private set; }

    private static string SessionFile
    {
        get { return Path.Combine(Application.persistentDataPath, "SPFacebook.session"); }
    }

    // Init completes once, with the sign-in of an earlier start; the SDK is then initialised for the rest of the run.
    public void Init()
    {
        if (IsInited)
        {
            return;
        }
        IsInited = true;
        if (File.Exists(SessionFile))
        {
            string[] session = File.ReadAllLines(SessionFile);
            UserId = session[0];
            AccessToken = session[1];
            IsLoggedIn = true;
        }
        if (OnInitCompleteAction != null)
        {
            OnInitCompleteAction();
        }
    }

    public void Login()
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes("facebook:" + SystemInfo.deviceUniqueIdentifier));
        UserId = MadeId(hash);
        AccessToken = "EAAStandIn" + Convert.ToHexString(hash, 8, 16);
        IsLoggedIn = true;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(SessionFile, new[] { UserId, AccessToken });
        Debug.Log("SPFacebook.Login: signed in as " + UserId);
        Host.Post(() =>
        {
            if (OnAuthCompleteAction != null)
            {
                OnAuthCompleteAction(new FB_Result(true));
            }
        });
    }

    public void Logout()
    {
        IsLoggedIn = false;
        UserId = null;
        AccessToken = null;
        File.Delete(SessionFile);
    }

    // The SDK's object lives as long as the program (DontDestroyOnLoad): its end drops the handlers with it.
    private void OnDestroy()
    {
        OnInitCompleteAction = null;
        OnAuthCompleteAction = null;
        OnFocusChangedAction = null;
        OnAppRequestCompleteAction = null;
    }

    public void SendInvite(string title, string message, List<object> filters = null, string data = "", string[] to = null)
    {
        List<string> recipients = new List<string>(to ?? Friends());
        Debug.Log("SPFacebook.SendInvite: " + title + " to " + string.Join(",", recipients));
        Host.Post(() =>
        {
            if (OnAppRequestCompleteAction != null)
            {
                OnAppRequestCompleteAction(new FB_AppRequestResult(recipients.Count > 0, recipients));
            }
        });
    }

    // The signed-in user's friends: three ids made from this machine.
    private string[] Friends()
    {
        string[] friends = new string[3];
        for (int i = 0; i < friends.Length; i++)
        {
            friends[i] = MadeId(SHA256.HashData(Encoding.UTF8.GetBytes("facebook friend " + i + ":" + SystemInfo.deviceUniqueIdentifier)));
        }
        return friends;
    }

    // A Facebook user id (15 digits) made from a hash.
    private static string MadeId(byte[] hash)
    {
        return "10" + (BitConverter.ToUInt64(hash, 0) % 10000000000000UL).ToString("D13");
    }
}
