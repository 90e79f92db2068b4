// Stand-in for gree unity-webview's WebViewObject (the plug-in is not available here): keeps the page loaded and
// whether it is shown; nothing is drawn.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    private string url;
    private bool visibility;

    public void LoadURL(string url)
    {
        this.url = url;
    }

    public void SetVisibility(bool v)
    {
        visibility = v;
        Debug.Log("WebViewObject " + (v ? "shows " : "hides ") + url);
    }

    public bool GetVisibility()
    {
        return visibility;
    }
}
