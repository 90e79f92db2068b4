// Stand-in for gree unity-webview's WebViewObject (the plug-in is not available here): never shown.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    public bool GetVisibility()
    {
        return false;
    }
}
